// Stand-in for Unity's UnityEngine.UI controls: Button, Toggle, Slider, InputField, Dropdown, ScrollRect, with their events; the host's click and type reach them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds UI control state and events. The value setters raise onValueChanged only on a real
    /// change, the WithoutNotify methods set values silently, and Press and Type let the host act
    /// as the player.
    /// </summary>
    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A click of the pointer on this button.</summary>
        public void Press()
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class ToggleGroup : UnityEngine.EventSystems.UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group { get; set; }
        public Graphic graphic { get; set; }

        public bool isOn
        {
            get => _isOn;
            set
            {
                // Turning a toggle on here does not switch off the others of its group, as Unity's
                // ToggleGroup would.
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            _isOn = value;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float normalizedValue => maxValue == minValue ? 0 : (_value - minValue) / (maxValue - minValue);

        public float value
        {
            get => _value;
            set
            {
                float v = Clamp(value);
                if (v == _value)
                {
                    return;
                }
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void SetValueWithoutNotify(float input)
        {
            _value = Clamp(input);
        }

        private float Clamp(float v)
        {
            v = Mathf.Clamp(v, minValue, maxValue);
            return wholeNumbers ? (float)System.Math.Round(v) : v;
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        public enum ContentType { Standard, IntegerNumber, DecimalNumber, Password = 7 }

        private string _text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public ContentType contentType { get; set; }
        public int characterLimit { get; set; }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }

        public string text
        {
            get => _text;
            set
            {
                // characterLimit and contentType are not applied to the text here, unlike Unity's
                // InputField.
                string v = value ?? string.Empty;
                if (v == _text)
                {
                    return;
                }
                _text = v;
                onValueChanged.Invoke(v);
            }
        }

        public void SetTextWithoutNotify(string input)
        {
            _text = input ?? string.Empty;
        }

        /// <summary>The player types `input` and ends the edit: change, end-edit and submit events.</summary>
        public void Type(string input)
        {
            text = input;
            onEndEdit.Invoke(_text);
            onSubmit.Invoke(_text);
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        private int _value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; set; } = new List<OptionData>();

        public int value
        {
            get => _value;
            set
            {
                // Not clamped to the options range here, unlike Unity, which keeps it between 0
                // and the last option index.
                if (_value == value)
                {
                    return;
                }
                _value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetValueWithoutNotify(int input)
        {
            _value = input;
        }

        public void AddOptions(List<string> list)
        {
            list.ForEach(s => options.Add(new OptionData(s)));
        }

        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
        }
    }

    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 normalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
        public float horizontalNormalizedPosition { get; set; }
    }
}
