/*
 * Opens and closes a door as the player or enemies enter and leave its trigger, enforcing a lock
 * flag and an optional coloured key. Every path ends in the isOpen flag, which FixedUpdate pushes
 * to the animator and to a blocking collider. Entering runs CheckConditions, leaving closes the
 * door, and Activate opens it directly, optionally after a delay, recording state 1 so
 * ActorReloaded can restore it.
 */
using UnityEngine;
using System.Collections;

public class BigDoor : TriggerAction
{
    public bool isLocked = false;
    public string doorLockedMessage = "Door is locked...";

    bool isOpen = false;

    public Renderer[] baseRenderers;

    public GameObject keyIndicatorRed;
    public GameObject keyIndicatorGreen;
    public GameObject keyIndicatorBlue;

    public float unlockStartDelay = 0.0f;
    public GameObject colliderBox;
    public Inventory.KeyType needsKey;
    /// <summary>
    /// Set once the player has seen a locked or missing-key prompt, so the prompt and fail sound
    /// play once per visit; cleared when the player leaves the trigger.
    /// </summary>
    bool retriggerPrompt = false;

    public Animator anim;
    public AudioSource audioSource;
    public AudioClip openSound;
    public AudioClip closeSound;
    public AudioClip failedOpenSound;
    public AudioClip unlockedSound;

    /// <summary>
    /// Never cleared, unlike retriggerPrompt, so the unlocked sound plays only on the first keyed
    /// entry.
    /// </summary>
    private bool hasPlayedUnlockedSound = false;

    void PlayFailSound()
    {
        audioSource.PlayOneShot(failedOpenSound);
    }

    void CheckConditions(Collider other)
    {
        if (other.tag == "Enemy" && isLocked)
            return;

        // A locked, closed door answers only the player, and the fail sound plays only when there
        // is a message to show.
        if (!isOpen && isLocked)
        {
            if (other.tag == "Player")
            {
                if (retriggerPrompt)
                    return;

                retriggerPrompt = true;
                if (doorLockedMessage != "" && doorLockedMessage != null)
                {
                    UiController.main.uiPrompt.DisplayCenterPromptQuiet(doorLockedMessage, 2.0f);
                    PlayFailSound();
                }
                return;
            }

            return;
        }

        // Key checks apply only to the player; an enemy goes straight on to the opening step, so
        // enemies can open keyed doors.
        if (needsKey != Inventory.KeyType.NotSet)
        {
            if (other.tag == "Player")
            {
                if (!PlayerController.main.inventory.hasBlueKey && needsKey == Inventory.KeyType.Blue)
                {
                    if (!retriggerPrompt)
                    {
                        retriggerPrompt = true;
                        UiController.main.uiPrompt.DisplayCenterPromptQuiet("Requires BLUE Key...", 2.0f);
                        PlayFailSound();
                    }
                    return;
                }
                if (!PlayerController.main.inventory.hasRedKey && needsKey == Inventory.KeyType.Red)
                {
                    if (!retriggerPrompt)
                    {
                        retriggerPrompt = true;
                        UiController.main.uiPrompt.DisplayCenterPromptQuiet("Requires RED Key...", 2.0f);
                        PlayFailSound();
                    }
                    return;
                }
                if (!PlayerController.main.inventory.hasGreenKey && needsKey == Inventory.KeyType.Green)
                {
                    if (!retriggerPrompt)
                    {
                        retriggerPrompt = true;
                        UiController.main.uiPrompt.DisplayCenterPromptQuiet("Requires GREEN Key...", 2.0f);
                        PlayFailSound();
                    }
                    return;
                }

                if(!hasPlayedUnlockedSound)
                {
                    hasPlayedUnlockedSound = true;
                    audioSource.PlayOneShot(unlockedSound);
                }
            }
        }

        // A player in a vehicle still passes the key checks but does not open the door.
        if (other.tag == "Player" && PlayerController.main.currentVehicle != null)
            return;

        if ((other.tag == "Player" || other.tag == "Enemy") && !isOpen && !isLocked)
        {
            // isLocked is always false here, so this reduces to whether the door needs a key.
            if ((needsKey != Inventory.KeyType.NotSet) || isLocked)
            {
                if (!isOpen)
                {
                    UiController.main.PlayDoorUnlockedSound();
                }
            }
            isOpen = true;
            keyIndicatorRed.SetActive(false);
            keyIndicatorGreen.SetActive(false);
            keyIndicatorBlue.SetActive(false);
            if (openSound != null)
            {
                audioSource.PlayOneShot(openSound);
            }
        }

    }

    void OnTriggerStay(Collider other)
    {
        // Only enemies are rechecked while inside, so an enemy already in the trigger can reopen
        // the door; the player must leave and re-enter.
        if (other.tag == "Enemy")
        {
            CheckConditions(other);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        CheckConditions(other);
    }

    void OnTriggerExit(Collider other)
    {

        if (other.tag == "Enemy" && isLocked)
            return;

        if (other.tag == "Player")
        {
            retriggerPrompt = false;
        }

        // Occupants are not counted: the first player or enemy to leave an open, unlocked door
        // closes it.
        if ((other.tag == "Player" || other.tag == "Enemy") && isOpen && !isLocked)
        {
            isOpen = false;
            if (closeSound != null)
            {
                audioSource.PlayOneShot(closeSound);
            }
        }
    }

    void FixedUpdate()
    {
        // Runs every physics step, so the animator and collider follow isOpen whichever path
        // changed it.
        anim.SetBool("IsOpen", isOpen);

        if (colliderBox)
            colliderBox.SetActive(!isOpen);
        else
            Debug.LogError("No collider box on " + transform.name + " big door!");
    }

    public override void Activate()
    {
        base.Activate();

        // A non-zero delay defers the opening, and the delayed path also plays openSound.
        if (unlockStartDelay != 0.0f)
        {
            StartCoroutine(DelayedUnlockDoor());
            return;
        }

        // isLocked is left as it is, so a locked door opened this way is not closed again by
        // OnTriggerExit.
        isOpen = true;
        SetState(1);
    }

    IEnumerator DelayedUnlockDoor()
    {
        yield return new WaitForSeconds(unlockStartDelay);
        isOpen = true;
        audioSource.PlayOneShot(openSound);
        SetState(1);
        Debug.Log("Unlocking door post timer " + transform.name);
    }

    public override void ActorReloaded()
    {
        base.ActorReloaded();

        // State 0 restores closed and 1 open; any other state leaves isOpen unchanged.
        if (GetActorState() == 0)
            isOpen = false;

        if (GetActorState() == 1)
            isOpen = true;
    }

    public override void PostStart()
    {
        base.PostStart();

        // Shows the indicator matching the required key; NotSet shows nothing, and opening hides all
        // three.
        switch (needsKey)
        {
            case Inventory.KeyType.Red:
                keyIndicatorRed.SetActive(true);
                break;
            case Inventory.KeyType.Green:
                keyIndicatorGreen.SetActive(true);
                break;
            case Inventory.KeyType.Blue:
                keyIndicatorBlue.SetActive(true);
                break;
        }
    }
}
