// Stand-in for the Unity engine: UnityEvent and its listeners (real: Invoke calls every listener).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<System.Delegate> listeners = new List<System.Delegate>();

        protected void Add(System.Delegate call)
        {
            // A new list each time: a copied component never shares later changes.
            List<System.Delegate> n = new List<System.Delegate>(listeners);
            n.Add(call);
            listeners = n;
        }

        protected void Remove(System.Delegate call)
        {
            List<System.Delegate> n = new List<System.Delegate>(listeners);
            n.Remove(call);
            listeners = n;
        }

        // Calls set up as scene data (UnityEditor.Events.UnityEventTools), with the argument the inspector gives
        // them; they run before the runtime listeners and follow their targets into a clone, as in Unity.
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        internal void InvokePersistent()
        {
            foreach (PersistentCall p in persistentCalls.ToArray()) p.call.DynamicInvoke(p.arguments);
        }
    }

    internal class PersistentCall
    {
        internal System.Delegate call;
        internal object[] arguments;
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (System.Delegate d in listeners.ToArray()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (System.Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
