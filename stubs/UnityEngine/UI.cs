// Stand-in for the Unity engine: UI (plain graphics that keep their values; control values and their events are
// real).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public bool raycastTarget { get; set; } = true;
        public UnityEngine.RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : UnityEngine.UI.Graphic
    {
        public UnityEngine.Font font { get; set; }
        public string text { get; set; } = "";
    }

    public class Image : UnityEngine.UI.Graphic
    {
        public float fillAmount { get; set; } = 1f;
        public UnityEngine.Sprite overrideSprite { get; set; }
        public UnityEngine.Sprite sprite { get; set; }
    }

    public class RawImage : UnityEngine.UI.Graphic
    {
        public UnityEngine.Texture texture { get; set; }
        public UnityEngine.Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : UnityEngine.MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public void Select()
        {
            UnityEngine.EventSystems.EventSystem es = UnityEngine.EventSystems.EventSystem.current;
            if (es == null) return;
            es.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : UnityEngine.UI.Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : UnityEngine.UI.Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float _max = 1f;
        private bool _wholeNumbers;
        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float maxValue { get { return _max; } set { _max = value; Set(_value, true); } }
        public bool wholeNumbers { get { return _wholeNumbers; } set { _wholeNumbers = value; Set(_value, true); } }
        public float value { get { return _value; } set { Set(value, true); } }

        // As in Unity: clamped to [0, maxValue], rounded when wholeNumbers, and onValueChanged only
        // when the value changes.
        private void Set(float input, bool sendCallback)
        {
            // The lower bound is always 0 in this stub. Unity's Slider clamps to its minValue,
            // which can be set.
            float v = Mathf.Clamp(input, 0f, _max);
            if (_wholeNumbers) v = Mathf.Round(v);
            if (_value == v) return;
            _value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    public class Dropdown : UnityEngine.UI.Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }

        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        private int _value;

        public System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        // As in Unity: clamped to the options (kept while there are none), and onValueChanged only when the
        // value changes.
        public int value
        {
            get { return _value; }
            set
            {
                if (options == null || options.Count == 0) return;
                int v = Math.Clamp(value, 0, options.Count - 1);
                if (_value == v) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : UnityEngine.UI.Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        private static InputField focused; // the keyboard's focus: one field at a time, lost when it is disabled
        private string _text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public bool isFocused { get { return focused == this; } }

        public string text
        {
            get { return _text; }
            set
            {
                string v = value ?? "";
                if (_text == v) return;
                _text = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>
        /// Here focus is taken at once, even by a disabled or non-interactable field. Unity's
        /// ActivateInputField ignores such a field and otherwise takes focus only on a later
        /// update.
        /// </summary>
        public void ActivateInputField() { focused = this; }

        private void OnDisable()
        {
            if (focused == this) focused = null;
        }
    }
}
