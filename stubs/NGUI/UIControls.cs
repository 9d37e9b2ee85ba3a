// Stand-in for NGUI's input side: EventDelegate, UIEventListener, UIButton, UIInput, UIProgressBar, UISlider, UIPopupList, UIToggle (values are kept and events raised; the host's click and type reach them).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback kept in an NGUI event list.</summary>
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>
    /// Only a callback is kept in this stub, whereas NGUI's EventDelegate can also hold a target
    /// object, a method name and parameters and call that method by name.
    /// </summary>
    private Callback mCallback;

    /// <summary>Set on the delegate while it runs once only.</summary>
    public bool oneShot;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool isValid => mCallback != null;

    public bool Execute()
    {
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    public void Clear()
    {
        mCallback = null;
    }

    public override bool Equals(object obj)
    {
        if (obj is EventDelegate d)
        {
            return Equals(mCallback, d.mCallback);
        }
        if (obj is Callback c)
        {
            return Equals(mCallback, c);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : 0;
    }

    /// <summary>Runs every delegate of the list; one-shot ones are removed.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null)
            {
                continue;
            }
            del.Execute();
            if (del.oneShot)
            {
                list.Remove(del);
            }
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        return list != null && list.Exists(d => d != null && d.isValid);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        list.Clear();
        return Add(list, callback);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate existing = list.Find(d => d != null && d.Equals(callback));
        if (existing != null)
        {
            return existing;
        }
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d != null && d.Equals(callback)) > 0;
    }
}

/// <summary>Per-object input callbacks (click, press, drag...); Get adds it to an object.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public object parameter;

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;
    public VoidDelegate onDragEnd;
    public ObjectDelegate onDrop;
    public KeyCodeDelegate onKey;
    public BoolDelegate onTooltip;

    /// <summary>The listener of the object, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// <summary>Whether anything listens for clicks on this object.</summary>
    public bool hasClick => onClick != null;

    /// <summary>A click of the pointer on this object (press, release, click), as NGUI's UICamera delivers it: not through a disabled collider.</summary>
    public void Click()
    {
        Collider collider = GetComponent<Collider>();
        if (!isActiveAndEnabled || (collider != null && !collider.enabled))
        {
            return;
        }
        onPress?.Invoke(gameObject, true);
        onPress?.Invoke(gameObject, false);
        onClick?.Invoke(gameObject);
    }

    /// <summary>A drag of the pointer over this object by delta (start, move, end).</summary>
    public void Drag(Vector2 delta)
    {
        if (!isActiveAndEnabled)
        {
            return;
        }
        onPress?.Invoke(gameObject, true);
        onDragStart?.Invoke(gameObject);
        onDrag?.Invoke(gameObject, delta);
        onDragEnd?.Invoke(gameObject);
        onPress?.Invoke(gameObject, false);
    }

    public void Submit()
    {
        onSubmit?.Invoke(gameObject);
    }
}

/// <summary>A clickable button: onClick delegates run on a click.</summary>
public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] private bool mIsEnabled = true;
    [SerializeField] private string mNormalSprite = "";
    public UIWidget tweenTarget;

    public bool isEnabled { get => mIsEnabled && enabled; set => mIsEnabled = value; }

    public string normalSprite
    {
        get => mNormalSprite;
        set
        {
            mNormalSprite = value;
            UISprite sp = GetComponent<UISprite>();
            if (sp != null)
            {
                sp.spriteName = value;
            }
        }
    }

    /// <summary>A click on the button: its delegates, then any UIEventListener on the object.</summary>
    public void Click()
    {
        if (!isActiveAndEnabled || !isEnabled)
        {
            return;
        }
        UIButton before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = before;
        }
        UIEventListener listener = GetComponent<UIEventListener>();
        if (listener != null)
        {
            listener.Click();
        }
    }
}

/// <summary>A text input field: value, its label, onChange and onSubmit.</summary>
public class UIInput : MonoBehaviour
{
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum InputType { Standard, AutoCorrect, Password }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public enum OnReturnKey { Default, Submit, NewLine }

    public static UIInput current;

    public UILabel label;
    public Validation validation = Validation.None;
    public InputType inputType = InputType.Standard;
    public KeyboardType keyboardType = KeyboardType.Default;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public int characterLimit;
    public bool hideInput;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private string mValue = "";
    [SerializeField] private string mDefaultText = "";
    private bool mSelected;

    private void Awake()
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>(true);
        }
        if (label != null && string.IsNullOrEmpty(mDefaultText))
        {
            mDefaultText = label.text;
        }
        UpdateLabel();
    }

    public string defaultText
    {
        get => mDefaultText;
        set
        {
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    /// <summary>The text; setting it validates, limits, shows it on the label and raises onChange.</summary>
    public string value
    {
        get => mValue;
        set
        {
            string v = Validate(value ?? "");
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            UpdateLabel();
            Raise(onChange);
        }
    }

    public string text { get => value; set => this.value = value; }

    public bool isSelected
    {
        get => mSelected;
        set => mSelected = value;
    }

    /// <summary>Sets the text without raising onChange.</summary>
    public void Set(string text, bool notify = true)
    {
        if (notify)
        {
            value = text;
            return;
        }
        mValue = Validate(text ?? "");
        UpdateLabel();
    }

    /// <summary>The user typed this text into the field: sets value and raises onChange (also when the text is unchanged).</summary>
    public void Type(string text)
    {
        string before = mValue;
        value = text;
        if (mValue == before)
        {
            Raise(onChange);
        }
    }

    /// <summary>The user pressed return: raises onSubmit (and the object's UIEventListener.onSubmit).</summary>
    public void Submit()
    {
        Raise(onSubmit);
        UIEventListener listener = GetComponent<UIEventListener>();
        if (listener != null)
        {
            listener.Submit();
        }
    }

    public void RemoveFocus()
    {
        mSelected = false;
    }

    private void Raise(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        try
        {
            EventDelegate.Execute(list);
        }
        finally
        {
            current = before;
        }
    }

    private string Validate(string text)
    {
        if (validation != Validation.None)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in text)
            {
                bool ok;
                switch (validation)
                {
                    case Validation.Integer:
                        ok = char.IsDigit(c) || (c == '-' && sb.Length == 0);
                        break;
                    case Validation.Float:
                        ok = char.IsDigit(c) || (c == '-' && sb.Length == 0) || (c == '.' && sb.ToString().IndexOf('.') < 0);
                        break;
                    case Validation.Alphanumeric:
                        ok = c < 128 && char.IsLetterOrDigit(c);
                        break;
                    case Validation.Username:
                        ok = c < 128 && (char.IsLetterOrDigit(c) || c == '_' || c == '-');
                        break;
                    // Name and Filename land here and keep any character that is not a control
                    // character, whereas NGUI capitalises words for Name and drops characters that
                    // are not allowed in file names for Filename.
                    default:
                        ok = !char.IsControl(c);
                        break;
                }
                if (ok)
                {
                    sb.Append(validation == Validation.Username ? char.ToLowerInvariant(c) : c);
                }
            }
            text = sb.ToString();
        }
        if (characterLimit > 0 && text.Length > characterLimit)
        {
            text = text.Substring(0, characterLimit);
        }
        return text;
    }

    private void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(mValue))
        {
            label.text = mDefaultText;
        }
        else
        {
            label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        }
    }
}

/// <summary>A bar filled from 0 to 1; onChange runs when the value changes.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public Transform thumb;
    public FillDirection fillDirection = FillDirection.LeftToRight;
    public int numberOfSteps;
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return mValue;
        }
        set
        {
            float v = Mathf.Clamp(value, 0f, 1f);
            if (mValue == v)
            {
                return;
            }
            mValue = v;
            ForceUpdate();
            UIProgressBar before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = before;
            }
        }
    }

    public float alpha
    {
        get => foregroundWidget != null ? foregroundWidget.alpha : 1f;
        set
        {
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
        }
    }

    /// <summary>Shows the value on the foreground (a filled sprite takes it as its fill amount).</summary>
    public void ForceUpdate()
    {
        // Only a Filled sprite foreground follows the value in this stub; NGUI also resizes other
        // foreground widgets and moves the thumb.
        if (foregroundWidget is UISprite sp && sp.type == UISprite.Type.Filled)
        {
            sp.fillAmount = value;
        }
    }
}

/// <summary>A progress bar the user can drag.</summary>
public class UISlider : UIProgressBar
{
    public float sliderValue { get => value; set => this.value = value; }
}

/// <summary>The base NGUI gives to widgets that take input.</summary>
public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>A drop-down list of strings; value is the selection and onChange runs when it changes.</summary>
public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UILabel textLabel;
    [SerializeField] private string mSelectedItem;
    private bool mOpen;

    public bool isOpen => mOpen;

    public string value
    {
        get => mSelectedItem;
        set => Set(value, true);
    }

    public object data
    {
        get
        {
            int i = items.IndexOf(mSelectedItem);
            return i >= 0 && i < itemData.Count ? itemData[i] : null;
        }
    }

    public void Set(string value, bool notify = true)
    {
        if (mSelectedItem == value)
        {
            return;
        }
        mSelectedItem = value;
        if (textLabel != null)
        {
            textLabel.text = value;
        }
        if (notify)
        {
            UIPopupList before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = before;
            }
        }
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }

    public void AddItem(string text)
    {
        AddItem(text, null);
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void RemoveItem(string text)
    {
        int i = items.IndexOf(text);
        if (i >= 0)
        {
            items.RemoveAt(i);
            if (i < itemData.Count)
            {
                itemData.RemoveAt(i);
            }
        }
    }

    public void Show()
    {
        // Show only records that the list is open (when it has items); NGUI builds and displays
        // the drop-down widgets.
        mOpen = items.Count > 0;
    }

    public void Close()
    {
        mOpen = false;
    }
}

/// <summary>A check box or a radio button of a group.</summary>
public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private bool mIsActive;

    public bool value
    {
        get => mIsActive;
        set
        {
            if (mIsActive == value)
            {
                return;
            }
            mIsActive = value;
            if (value && group != 0 && transform.parent != null)
            {
                // In this stub only toggles under the same parent are switched off; NGUI switches
                // off the group's other toggles wherever they are, not just siblings.
                foreach (UIToggle other in transform.parent.GetComponentsInChildren<UIToggle>(true))
                {
                    if (other != this && other.group == group)
                    {
                        other.value = false;
                    }
                }
            }
            UIToggle before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = before;
            }
        }
    }

    /// <summary>A click: a check box flips, a radio button turns on.</summary>
    public void Click()
    {
        if (isActiveAndEnabled)
        {
            value = group == 0 ? !mIsActive : true;
        }
    }
}
