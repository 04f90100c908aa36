// Stand-in for NGUI's input controls: UIToggle (grouped check boxes), UIInput (text field),
// UIProgressBar and UISlider, UIPopupList (choice list) and UISpriteAnimation (plays the atlas
// sprites named namePrefix* in turn). Values change and their onChange lists run as in NGUI.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public delegate bool Validate(bool choice);

    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    // A reset of the player (between test runs) forgets the toggles.
    static UIToggle()
    {
        PlayerLoop.Resetting += () => list.Clear();
    }

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [System.NonSerialized] bool mIsActive = true;
    [System.NonSerialized] bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    // The active toggle of the group, or null.
    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            UIToggle toggle = list[i];
            if (toggle != null && toggle.group == group && toggle.mIsActive) return toggle;
        }
        return null;
    }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    // Turns the toggle on or off; turning it on turns the rest of its group off. onChange runs with
    // current set to this toggle.
    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        }
        else if (mIsActive != state)
        {
            if (group != 0 && state)
            {
                for (int i = 0, imax = list.Count; i < imax;)
                {
                    UIToggle cb = list[i];
                    if (cb != this && cb.group == group) cb.Set(false);
                    if (list.Count != imax)
                    {
                        imax = list.Count;
                        i = 0;
                    }
                    else ++i;
                }
            }
            mIsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            if (current == null)
            {
                UIToggle tog = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = tog;
            }
        }
    }
}

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";

    // The text typed; it is shown on the label.
    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null) label.text = mValue;
        }
    }

}

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public OnDragFinished onDragFinished;
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected float mValue = 1f;

    // 0..1, snapped to numberOfSteps when that is above 1; a change runs onChange.
    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue != val)
            {
                float before = this.value;
                mValue = val;
                if (before != this.value && current == null)
                {
                    current = this;
                    EventDelegate.Execute(onChange);
                    current = null;
                }
            }
        }
    }
}

public class UISlider : UIProgressBar
{
    // Releasing the slider ends a drag.
    void OnPress(bool isPressed)
    {
        if (!isPressed && onDragFinished != null) onDragFinished();
    }
}

public class UIPopupList : MonoBehaviour
{
    public delegate void LegacyEvent(string val);

    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelectedItem;

    // The chosen item; setting it runs onChange with current set to this list.
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            mSelectedItem = value;
            if (mSelectedItem == null) return;
            if (current != this)
            {
                UIPopupList old = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = old;
            }
        }
    }

    public void AddItem(string text) { items.Add(text); }

    // With nothing chosen, the first item is chosen when the list starts.
    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem))
        {
            if (items.Count > 0) value = items[0];
        }
        else
        {
            string s = mSelectedItem;
            mSelectedItem = null;
            value = s;
        }
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = "";
    public int framesPerSecond = 30;
    public bool loop = true;
    public bool snap = true;

    UISprite mSprite;
    [System.NonSerialized] float mDelta = 0f;
    [System.NonSerialized] int mIndex = 0;
    [System.NonSerialized] bool mActive = true;
    List<string> mSpriteNames = new List<string>();

    public bool isPlaying { get { return enabled && mActive; } }

    void Start() { RebuildSpriteList(); }

    void Update()
    {
        if (mActive && mSpriteNames.Count > 1 && framesPerSecond > 0)
        {
            mDelta += Mathf.Min(1f, Time.unscaledDeltaTime);
            float rate = 1f / framesPerSecond;
            while (rate < mDelta)
            {
                mDelta = (rate > 0f) ? mDelta - rate : 0f;
                if (++mIndex >= mSpriteNames.Count)
                {
                    mIndex = 0;
                    mActive = loop;
                }
                if (mActive)
                {
                    mSprite.spriteName = mSpriteNames[mIndex];
                    if (snap) mSprite.MakePixelPerfect();
                }
            }
        }
    }

    // The frames: the atlas sprites whose names start with namePrefix, in name order.
    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (UISpriteData sd in mSprite.atlas.spriteList)
                if (string.IsNullOrEmpty(namePrefix) || sd.name.StartsWith(namePrefix)) mSpriteNames.Add(sd.name);
            mSpriteNames.Sort();
        }
    }

    public void Play() { mActive = true; }
}
