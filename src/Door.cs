/*
 * A sliding door driven by trigger contacts. A keyed door opens for good when the player enters
 * holding the required key, saving that with SaveTrigger; otherwise the player is prompted for the
 * key colour. An unkeyed, unlocked door opens while any player or enemy stays in the trigger and
 * closes again when none remain. Each physics step eases the left, right and optional bottom
 * sliders toward their open or closed positions. A fired checkpoint forces the door to stay open,
 * and PostStart tints the door and its automap marker to the key colour.
 */
using UnityEngine;

public class Door : TriggerAction
{
    public MeshRenderer automapDoor;
    public Material automapBlue;
    public Material automapGreen;
    public Material automapRed;
    public Transform leftSlider;
    public Transform rightSlider;
    public Transform bottomSlider;
    public AudioSource audioSource;
    public AudioClip openSound;
    public AudioClip closeSound;
    public Renderer[] baseRenderers;
    public Texture2D keyTextureRed;
    public Texture2D keyTextureGreen;
    public Texture2D keyTextureBlue;
    public GameObject keyIndicatorRed;
    public GameObject keyIndicatorGreen;
    public GameObject keyIndicatorBlue;
    public float bottomSliderOffset = -1.5f;
    public Inventory.KeyType needsKey;
    /// <summary>
    /// Open because a contact is present on an unkeyed door; cleared once none remain.
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// Permanent open state set by key use or a checkpoint; it ignores the contact count.
    /// </summary>
    private bool stayOpen;
    private int usageCount;
    public bool dontClose;
    public bool locked;
    /// <summary>
    /// Count of qualifying trigger contacts since the last FixedUpdate, which resets it to 0.
    /// </summary>
    private int users;
    public bool playerUsing;
    
    /// <summary>
    /// Lerp factor, reset to 0 on each open or close change and increased by deltaTime every step.
    /// </summary>
    private float t;

    public override void CheckpointHasBeenTriggered()
    {
        stayOpen = true;
        isOpen = true;
    }

    public override void PostStart()
    {
        base.PostStart();
        // Each key colour needs its renderers, automap material and key indicator assigned. NotSet
        // matches no case and hides the automap marker below.
        switch(needsKey)
        {
            case Inventory.KeyType.Red:
                foreach(Renderer renderer in baseRenderers)
                {
                    renderer.material.SetTexture("_MainTex", keyTextureRed);
                }
                automapDoor.material = automapRed;
                keyIndicatorRed.SetActive(true);
                break;

            case Inventory.KeyType.Green:
                foreach (Renderer renderer in baseRenderers)
                {
                    renderer.material.SetTexture("_MainTex", keyTextureGreen);
                }
                automapDoor.material = automapGreen;
                keyIndicatorGreen.SetActive(true);
                break;

            case Inventory.KeyType.Blue:
                foreach (Renderer renderer in baseRenderers)
                {
                    renderer.material.SetTexture("_MainTex", keyTextureBlue);
                }
                automapDoor.material = automapBlue;
                keyIndicatorBlue.SetActive(true);
                break;
        }
        if(needsKey == Inventory.KeyType.NotSet)
        {
            automapDoor.enabled = false;
        }
    }

    private void OnTriggerStay(Collider c)
    {
        // Enemies count only for unkeyed doors, so they cannot open keyed ones.
        if(DetectPlayerOpen(c.tag) || (c.tag == "Enemy" && needsKey == Inventory.KeyType.NotSet))
        {
            users++;
        }
        if(c.tag == "Player")
        {
            playerUsing = true;
        }
    }

    public bool DetectPlayerOpen(string tag)
    {
        return tag == "Player";
    }

    private void OnTriggerEnter(Collider c)
    {
        // A door already forced open ignores later entries, so prompts and sounds do not repeat.
        if(stayOpen)
        {
            return;
        }
        if(c.tag == "Player" && locked)
        {
            UiController.main.uiPrompt.DisplayCenterPrompt("Door is locked...", 1.5f);
            return;
        }
        // A passed key check opens the door for good, saves the trigger and hides every key
        // indicator.
        if (DetectPlayerOpen(c.tag) && PlayerController.main.inventory.CheckKey(needsKey))
        {
            SaveTrigger();
            stayOpen = true;
            audioSource.PlayOneShot(openSound);
            keyIndicatorRed.SetActive(false);
            keyIndicatorGreen.SetActive(false);
            keyIndicatorBlue.SetActive(false);
            UiController.main.PlayDoorUnlockedSound();
            t = 0f;
            return;
        }
        if (DetectPlayerOpen(c.tag) && needsKey != Inventory.KeyType.NotSet)
        {
            switch (needsKey)
            {
                case Inventory.KeyType.Red:
                    UiController.main.uiPrompt.DisplayCenterPrompt("Needs RED Key", 1.5f);
                    return;
                case Inventory.KeyType.Green:
                    UiController.main.uiPrompt.DisplayCenterPrompt("Needs GREEN Key", 1.5f);
                    return;
                case Inventory.KeyType.Blue:
                    UiController.main.uiPrompt.DisplayCenterPrompt("Needs BLUE Key", 1.5f);
                    break;
                default:
                    break;
            }
        }
    }

    private void ManageAutomapDoor()
    {
        if (!PlayerController.main)
        {
            return;
        }
        if (!automapDoor)
        {
            return;
        }
        if (!automapDoor.enabled)
        {
            float dist = 0f;
            if(!PlayerController.main.automapRevealed)
            {
                dist = Vector3.SqrMagnitude(automapDoor.transform.position - PlayerController.main.automapAvatar.position);
            }
            if (dist < 165f)
            {
                automapDoor.enabled = true;
            }
        }
    }

    /// <summary>
    /// Lerp clamps its factor to 1, so the sliders ease toward the target and reach it exactly once
    /// t hits 1, for example after 50 steps of 0.02 seconds.
    /// </summary>
    private void FixedUpdate()
    {
        t += Time.deltaTime;
        if ((isOpen || stayOpen))
        {
            leftSlider.localPosition = Vector3.Lerp(leftSlider.localPosition, new Vector3(1.5f, 0f, 0f), t);
            rightSlider.localPosition = Vector3.Lerp(rightSlider.localPosition, new Vector3(-1.5f, 0f, 0f), t);
            
            if (bottomSlider)
            {
                bottomSlider.localPosition = Vector3.Lerp(bottomSlider.localPosition, new Vector3(0f, bottomSliderOffset, 0f), t);
            }
        }
        else if(!dontClose)
        {
            leftSlider.localPosition = Vector3.Lerp(leftSlider.localPosition, new Vector3(0f, 0f, 0f), t);
            rightSlider.localPosition = Vector3.Lerp(rightSlider.localPosition, new Vector3(0f, 0f, 0f), t);
            
            if (bottomSlider)
            {
                bottomSlider.localPosition = Vector3.Lerp(bottomSlider.localPosition, new Vector3(0f, 0f, 0f), t);
            }
        }
        // Unkeyed doors open or close from the contacts counted since the previous step; users is
        // then cleared so the next step counts them again.
        if (needsKey == Inventory.KeyType.NotSet && !locked)
        {
            if(users > 0 && !isOpen)
            {
                isOpen = true;
                t = 0f;
                audioSource.PlayOneShot(openSound);
            }
            else if(users <= 0 && isOpen)
            {
                isOpen = false;
                t = 0f;
                audioSource.PlayOneShot(closeSound);
            }
        }
        users = 0;
        playerUsing = false;
    }
}
