// Stand-in for the Unity engine: Animation and Animator (plain: the parameters and the state asked for are kept;
// no clips play and no animation events fire).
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

        public void SetBool(string name, bool value) { _parameters = PlainCopy.With(_parameters, name, (object)value); }
        public bool GetBool(string name) { object v = PlainCopy.Get(_parameters, name); return v is bool b && b; }
        public void SetFloat(string name, float value) { _parameters = PlainCopy.With(_parameters, name, (object)value); }
        public float GetFloat(string name) { object v = PlainCopy.Get(_parameters, name); return v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { _parameters = PlainCopy.With(_parameters, name, (object)value); }
        public int GetInteger(string name) { object v = PlainCopy.Get(_parameters, name); return v is int i ? i : 0; }

        // A trigger stays set until reset (no transition consumes it); GetBool reads it.
        public void SetTrigger(string name) { _parameters = PlainCopy.With(_parameters, name, (object)true); }
        public void ResetTrigger(string name) { _parameters = PlainCopy.With(_parameters, name, (object)false); }

        public void SetLayerWeight(int layerIndex, float weight) { _layerWeights = PlainCopy.With(_layerWeights, layerIndex.ToString(), weight); }
        public float GetLayerWeight(int layerIndex) { return PlainCopy.Get(_layerWeights, layerIndex.ToString()); }

        public void StartPlayback() { _playback = true; }
        public void StopPlayback() { _playback = false; }

        // The state asked for is kept per layer (layer -1 means layer 0); nothing plays.
        public void Play(string stateName) { Play(stateName, -1); }
        public void Play(string stateName, int layer) { _states = PlainCopy.With(_states, (layer < 0 ? 0 : layer).ToString(), stateName); }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer); }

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
