// Stand-in for the Unity engine: the UI event system (plain: keeps the selection; no pointer hits anything).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : UnityEngine.EventSystems.BaseEventData
    {
        public PointerEventData(UnityEngine.EventSystems.EventSystem eventSystem) : base(eventSystem) { }
        public UnityEngine.Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public UnityEngine.GameObject gameObject { get; set; }
    }

    public interface ISelectHandler
    {
        void OnSelect(UnityEngine.EventSystems.BaseEventData eventData);
    }

    public class EventSystem : UnityEngine.MonoBehaviour
    {
        // Enabled event systems, in the order they were enabled; current is the first, as in Unity.
        private static List<EventSystem> systems = new List<EventSystem>();

        private GameObject _selected;
        private bool _selecting;

        public static UnityEngine.EventSystems.EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
            set
            {
                if (value == null) return;
                systems.Remove(value);
                systems.Insert(0, value);
            }
        }

        internal static void ResetAll() { systems.Clear(); }

        private void OnEnable()
        {
            if (!systems.Contains(this)) systems.Add(this);
        }

        private void OnDisable()
        {
            systems.Remove(this);
        }

        public GameObject currentSelectedGameObject { get { return _selected; } }

        public void SetSelectedGameObject(UnityEngine.GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        // As in Unity: the new selection gets OnSelect on its enabled components.
        public void SetSelectedGameObject(UnityEngine.GameObject selected, UnityEngine.EventSystems.BaseEventData pointer)
        {
            // Unity logs an error when a selection is requested while another is still in
            // progress, and it sends OnDeselect to the old selection before switching. This stub
            // returns silently on reentry and calls only OnSelect on the new selection.
            if (_selecting) return;
            if (pointer == null) pointer = new BaseEventData(this);
            if (ReferenceEquals(selected, _selected) || (selected == null && _selected == null)) return;
            _selecting = true;
            try
            {
                _selected = selected;
                if (selected != null)
                {
                    foreach (ISelectHandler h in Handlers<ISelectHandler>(selected)) h.OnSelect(pointer);
                }
            }
            finally
            {
                _selecting = false;
            }
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> found = new List<T>();
            T[] all = go.GetComponents<T>();
            if (all == null) return found;
            foreach (T h in all)
            {
                Behaviour b = h as Behaviour;
                if (b != null && !(b.enabled && b.gameObject.activeInHierarchy)) continue;
                found.Add(h);
            }
            return found;
        }

        // Nothing is drawn, so a pointer is over no UI.
        public void RaycastAll(UnityEngine.EventSystems.PointerEventData eventData, System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }
}
