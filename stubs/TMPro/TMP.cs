// Stand-in for TextMeshPro (TMPro): text, input field and dropdown components with their events.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
        public float fontSize { get; set; } = 36f;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string _text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public TMP_Text textComponent { get; set; }

        public string text
        {
            get => _text;
            // Unlike TextMeshPro, this stub applies no character limit or validation and does not
            // update textComponent.
            set
            {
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

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        private int _value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; set; } = new List<OptionData>();

        public int value
        {
            get => _value;
            // Unlike TextMeshPro, which clamps the value to the range of the options, this stub
            // keeps any index, even when there are no options.
            set
            {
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
    }
}
