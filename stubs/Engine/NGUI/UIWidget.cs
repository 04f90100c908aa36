// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel and
// the assets they name (UIAtlas with its sprite data, UIFont). Nothing is drawn: the widgets keep
// their state (size, colour, depth, sprite, text) as NGUI does; a view file or the game sets it.
using System.Collections.Generic;
using UnityEngine;

// NGUI's list type; here it only appears in the UIWidget.OnPostFillCallback signature.
public class BetterList<T> : List<T> { }

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // Anchors the four sides to the target's sides with these pixel offsets (nothing is laid out).
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public delegate void OnDimensionsChanged();
    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);
    public delegate bool HitCheck(Vector3 worldPos);

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    protected Color mColor = Color.white;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            if (value < 2) value = 2;
            if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            if (value < 2) value = 2;
            if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value);
        }
    }

    public virtual Material material { get; set; }
    public virtual Texture mainTexture { get; set; }
    public virtual Shader shader { get; set; }

    // Sets both sides; a kept aspect ratio derives the other side, a free one follows the sides.
    public void SetDimensions(int w, int h)
    {
        if (mWidth != w || mHeight != h)
        {
            mWidth = w;
            mHeight = h;
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
            else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
            else aspectRatio = mWidth / (float)mHeight;
        }
    }

    // Rounds the position to whole pixels and the scale to +-1, as NGUI does.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.z = Mathf.Round(pos.z);
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        transform.localPosition = pos;
        Vector3 ls = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Type type = Type.Simple;
    public Flip flip = Flip.Nothing;

    protected float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;

    // A serialized string: Unity gives "" where nothing was set.
    string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    // True when the atlas holds a sprite of this name.
    public bool isValid { get { return GetAtlasSprite() != null; } }

    public UISpriteData GetAtlasSprite()
    {
        if (atlas == null || string.IsNullOrEmpty(mSpriteName)) return null;
        return atlas.GetSprite(mSpriteName);
    }

    // Also takes the sprite's size from the atlas (rounded up to even), as NGUI does.
    public override void MakePixelPerfect()
    {
        if (!isValid) return;
        base.MakePixelPerfect();
        if (type == Type.Tiled) return;
        UISpriteData sp = GetAtlasSprite();
        int x = sp.width, y = sp.height;
        if ((x & 1) == 1) ++x;
        if ((y & 1) == 1) ++y;
        width = x;
        height = y;
    }
}

public class UITexture : UIBasicSprite
{

    // Also takes the texture's size (rounded up to even), as NGUI does.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (type == Type.Tiled) return;
        Texture tex = mainTexture;
        if (tex == null) return;
        int w = tex.width, h = tex.height;
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        width = w;
        height = h;
    }
}

public class UILabel : UIWidget
{
    public UIFont bitmapFont;
    public int fontSize = 16;

    string mText = "";
    Object mOtherFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // The bitmap font when a UIFont is given, else the other (dynamic) font.
    public Object ambigiousFont
    {
        get { return bitmapFont != null ? (Object)bitmapFont : mOtherFont; }
        set
        {
            bitmapFont = value as UIFont;
            mOtherFont = bitmapFont != null ? null : value;
        }
    }
}

public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        foreach (UISpriteData sd in spriteList)
            if (sd != null && sd.name == name) return sd;
        return null;
    }
}

public class UIFont : MonoBehaviour
{
}
