// Stand-in for the Unity engine (its editor): UnityEventTools, which wires an event's persistent calls as the
// inspector does, so scenes built in code can give a button a call with an argument.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            Add(unityEvent, call, new object[0]);
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            Add(unityEvent, call, new object[] { argument });
        }

        static void Add(UnityEventBase unityEvent, System.Delegate call, object[] arguments)
        {
            List<PersistentCall> calls = new List<PersistentCall>(unityEvent.persistentCalls);
            calls.Add(new PersistentCall { call = call, arguments = arguments });
            unityEvent.persistentCalls = calls;
        }
    }
}
