// Stand-in for NGUI's drawn widgets and their containers: UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIFont, NGUIText, UIPanel, UIRoot (values are kept; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The base of everything NGUI lays out: an alpha and the panel that holds it.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The alpha seen on screen: this rect's alpha times its parents' panel alpha.</summary>
    public virtual float finalAlpha
    {
        get
        {
            UIPanel p = transform.parent != null ? transform.parent.GetComponentInParent<UIPanel>() : null;
            return p != null ? alpha * p.finalAlpha : alpha;
        }
    }
}

public enum UIWidgetPivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

/// <summary>A rectangle of the UI with a size, a depth and a colour.</summary>
public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected Texture mTexture;

    public virtual int width { get => mWidth; set => mWidth = Math.Max(value, 2); }
    public virtual int height { get => mHeight; set => mHeight = Math.Max(value, 2); }
    public int depth { get => mDepth; set => mDepth = value; }
    public Color color { get => mColor; set => mColor = value; }
    public Pivot pivot { get => mPivot; set => mPivot = value; }
    public Vector2 localSize => new Vector2(mWidth, mHeight);

    public override float alpha
    {
        get => mColor.a;
        set => mColor = new Color(mColor.r, mColor.g, mColor.b, value);
    }

    public virtual Texture mainTexture { get => mTexture; set => mTexture = value; }

    /// <summary>The corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] localCorners
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight;
            float x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public Vector2 pivotOffset
    {
        get
        {
            int i = (int)mPivot;
            float x = i % 3 == 0 ? 0f : i % 3 == 1 ? 0.5f : 1f;
            float y = i / 3 == 0 ? 1f : i / 3 == 1 ? 0.5f : 0f;
            return new Vector2(x, y);
        }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    public void MarkAsChanged()
    {
    }
}

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Crispness { Never, OnDesktop, Always }

    [SerializeField] private string mText = "";
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private UIFont mFont;
    [SerializeField] private Font mTrueTypeFont;
    [SerializeField] private Effect mEffectStyle = Effect.None;
    [SerializeField] private Color mEffectColor = Color.black;
    [SerializeField] private bool mApplyGradient;
    [SerializeField] private Color mGradientTop = Color.white;
    [SerializeField] private Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] private bool mSupportEncoding = true;
    [SerializeField] private int mMaxLineCount;
    [SerializeField] private int mSpacingX;
    [SerializeField] private int mSpacingY;
    [SerializeField] private int mOverflowWidth;
    private Vector2 mPrinted;

    public string text
    {
        get => mText;
        set
        {
            mText = value ?? "";
            ProcessText();
        }
    }

    public int fontSize { get => mFontSize; set => mFontSize = value; }
    public UIFont bitmapFont { get => mFont; set => mFont = value; }
    public Font trueTypeFont { get => mTrueTypeFont; set => mTrueTypeFont = value; }
    public Effect effectStyle { get => mEffectStyle; set => mEffectStyle = value; }
    public Color effectColor { get => mEffectColor; set => mEffectColor = value; }
    public bool applyGradient { get => mApplyGradient; set => mApplyGradient = value; }
    public Color gradientTop { get => mGradientTop; set => mGradientTop = value; }
    public Color gradientBottom { get => mGradientBottom; set => mGradientBottom = value; }
    public Overflow overflowMethod { get => mOverflow; set => mOverflow = value; }
    public bool supportEncoding { get => mSupportEncoding; set => mSupportEncoding = value; }
    public int maxLineCount { get => mMaxLineCount; set => mMaxLineCount = value; }
    public int spacingX { get => mSpacingX; set => mSpacingX = value; }
    public int spacingY { get => mSpacingY; set => mSpacingY = value; }

    /// <summary>With ResizeFreely: the widest the label grows before its text wraps (0: no limit).</summary>
    public int overflowWidth { get => mOverflowWidth; set => mOverflowWidth = value; }

    /// <summary>The size the text takes when printed (one line per '\n', a character is half the font size wide, a CJK one the full size).</summary>
    public Vector2 printedSize
    {
        get
        {
            ProcessText();
            return mPrinted;
        }
    }

    /// <summary>Measures the text; a label that resizes freely takes the printed size.</summary>
    public void ProcessText()
    {
        string shown = mSupportEncoding ? NGUIText.StripSymbols(mText) : mText;
        string[] lines = shown.Split('\n');
        int w = 0;
        foreach (string line in lines)
        {
            w = Math.Max(w, NGUIText.CalculatePrintedWidth(mTrueTypeFont, mFontSize, line));
        }
        mPrinted = new Vector2(w, lines.Length * (mFontSize + mSpacingY));
        if (mOverflow == Overflow.ResizeFreely && (mOverflowWidth <= 0 || w <= mOverflowWidth))
        {
            mWidth = Math.Max(2, w);
            mHeight = Math.Max(2, (int)mPrinted.y);
        }
        else if (mOverflow == Overflow.ResizeHeight || mOverflow == Overflow.ResizeFreely)
        {
            if (mOverflow == Overflow.ResizeFreely)
            {
                mWidth = Math.Max(2, mOverflowWidth);
            }
            int wrapped = 0;
            foreach (string line in lines)
            {
                wrapped += Math.Max(1, (NGUIText.CalculatePrintedWidth(mTrueTypeFont, mFontSize, line) + mWidth - 1) / Math.Max(1, mWidth));
            }
            mHeight = Math.Max(2, wrapped * (mFontSize + mSpacingY));
            mPrinted = new Vector2(Math.Min(w, mWidth), mHeight);
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        ProcessText();
    }

    public override string ToString()
    {
        return mText;
    }
}

/// <summary>A sprite of an atlas, by name.</summary>
public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName = "";
    [SerializeField] private Type mType = Type.Simple;
    [SerializeField] private float mFillAmount = 1f;
    [SerializeField] private FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] private bool mInvert;
    [SerializeField] private Flip mFlip = Flip.Nothing;

    /// <summary>The sprite's atlas; with none set, a UIAtlas on the sprite's own object (how a prefab of the text format names one).</summary>
    public UIAtlas atlas { get => mAtlas != null ? mAtlas : (mAtlas = GetComponent<UIAtlas>()); set => mAtlas = value; }
    public string spriteName { get => mSpriteName; set => mSpriteName = value ?? ""; }
    public Type type { get => mType; set => mType = value; }
    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp(value, 0f, 1f); }
    public FillDirection fillDirection { get => mFillDirection; set => mFillDirection = value; }
    public bool invert { get => mInvert; set => mInvert = value; }
    public Flip flip { get => mFlip; set => mFlip = value; }
    public bool isValid => GetAtlasSprite() != null;

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    public override Texture mainTexture
    {
        get => base.mainTexture ?? mAtlas?.texture;
        set => base.mainTexture = value;
    }

    /// <summary>Takes the size of the sprite in its atlas, when the atlas knows it.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sp = GetAtlasSprite();
        if (sp != null && mType != Type.Sliced && mType != Type.Tiled && sp.width > 0 && sp.height > 0)
        {
            width = sp.width;
            height = sp.height;
        }
    }
}

/// <summary>A widget that shows a whole texture.</summary>
public class UITexture : UIWidget
{
    [SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] private Shader mShader;
    [SerializeField] private Material mMat;

    public Rect uvRect { get => mRect; set => mRect = value; }
    public Shader shader { get => mShader; set => mShader = value; }
    public Material material { get => mMat; set => mMat = value; }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture != null && mainTexture.width > 0 && mainTexture.height > 0)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}

/// <summary>One sprite's place in an atlas.</summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x;
    public int y;
    public int width;
    public int height;
    public int borderLeft;
    public int borderRight;
    public int borderTop;
    public int borderBottom;
}

/// <summary>A texture holding many named sprites.</summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField] private Material material;
    private List<UISpriteData> mSprites = new List<UISpriteData>();

    public Material spriteMaterial { get => material; set => material = value; }
    public Texture texture => material != null ? material.mainTexture : null;

    public List<UISpriteData> spriteList
    {
        get => mSprites;
        set => mSprites = value ?? new List<UISpriteData>();
    }

    /// <summary>The sprite of that name, or null when the atlas has none.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        return mSprites.Find(s => s.name == name);
    }

    /// <summary>Adds a named sprite (the stand-in's atlases start empty: the prefab text format carries no sprite table).</summary>
    public UISpriteData AddSprite(string name, int width = 0, int height = 0)
    {
        UISpriteData sp = GetSprite(name);
        if (sp == null)
        {
            sp = new UISpriteData { name = name, width = width, height = height };
            mSprites.Add(sp);
        }
        return sp;
    }
}

/// <summary>A bitmap font (a value the labels carry).</summary>
public class UIFont : MonoBehaviour
{
    [SerializeField] private int mSize = 16;
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private Font mDynamicFont;

    public int defaultSize { get => mSize; set => mSize = value; }
    public UIAtlas atlas { get => mAtlas; set => mAtlas = value; }
    public Font dynamicFont { get => mDynamicFont; set => mDynamicFont = value; }
    public bool isDynamic => mDynamicFont != null;
}


/// <summary>NGUI's text measuring and markup helpers.</summary>
public static class NGUIText
{
    /// <summary>The printed width of a text: half the font size a character, the full size for wide (CJK) characters; colour and style markup take no room.</summary>
    public static int CalculatePrintedWidth(Font font, int fontSize, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return 0;
        }
        float w = 0f;
        foreach (char c in StripSymbols(text))
        {
            w += c >= 0x2E80 ? fontSize : fontSize * 0.5f;
        }
        return Mathf.CeilToInt(w);
    }

    /// <summary>Removes NGUI markup: [rrggbb], [-], [b], [/b], [i], [/i], [u], [/u], [s], [/s], [sub], [/sub], [sup], [/sup], [c], [/c], [url=..], [/url].</summary>
    public static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0)
        {
            return text ?? "";
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            if (text[i] == '[')
            {
                int close = text.IndexOf(']', i + 1);
                if (close > i && IsSymbol(text.Substring(i + 1, close - i - 1)))
                {
                    i = close + 1;
                    continue;
                }
            }
            sb.Append(text[i]);
            i++;
        }
        return sb.ToString();
    }

    private static bool IsSymbol(string s)
    {
        switch (s)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
            case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
                return true;
        }
        if (s.StartsWith("url="))
        {
            return true;
        }
        if (s.Length == 6 || s.Length == 8)
        {
            foreach (char c in s)
            {
                if (!Uri.IsHexDigit(c))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>"rrggbb" of a colour, as NGUI markup uses it.</summary>
    public static string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp(c.r, 0f, 1f) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp(c.g, 0f, 1f) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp(c.b, 0f, 1f) * 255f);
        return r.ToString("x2") + g.ToString("x2") + b.ToString("x2");
    }

    /// <summary>The colour of "rrggbb" (or "rrggbbaa").</summary>
    public static Color ParseColor(string text)
    {
        int Hex(int at) => Convert.ToInt32(text.Substring(at, 2), 16);
        float a = text.Length >= 8 ? Hex(6) / 255f : 1f;
        return new Color(Hex(0) / 255f, Hex(2) / 255f, Hex(4) / 255f, a);
    }
}

/// <summary>A clipping and drawing area holding widgets.</summary>
public class UIPanel : UIRect
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    [SerializeField] private Clipping mClipping = Clipping.None;
    [SerializeField] private Vector2 mClipOffset;
    [SerializeField] private Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] private Rect mClipRegion = new Rect(0f, 0f, 300f, 200f);
    [SerializeField] private int mSortingOrder;

    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp(value, 0f, 1f); }
    public int depth { get => mDepth; set => mDepth = value; }
    public int sortingOrder { get => mSortingOrder; set => mSortingOrder = value; }
    public Clipping clipping { get => mClipping; set => mClipping = value; }
    public Vector2 clipOffset { get => mClipOffset; set => mClipOffset = value; }
    public Vector2 clipSoftness { get => mClipSoftness; set => mClipSoftness = value; }

    /// <summary>x, y: the centre of the clip region; width, height: its size (as NGUI's baseClipRegion x, y, z, w).</summary>
    public Rect baseClipRegion { get => mClipRegion; set => mClipRegion = value; }

    /// <summary>The clip region moved by the clip offset.</summary>
    public Rect finalClipRegion => new Rect(mClipRegion.x + mClipOffset.x, mClipRegion.y + mClipOffset.y, mClipRegion.width, mClipRegion.height);

    public float width => mClipping == Clipping.None ? GUIRootSize().x : mClipRegion.width;
    public float height => mClipping == Clipping.None ? GUIRootSize().y : mClipRegion.height;

    private static Vector2 GUIRootSize()
    {
        UIRoot root = UIRoot.list.Count > 0 ? UIRoot.list[0] : null;
        return root != null ? root.screenSize : new Vector2(Screen.width, Screen.height);
    }

    /// <summary>Sets the clip region: its centre and its size.</summary>
    public void SetRect(float x, float y, float width, float height)
    {
        if (mClipping == Clipping.None)
        {
            mClipping = Clipping.SoftClip;
        }
        mClipRegion = new Rect(x, y, width, height);
    }

    /// <summary>The offset that would bring the area [min, max] (panel space) inside the clip region.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Rect r = finalClipRegion;
        float cx = r.width * 0.5f - mClipSoftness.x, cy = r.height * 0.5f - mClipSoftness.y;
        Vector2 vmin = new Vector2(r.x - cx, r.y - cy), vmax = new Vector2(r.x + cx, r.y + cy);
        return new Vector3(Constrain(min.x, max.x, vmin.x, vmax.x), Constrain(min.y, max.y, vmin.y, vmax.y), 0f);
    }

    private static float Constrain(float min, float max, float vmin, float vmax)
    {
        if (max - min > vmax - vmin)
        {
            // The content is larger than the view: keep the view inside the content.
            if (vmin < min) return min - vmin;
            if (vmax > max) return max - vmax;
            return 0f;
        }
        if (min < vmin) return vmin - min;
        if (max > vmax) return vmax - max;
        return 0f;
    }

    public void Refresh()
    {
    }
}

/// <summary>The root of an NGUI hierarchy: scales the UI to a fixed height.</summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public static readonly List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Constrained;
    public int manualWidth = 960;
    public int manualHeight = 640;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth;
    public bool fitHeight = true;

    /// <summary>The height of the UI in virtual pixels.</summary>
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible)
            {
                return Math.Clamp(Screen.height, minimumHeight, maximumHeight);
            }
            if (fitWidth && !fitHeight)
            {
                return Mathf.RoundToInt(manualWidth * (float)Screen.height / Math.Max(1, Screen.width));
            }
            return manualHeight;
        }
    }

    /// <summary>The size of the screen in virtual pixels.</summary>
    public Vector2 screenSize
    {
        get
        {
            float h = activeHeight;
            return new Vector2(Mathf.Round(h * Screen.width / Math.Max(1, Screen.height)), h);
        }
    }

    public float pixelSizeAdjustment => activeHeight / (float)Math.Max(1, Screen.height);

    private void Awake()
    {
        list.Add(this);
    }

    private void OnDestroy()
    {
        list.Remove(this);
    }
}
