// Stand-in for NGUI's panels and roots: UIPanel (depth, alpha), UIRoot (the UI's top object, scaled
// as NGUI's), UIDrawCall (its callback type), UIScrollView with UIDragScrollView and UICenterOnChild.
// Nothing is drawn or clipped; a scroll view moves back to where it started on ResetPosition.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnGeometryUpdated();
    public delegate void OnClippingMoved(UIPanel panel);

    float mAlpha = 1f;
    int mDepth = 0;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    // As NGUI's root of a fixed size scales the UI: manualHeight units span the 2 units of height
    // that an orthographic camera of size 1 sees.
    void Update() { transform.localScale = Vector3.one * (2f / manualHeight); }
}

public class UIDrawCall : MonoBehaviour
{
    public delegate void OnRenderCallback(Material mat);
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    Vector3 mStartPosition;
    bool mStarted;

    void Awake()
    {
        mStartPosition = transform.localPosition;
        mStarted = true;
    }

    // Scrolls the content back to its starting place.
    public void ResetPosition()
    {
        if (mStarted && gameObject.activeInHierarchy) transform.localPosition = mStartPosition;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UICenterOnChild : MonoBehaviour
{
}
