// Stand-in for the Unity engine: Animation and Animator (plain: the parameters and the state asked for are kept;
// no clips play; an Animator plays only the states the host gives its controller, sending their clips' events and
// calling the StateMachineBehaviours on them).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : UnityEngine.Behaviour
    {
        // The clip asked for last (Play or CrossFade); no clip plays, so isPlaying stays false.
        public string requestedClip { get; private set; }

        public bool Play() { return Play(requestedClip); }

        public bool Play(string animation)
        {
            requestedClip = animation;
            return false;
        }

        public void CrossFade(string animation, float fadeLength) { requestedClip = animation; }

        public void Stop() { }

        public bool isPlaying { get { return false; } }
    }

    public class Animator : UnityEngine.Behaviour
    {
        // Collections are replaced, never changed in place, so a copied Animator never shares changes.
        private Dictionary<string, object> _parameters;
        private Dictionary<string, string> _states;      // layer index -> state asked for
        private Dictionary<string, float> _layerWeights;
        private StateMachineBehaviour[] _behaviours = new StateMachineBehaviour[0];
        private System.WeakReference<Animator> _behavioursOf; // the animator these instances belong to (not remapped by Instantiate)
        private bool _playback;
        private RuntimeAnimatorController _controller;   // an asset: copies share it, as in Unity
        private int _clipState = -1;                     // this animator's own: the state playing (-1: none), its time
        private float _clipTime;
        private int _entries;                            // counts state entries, so an event that enters a state stops the old one
        private int _entered = -1;                       // the state entered last (its behaviours run until it is left)

        public RuntimeAnimatorController runtimeAnimatorController { get { return _controller; } set { _controller = value; } }

        public void SetBool(string name, bool value)
        {
            _parameters = PlainCopy.With(_parameters, name, (object)value);
            if (_controller != null) Enter(System.Array.FindIndex(_controller.states, s => s.trigger != null && s.trigger == name + "=" + (value ? "true" : "false")));
        }
        public bool GetBool(string name) { object v = PlainCopy.Get(_parameters, name); return v is bool b && b; }
        public void SetFloat(string name, float value) { _parameters = PlainCopy.With(_parameters, name, (object)value); }
        public float GetFloat(string name) { object v = PlainCopy.Get(_parameters, name); return v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { _parameters = PlainCopy.With(_parameters, name, (object)value); }
        public int GetInteger(string name) { object v = PlainCopy.Get(_parameters, name); return v is int i ? i : 0; }

        // A trigger stays set until reset (no transition consumes it); GetBool reads it.
        public void SetTrigger(string name)
        {
            _parameters = PlainCopy.With(_parameters, name, (object)true);
            if (_controller != null) Enter(System.Array.FindIndex(_controller.states, s => s.trigger != null && s.trigger == name));
        }
        public void ResetTrigger(string name) { _parameters = PlainCopy.With(_parameters, name, (object)false); }

        public void SetLayerWeight(int layerIndex, float weight) { _layerWeights = PlainCopy.With(_layerWeights, layerIndex.ToString(), weight); }
        public float GetLayerWeight(int layerIndex) { return PlainCopy.Get(_layerWeights, layerIndex.ToString()); }

        public void StartPlayback() { _playback = true; }
        public void StopPlayback() { _playback = false; }

        // The state asked for is kept per layer (layer -1 means layer 0); nothing plays.
        public void Play(string stateName) { Play(stateName, -1); }
        public void Play(string stateName, int layer)
        {
            _states = PlainCopy.With(_states, (layer < 0 ? 0 : layer).ToString(), stateName);
            if (_controller != null && layer <= 0) Enter(System.Array.FindIndex(_controller.states, s => s.name == stateName));
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer); }

        // The controller's first state is the default one, entered on every enable.
        private void OnEnable() { _entered = -1; Enter(0); }

        // The state left gets OnStateExit (the new state already current, as at a transition's end), then the new
        // one OnStateEnter.
        private void Enter(int index)
        {
            if (_controller == null || index < 0 || index >= _controller.states.Length) return;
            int left = _entered;
            _clipState = _entered = index;
            _clipTime = 0f;
            int entries = ++_entries;
            _states = PlainCopy.With(_states, "0", _controller.states[index].name);
            if (left >= 0 && left < _controller.states.Length)
            {
                foreach (StateMachineBehaviour b in StateBehaviours(left))
                {
                    b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
                    if (_entries != entries) return;
                }
            }
            foreach (StateMachineBehaviour b in StateBehaviours(index))
            {
                b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
                if (_entries != entries) return;
            }
        }

        // This animator's own behaviours that the state names.
        private List<StateMachineBehaviour> StateBehaviours(int index)
        {
            List<StateMachineBehaviour> found = new List<StateMachineBehaviour>();
            string[] names = _controller.states[index].behaviours ?? new string[0];
            foreach (StateMachineBehaviour b in OwnBehaviours())
            {
                if (b != null && System.Array.IndexOf(names, b.name) >= 0) found.Add(b);
            }
            return found;
        }

        // The playing state's time advances; each event passed is sent to this GameObject; at its end the state goes
        // to its next one, or stays on its last frame. The entered state's behaviours get OnStateUpdate each frame
        // (before its events). An event's parameter: its string if set, else its float if
        // not 0, else its int (Unity picks the one the receiver takes).
        private void Update()
        {
            if (_controller == null || _entered < 0 || _entered >= _controller.states.Length) return;
            int entered = _entries;
            foreach (StateMachineBehaviour b in StateBehaviours(_entered))
            {
                b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
                if (_entries != entered || !enabled || !gameObject.activeInHierarchy) return;
            }
            if (_clipState < 0 || _clipState >= _controller.states.Length) return;
            RuntimeAnimatorController.State state = _controller.states[_clipState];
            float from = _clipTime, to = _clipTime + Time.deltaTime;
            int entries = _entries;
            _clipTime = to;
            foreach (AnimationEvent e in state.events ?? new AnimationEvent[0])
            {
                if (e.time < from || (e.time >= to && to < state.length)) continue;
                object p = !string.IsNullOrEmpty(e.stringParameter) ? e.stringParameter : e.floatParameter != 0f ? e.floatParameter : (object)e.intParameter;
                gameObject.SendMessage(e.functionName, p, SendMessageOptions.DontRequireReceiver);
                if (_entries != entries || !enabled || !gameObject.activeInHierarchy) return;
            }
            if (to < state.length) return;
            _clipState = -1;
            if (state.next != null) Enter(System.Array.FindIndex(_controller.states, s => s.name == state.next));
        }

        public UnityEngine.AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(PlainCopy.Get(_states, layerIndex.ToString()));
        }

        // The behaviours of the animator's states: empty unless the host adds some. As in Unity, each animator
        // has its own instances: a copied Animator (Instantiate) makes copies of them when first asked.
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> found = new List<T>();
            foreach (StateMachineBehaviour b in OwnBehaviours())
            {
                if (b is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public void AddBehaviour(StateMachineBehaviour behaviour)
        {
            StateMachineBehaviour[] own = OwnBehaviours();
            StateMachineBehaviour[] n = new StateMachineBehaviour[own.Length + 1];
            own.CopyTo(n, 0);
            n[own.Length] = behaviour;
            _behaviours = n;
        }

        private StateMachineBehaviour[] OwnBehaviours()
        {
            Animator owner;
            if (_behavioursOf != null && _behavioursOf.TryGetTarget(out owner) && ReferenceEquals(owner, this)) return _behaviours;
            StateMachineBehaviour[] n = new StateMachineBehaviour[_behaviours.Length];
            for (int i = 0; i < n.Length; i++)
            {
                StateMachineBehaviour b = _behaviours[i];
                if (b == null || _behavioursOf == null) { n[i] = b; continue; }
                n[i] = Object.Instantiate(b);
                n[i].name = b.name;
            }
            _behaviours = n;
            _behavioursOf = new System.WeakReference<Animator>(this);
            return _behaviours;
        }
    }

    // Stands in for the animator controller asset (built in Unity's editor, so here host data): its states in
    // order, the first being the default one. A state is entered by Play/CrossFade of its name, SetTrigger of its
    // trigger, or SetBool of the bool and value its trigger names ("Name=false" or "Name=true"); its clip runs for
    // length seconds, sending its events, then goes to next (none: it stays). behaviours: the names of the animator's
    // StateMachineBehaviours (AddBehaviour) that sit on the state.
    public class RuntimeAnimatorController : UnityEngine.Object
    {
        public State[] states = new State[0];

        public class State
        {
            public string name;
            public string trigger;
            public float length;
            public AnimationEvent[] events = new AnimationEvent[0];
            public string next;
            public string[] behaviours = new string[0];
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        // True for the state asked for last on the layer, by its name or its "Layer.State" path.
        public bool IsName(string name)
        {
            if (state == null || name == null) return false;
            return name == state || name.EndsWith("." + state) || state.EndsWith("." + name);
        }
    }

    public class StateMachineBehaviour : UnityEngine.ScriptableObject
    {
        public virtual void OnStateEnter(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
