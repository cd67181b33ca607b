/*
 * Groups destructables under named sequences through a single static instance. Destructables
 * register with AddDestructable, and Trigger fires a sequence's actions only once every registered
 * member is destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DestructableSequencer : Actor
{
    public static DestructableSequencer main;

    [Serializable]
    public class Sequence
    {
        public TriggerAction[] triggerActions;
        public string seqName = "unnamed";
        public List<Destructable> attachedDestructables = new List<Destructable>();
    }

    public Sequence[] seq;

    void Awake()
    {
        // A newer sequencer destroys the previous one's whole GameObject, so only the latest one
        // remains.
        if (main != null)
            Destroy(main.gameObject);

        main = this;
    }

    public void Trigger(string n)
    {
        foreach(Sequence s in seq)
        {
            if(s.seqName == n)
            {
                foreach(Destructable d in s.attachedDestructables)
                {
                    // Any intact member stops the call. A sequence with no members fires its
                    // actions at once.
                    if (!d.destroyed)
                        return;
                }

                foreach(TriggerAction t in s.triggerActions)
                {
                    t.Activate();
                }

                return;
            }
        }
    }

    public void AddDestructable(string n, Destructable d)
    {
        foreach (Sequence s in seq)
        {
            if (s.seqName == n)
            {
                // Only the first sequence with this name receives the destructable, and an unknown
                // name is ignored.
                s.attachedDestructables.Add(d);
                return;
            }
        }

        return;
    }
}
