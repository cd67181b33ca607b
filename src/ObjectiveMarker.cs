/*
 * An objective trigger that shows a marker and registers it with the player and the compass text,
 * then hides it when the player walks in. There are two modes. In the legacy mode, the marker
 * registers as soon as it starts and simply switches itself off on contact. In the new system, the
 * actor state drives visibility: Activate sets state 10 and shows the marker, touching it sets
 * state 15 and hides it, and both PostStart and ActorReloaded rebuild the view from whichever
 * state was stored.
 */
using UnityEngine;

public class ObjectiveMarker : TriggerAction
{
    public string objectiveText;
    public bool disableOnTrigger = false;

    public TextMesh automapText;

    public string automapDisplayText;

    public bool useNewSystem;

    public ObjectiveMarker disableOtherMarkerOnUse;
    public MeshRenderer renderer;

    private void OnTriggerEnter(Collider other)
    {
        // Only a collider tagged "Player" counts.
        if (other.tag == "Player")
        {
            if (disableOnTrigger && !useNewSystem)
            {
                DisableMarker();
                gameObject.SetActive(false);
            }
            else if(useNewSystem)
            {
                // State 15 has to be set before DisableMarker is called, because in the new system
                // DisableMarker returns early unless the state is 15.
                SetState(15);

                DisableMarker();
                renderer.enabled = false;
                if (disableOtherMarkerOnUse != null)
                {
                    SetOffManual();
                }
            }
        }
    }

    /// <summary>
    /// Acts on the marker held in disableOtherMarkerOnUse and not on this one. It sets that
    /// marker's state to 15 so its DisableMarker guard passes, then hides and deactivates it.
    /// </summary>
    public void SetOffManual()
    {
        disableOtherMarkerOnUse.SetState(15);

        disableOtherMarkerOnUse.DisableMarker();
        disableOtherMarkerOnUse.renderer.enabled = false;
        disableOtherMarkerOnUse.gameObject.SetActive(false);
    }

    /// <summary>
    /// Position projected onto the horizontal XZ plane, dropping the height.
    /// </summary>
    public Vector2 position
    {
        get
        {
            return new Vector2(transform.position.x, transform.position.z);
        }
    }

    public override void Activate()
    {
        base.Activate();
        SetState(10);

        SetOn();
    }

    private void SetOn()
    {
        renderer.enabled = true;
        ActivateMarker();
    }

    /// <summary>
    /// Restores the view after a reload. State 10 shows the marker, and every other state
    /// unregisters it.
    /// </summary>
    public override void ActorReloaded()
    {
        base.ActorReloaded();

        if(GetActorState() == 10)
        {
            SetOn();
        }
        else if(GetActorState() == 15)
        {
            DisableMarker();
        }
        else
        {
            DisableMarker();
            if (useNewSystem)
            {
                renderer.enabled = false;
                PlayerController.main.RemoveObjectiveMarker(this);
            }
        }
    }

    public override void PostStart()
    {
        if (!useNewSystem)
        {
            ActivateMarker();
        }
        else
        {
            // A state that is neither 10 nor 15 only hides the renderer and leaves the
            // registration untouched.
            if (GetActorState() == 10)
            {
                SetOn();
            }
            else if (GetActorState() == 15)
            {
                DisableMarker();
            }
            else
            {
                renderer.enabled = false;
            }
        }
    }

    public void DisableMarker()
    {
        // In the new system, unregistering is only allowed once the marker has reached state 15.
        if(GetActorState() != 15 && useNewSystem == true)
        {
            return;
        }

        if (!string.IsNullOrEmpty(objectiveText))
        {
            // Clears the shared compass text no matter which marker set it last.
            UiController.main.uiCompass.compassObjectiveText.text = "";
        }

        PlayerController.main.RemoveObjectiveMarker(this);
    }

    public void ActivateMarker()
    {
        if (!string.IsNullOrEmpty(objectiveText))
        {
            UiController.main.uiCompass.compassObjectiveText.text = objectiveText;
        }

        // The double negation turns the Unity object into a bool, so this is false when
        // automapText is null or destroyed.
        if (!!automapText)
        {
            automapText.text = automapDisplayText;
        }

        PlayerController.main.AddObjectiveMarker(this);
    }
}
