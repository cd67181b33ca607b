/*
 * Applies one entry of a list of events, chosen by the actor state, to sets of game objects and
 * actions. Each Activate raises the state by one and applies the matching event. PostStart and
 * ActorReloaded reapply the event for the current state, so a reload restores the objects to match
 * it. An event may be delayed, in which case a coroutine applies it later. An immediate event
 * arriving in the meantime cancels the delayed one through eventTimedIsOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerSequencedActivator : TriggerAction
{
    public GameObject[] primaryGameObjects = new GameObject[0];

    [System.Serializable]
    public class SequenceEvent
    {
        public string customDescription;
        public bool primaryObjectsAreActive;
        public GameObject[] setAdditionalActive;
        public GameObject[] setAdditionalInactive;
        public TriggerAction[] activateOnCall;
        public float eventDelay = 0;
    }

    public SequenceEvent[] events;

    /// <summary>
    /// eventTimedIsOn tells a pending delayed event it may still apply; eventTimedToken lets only
    /// the newest delayed coroutine clear that flag.
    /// </summary>
    bool eventTimedIsOn;
    int eventTimedToken;

    public override void Activate()
    {
        base.Activate();
        int state = GetActorState();
        // The event index is the state after the increment, so the first activation from state 0
        // applies events[1]; events[0] is the one PostStart applies at the start.
        state++;
        SetState(state);
        TriggerEvent();
    }

    public override void ActorReloaded()
    {
        Debug.Log("----- SEQ RELOAD");
        base.ActorReloaded();
       TriggerEvent();
    }

    public override void PostStart()
    {
        TriggerEvent();
    }

    IEnumerator DelayedTriggerEvent(int eventIndex)
    {
        eventTimedIsOn = true;
        // Each delayed event takes a fresh token, so an older one finishing does not clear the
        // flag a newer pending one still needs.
        int token = ++eventTimedToken;
        yield return new WaitForSeconds(events[eventIndex].eventDelay);

        if (eventTimedIsOn)
        {
            foreach (GameObject g in primaryGameObjects)
                g.SetActive(events[eventIndex].primaryObjectsAreActive);

            foreach (GameObject g in events[eventIndex].setAdditionalActive)
                g.SetActive(true);

            foreach (GameObject g in events[eventIndex].setAdditionalInactive)
                g.SetActive(false);

            foreach (TriggerAction t in events[eventIndex].activateOnCall)
                t.Activate();
        }

        if (token == eventTimedToken)
            eventTimedIsOn = false;
    }

    void TriggerEvent()
    {
        int state = GetActorState();

        Debug.Log("----- Triggering event");
        Debug.Log("----- " + transform.name);

        Debug.Log("Checking event index has delay");
        // A positive delay hands the event to the coroutine and returns without touching
        // eventTimedIsOn, so an earlier pending delay is not cancelled.
        if (events[state].eventDelay > 0)
        {
            Debug.Log("Perofrming delay");
            StartCoroutine(DelayedTriggerEvent(state));
            return;
        }

        // Clearing the flag cancels any pending delayed event, so it cannot overwrite this
        // immediate one when its wait ends.
        eventTimedIsOn = false;

        Debug.Log("Going through each object");
        foreach (GameObject g in primaryGameObjects)
        {
            Debug.Log("Cycling primray gameobjects A " + (g ? g.name : "null"));
            // Skips missing entries; unlike the delayed path, the immediate path passes over null
            // or destroyed objects in every list.
            if (g && g != null)
            {
                g.SetActive(events[state].primaryObjectsAreActive);
            }
        }

        foreach (GameObject g in events[state].setAdditionalActive)
        {
            Debug.Log("Cycling primray gameobjects B " + (g ? g.name : "null"));
            if (g && g != null)
            {
                g.SetActive(true);
            }
        }

        foreach (GameObject g in events[state].setAdditionalInactive)
        {
            Debug.Log("Cycling primray gameobjects C " + (g ? g.name : "null"));
            if (g && g != null)
            {
                g.SetActive(false);
            }
        }

        foreach (TriggerAction t in events[state].activateOnCall)
        {
            Debug.Log("Cycling primray gameobjects D " + (t ? t.name : "null"));
            if (t && t != null)
            {
                t.Activate();
            }
        }

    }
}
