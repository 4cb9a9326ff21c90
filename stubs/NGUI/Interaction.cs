// Small working replacement of the NGUI widget kit, written from the callers in src/ and the
// views in src/Resources/Views: the event listener, the button message, checkbox, slider and text
// input. Input reaches them as the engine's messages by name: OnClick (Driver.Click sends it to
// every component of the object), OnPress(bool) and OnInput(string) for typed text.
using UnityEngine;

/// <summary>Forwards the object's click to delegates: UIEventListener.Get(go).onClick += ...</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    /// <summary>The object's listener, added the first time it is asked for.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>A prefab button that calls a handler by name: on its trigger it sends functionName,
/// with the button as the argument, to target (the button itself when unset).</summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick() { if (trigger == Trigger.OnClick) Send(); }
    void OnPress(bool pressed) { if (trigger == (pressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }

    void Send()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>A toggle. A change shows or hides checkSprite, calls onStateChange and sends
/// functionName (bool state) to eventReceiver. Checking one member of a radio group (the
/// checkboxes under radioButtonRoot) unchecks the others; a click cannot uncheck it.</summary>
public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public UISprite checkSprite;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;
    [SerializeField] bool mChecked;

    public bool isChecked { get { return mChecked; } set { Set(value); } }

    void OnClick()
    {
        if (!enabled) return;
        if (radioButtonRoot != null) Set(true);
        else Set(!mChecked);
    }

    void Set(bool state)
    {
        if (mChecked == state) return;
        if (state && radioButtonRoot != null)
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
        mChecked = state;
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
        if (onStateChange != null) onStateChange(state);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
    }
}

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    /// <summary>Scaled along x by the value, as the filled part of the bar.</summary>
    public Transform foreground;
    public OnValueChange onValueChange;
    [SerializeField] float mValue = 1f;

    public float sliderValue
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            if (foreground != null)
            {
                Vector3 s = foreground.localScale;
                foreground.localScale = new Vector3(mFullWidth * v, s.y, s.z);
            }
            if (onValueChange != null) onValueChange(v);
        }
    }

    float mFullWidth = 1f;

    void Awake() { if (foreground != null && mValue > 0f) mFullWidth = foreground.localScale.x / mValue; }
}

/// <summary>A text field shown by its label. Typed text (the OnInput message) is appended,
/// '\b' deletes, and a new line submits: InputChangeFunctionName is sent to eventReceiver after
/// each typed change, functionName on submit. Setting text from code sends nothing.</summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int maxChars;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public string InputChangeFunctionName;
    [SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            value = value ?? "";
            if (maxChars > 0 && value.Length > maxChars) value = value.Substring(0, maxChars);
            mText = value;
            if (label != null) label.text = value;
        }
    }

    void Awake() { if (label == null) FindLabel(); }

    /// <summary>Uses the label below the input, or makes one when there is none.</summary>
    void FindLabel()
    {
        label = GetComponentInChildren<UILabel>();
        if (label == null)
        {
            var go = new GameObject("Label");
            go.layer = gameObject.layer;
            go.transform.SetParent(transform, false);
            label = go.AddComponent<UILabel>();
        }
        label.text = mText;
    }

    void OnInput(string input)
    {
        if (string.IsNullOrEmpty(input)) return;
        string s = mText;
        foreach (char c in input)
        {
            if (c == '\b') { if (s.Length > 0) s = s.Substring(0, s.Length - 1); }
            else if (c == '\n' || c == '\r') { text = s; Send(functionName); return; }
            else if (c >= ' ') s += c;
        }
        if (s == mText) return;
        text = s;
        Send(InputChangeFunctionName);
    }

    void Send(string function)
    {
        if (eventReceiver != null && !string.IsNullOrEmpty(function))
            eventReceiver.SendMessage(function, SendMessageOptions.DontRequireReceiver);
    }
}
