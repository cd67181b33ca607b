/*
 * Wall switch pressed by walking in, by a projectile allowed to trigger switches, or through
 * ActivateFromDamage when canBeShot is set. Awake shows only the chosen model and PostStart sets
 * the starting light colour. A press shows an optional prompt, records state 1 if the switch is
 * single-use, plays the animations and sound, turns the lights off and performs one SwitchAction.
 * Reusable switches then poll each fixed step, starting half a second later, and re-arm once no
 * linked action reports InUse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class TriggerGenericSwitch : TriggerMaster {

    public enum SwitchAction {
        UseTriggerAction,
        ExitLevel,
        DisableTriggerAction,
        UnlockDoor
    }

    public enum SwitchType {
        White,
        Red,
        Green,
        Blue,
        Off,
        RedFlasher
    }

    public enum SwitchModel {
        Teratek,
        Industrial,
        Hightek,
        Sewer
    }

    public SwitchModel useModel = SwitchModel.Teratek;

    public GameObject switchModelTeratek;
    public GameObject switchModelIndustrial;
    public GameObject switchModelHightek;
    public GameObject switchModelSewer;
    public Animation[] switchModelAnimations;
    /// <summary>
    /// Every Animation in switchModelAnimations plays this one clip name on a press.
    /// </summary>
    public string switchModelAnimationClip;

    public TriggerAction[] triggerActions;
    public Door[] doors; //this trigger can unlock a door when closed
    public string centralPromptOnUse;
    public float staggerTime;

    public bool singleUse = true;
    public bool canBeShot = true;
    public SwitchAction performOnPress = SwitchAction.UseTriggerAction;
    /// <summary>
    /// Fetched from this object in Awake and played on every press, so the object needs an
    /// AudioSource.
    /// </summary>
    AudioSource triggerSound;

    public Color switchTextureRed;
    public Color switchTextureGreen;
    public Color switchTextureBlue;
    public Color switchTextureWhite;
    public Color switchTextureOff;

    public SwitchType startingColour;

    public Transform activator;

    /// <summary>
    /// Blocks presses until re-armed. It is set by a press, by CheckpointHasBeenTriggered, or by a
    /// reloaded state of 1 on a single-use switch.
    /// </summary>
    bool triggered;
    float t;
    /// <summary>
    /// Countdown for FlashRed: the first toggle comes after 0.1 s, and later toggles between Red
    /// and Off come every 0.25 s.
    /// </summary>
    float flashTime = 0.1f;
    /// <summary>
    /// Becomes true half a second after a press. FixedUpdate polls for re-arming only while it is
    /// true, and Reactivate clears it.
    /// </summary>
    bool checkForReactivation;

    public SkinnedMeshRenderer[] meshRenderers;

    SwitchType currentType;

    /// <summary>
    /// All four models are hidden first, so only the chosen SwitchModel is left visible.
    /// </summary>
    private void Awake()
    {
        triggerSound = GetComponent<AudioSource>();
        switchModelTeratek.SetActive(false);
        switchModelIndustrial.SetActive(false);
        switchModelHightek.SetActive(false);
        switchModelSewer.SetActive(false);

        switch (useModel)
        {
            case SwitchModel.Industrial:
                switchModelIndustrial.SetActive(true);
                break;
            case SwitchModel.Hightek:
                switchModelHightek.SetActive(true);
                break;
            case SwitchModel.Teratek:
                switchModelTeratek.SetActive(true);
                break;
            case SwitchModel.Sewer:
                switchModelSewer.SetActive(true);
                break;
        }
    }

    public override void PostStart()
    {
        SetColour(startingColour);
    }

    /// <summary>
    /// Waits a frame, then triggers each action with the stored activator, pausing staggerTime
    /// after each one. For example, three actions with staggerTime 0.5 fire at about 0, 0.5 and 1.0
    /// s.
    /// </summary>
    IEnumerator SpringTrapStaggered()
    {
        
        yield return null;
        foreach (TriggerAction action in triggerActions)
        {
            action.Trigger(this.activator);
            yield return new WaitForSeconds(staggerTime);
        }
    }

    public void SpringTrap()
    {
        foreach (TriggerAction action in triggerActions)
        {
            action.Trigger(this.activator);
        }
    }

    #region Collision

    private void OnTriggerEnter(Collider c)
    {
        if (triggered) { return; }

        // Projectile presses are credited to the player's transform. GetComponent<Projectile> is
        // reached only when the tag is Projectile.
        if (c.tag == "Player" || (c.tag == "Projectile" && c.GetComponent<Projectile>().canTriggerSwitches))
        {
            if(c.tag == "Projectile")
            {
                this.activator = PlayerController.main.transform;
            }
            else
            {
                this.activator = c.transform;
            }
            Trigger();
        }
    }

    /// <summary>
    /// Turns the lights off, latches and deactivates the whole object, so it gets no more entries
    /// or fixed updates.
    /// </summary>
    public override void CheckpointHasBeenTriggered()
    {
        base.CheckpointHasBeenTriggered();
        SetColour(SwitchType.Off);
        triggered = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// State 0 restores the starting colour and re-arms the switch. State 1 leaves it pressed only
    /// when singleUse is set; otherwise the current latch and colour stay as they were.
    /// </summary>
    public override void ActorReloaded()
    {
        base.ActorReloaded();
        if(GetActorState() == 0)
        {
            SetColour(startingColour);
            triggered = false;
        }

        if(GetActorState() == 1)
        {
            if (this.singleUse)
            {
                SetColour(SwitchType.Off);
                triggered = true;
            }
        }
    }

    #endregion

    #region Private Methods

    void Trigger()
    {
        //Display a prompt if there is text
        if(!string.IsNullOrEmpty(centralPromptOnUse))
        {
            UiController.main.uiPrompt.DisplayCenterPrompt(centralPromptOnUse, 2.5f);
        }

        //Update the saved state of this switch to 1 (used)
        if(singleUse)
        {
            SetState(1);
        }

        foreach(Animation anim in switchModelAnimations)
        {
            anim.Play(switchModelAnimationClip);
        }

        //Play an audio cue
        triggerSound.Play();

        //Change lights
        triggered = true;

        SetColour(SwitchType.Off);

        //Do something
        switch (performOnPress)
        {
            //If we are using a triggerAction then do that
            case SwitchAction.UseTriggerAction:
                // A staggerTime of 0 triggers every action in this frame; any other value hands
                // them to the coroutine.
                if (staggerTime != 0)
                {
                    StartCoroutine(SpringTrapStaggered());
                }
                else
                {
                    SpringTrap();
                }
                break;

                //If we are using the exit level
            case SwitchAction.ExitLevel:
                PlayerController.main.PlayerHasEndedLevel(false);
                break;

            //If we are disabling a trigger action
            case SwitchAction.DisableTriggerAction:
                //Disable each TriggerAction

                foreach (TriggerAction action in triggerActions)
                {
                    action.Disable();
                }
                break;

            //If we are unlocking the door
            case SwitchAction.UnlockDoor:
                foreach (Door d in doors)
                {
                    d.locked = false;
                }
                UiController.main.uiPrompt.DisplayCenterPrompt("Door unlocked...", 1.5f);
                break;
        }

        //After some seconds check if it can be reactivated
        StartCoroutine(DelayCheckForReactivation());
    }

    IEnumerator DelayCheckForReactivation()
    {
        yield return new WaitForSeconds(0.5f);

        checkForReactivation = true;
    }

    void FlashRed()
    {
        if(triggered) { return; }

        flashTime -= Time.deltaTime;

        if (flashTime <= 0)
        {
            flashTime = 0.25f;
            SetColour((currentType == SwitchType.Off) ? SwitchType.Red : SwitchType.Off);
            
        }
    }

    #endregion

    private void FixedUpdate()
    {
        if (triggered && !singleUse && checkForReactivation)
        {
            CheckForReactivation();
        }
    }

    #region Public Methods

    public void ActivateFromDamage()
    {
        // Ignored while latched or when canBeShot is off. Otherwise it presses exactly like an
        // entry, but keeps whatever activator was stored before.
        if (triggered || !canBeShot) { return; }

        Trigger();
    }

    /// <summary>
    /// Single-use switches never re-arm here. Others clear the poll flag, unlatch and restore the
    /// starting colour.
    /// </summary>
    public void Reactivate()
    {
        if (singleUse)
        {
            return;
        }

        checkForReactivation = false;
        this.triggered = false;
        SetColour(startingColour);
    }

    /// <summary>
    /// Re-arms only when no linked action reports InUse; with an empty action list it re-arms on
    /// the first poll.
    /// </summary>
    public void CheckForReactivation()
    {
        bool chainInUse = false;
        foreach (TriggerAction action in triggerActions)
        {
            if(action.InUse())
            {
                chainInUse = true;
            }
        }

        if(chainInUse)
        {
            return;
        }

        Reactivate();
    }

    #endregion

    /// <summary>
    /// Records the type and writes the matching colour to _EmissionTint on each renderer's own
    /// material instance. RedFlasher matches no case, so it only updates currentType.
    /// </summary>
    void SetColour(SwitchType c)
    {
        currentType = c;
        switch (c)
        {
            case SwitchType.Blue:
                foreach (SkinnedMeshRenderer m in meshRenderers)
                {
                    m.material.SetColor("_EmissionTint", switchTextureBlue);
                }
                break;
            case SwitchType.Green:
                foreach (SkinnedMeshRenderer m in meshRenderers)
                {
                    m.material.SetColor("_EmissionTint", switchTextureGreen);
                }
                break;
            case SwitchType.Red:
                foreach (SkinnedMeshRenderer m in meshRenderers)
                {
                    m.material.SetColor("_EmissionTint", switchTextureRed);
                }
                break;
            case SwitchType.White:
                foreach (SkinnedMeshRenderer m in meshRenderers)
                {
                    m.material.SetColor("_EmissionTint", switchTextureWhite);
                }
                break;
            case SwitchType.Off:
                foreach (SkinnedMeshRenderer m in meshRenderers)
                {
                    m.material.SetColor("_EmissionTint", switchTextureOff);
                }
                break;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        foreach (TriggerAction action in triggerActions)
        {
            Gizmos.DrawLine(this.transform.position, action.transform.position);
        }
    }
}
