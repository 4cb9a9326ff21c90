// Small working replacement of the NGUI widget kit, written from the callers in src/: the
// widgets (UIWidget, UISprite, UILabel), the atlas and font assets they use, and UICursor.
// A widget's size follows the kit's convention: relativeSize (1 x 1 for a sprite, the printed
// size for a label) times the transform's localScale.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [NonSerialized] internal Color? mUngrayed;

    public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; MarkAsChanged(); } } }
    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
    public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; MarkAsChanged(); } } }

    /// <summary>The size before the transform's scale: 1 x 1 unless the widget measures itself.</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    public virtual void MarkAsChanged() { }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }

    /// <summary>The widget's rectangle in its own space, placed around the pivot.</summary>
    internal void GetCorners(out Vector3 min, out Vector3 max)
    {
        Vector2 size = relativeSize;
        int p = (int)mPivot;
        float fx = (p % 3) * 0.5f, fy = (p / 3) * 0.5f;
        min = new Vector3(-fx * size.x, fy * size.y - size.y, 0f);
        max = new Vector3(min.x + size.x, fy * size.y, 0f);
    }
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled }

    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";
    [SerializeField] Type mType = Type.Simple;

    public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } } }
    public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value ?? ""; MarkAsChanged(); } } }
    public virtual Type type { get { return mType; } set { mType = value; MarkAsChanged(); } }

    /// <summary>Scales the sprite to its pixel size in the atlas, when the atlas knows it.</summary>
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
        if (sp != null && type == Type.Simple && sp.outer.width > 0f && sp.outer.height > 0f)
            transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
        base.MakePixelPerfect();
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Outline }

    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    [SerializeField] int mLineWidth;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Vector2 mEffectDistance = Vector2.one;

    public string text { get { return mText; } set { value = value ?? ""; if (mText != value) { mText = value; MarkAsChanged(); } } }
    /// <summary>The label's font. The fonts are art the project does not hold: a label that was
    /// given none draws with the kit's blank default font.</summary>
    public UIFont font { get { if (mFont == null) mFont = Resources.Load<UIFont>("Fonts/Default"); return mFont; } set { mFont = value; MarkAsChanged(); } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; MarkAsChanged(); } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; MarkAsChanged(); } }
    public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; MarkAsChanged(); } }

    /// <summary>The text as printed: wrapped at lineWidth, so added line breaks count.</summary>
    public string processedText
    {
        get
        {
            float scale = transform.localScale.x;
            return mLineWidth > 0 && scale > 0f ? UIFont.Wrap(mText, mLineWidth / scale) : mText;
        }
    }

    public override Vector2 relativeSize { get { return UIFont.Measure(processedText, true); } }
}

/// <summary>A sprite atlas: the list of named sprites with their pixel rectangles.</summary>
public class UIAtlas : MonoBehaviour
{
    [Serializable]
    public class Sprite
    {
        public string name = "";
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
    }

    [SerializeField] List<Sprite> sprites = new List<Sprite>();

    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in sprites) if (s != null && s.name == name) return s;
        return null;
    }
}

/// <summary>A symbol of a font: a character sequence drawn as a sprite (emoticons).</summary>
[Serializable]
public class BMSymbol
{
    public string sequence = "";
}

/// <summary>A bitmap font. Sizes are in units of the font's size: a narrow character is half a
/// unit wide, a wide (CJK) character one unit, and each line one unit high.</summary>
public class UIFont : MonoBehaviour
{
    public enum SymbolStyle { Uncolored }

    [SerializeField] List<BMSymbol> mSymbols = new List<BMSymbol>();

    public List<BMSymbol> symbols { get { return mSymbols; } }

    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle) { return Measure(text, encoding); }

    static float Advance(char c) { return c >= 0x2E80 ? 1f : 0.5f; }

    /// <summary>The text without [rrggbb] and [-] colour codes.</summary>
    internal static string StripCodes(string text)
    {
        var sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '[')
            {
                if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
                if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
            }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }

    static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; i++) if (!Uri.IsHexDigit(s[i])) return false;
        return true;
    }

    internal static Vector2 Measure(string text, bool encoding)
    {
        if (string.IsNullOrEmpty(text)) return new Vector2(0f, 1f);
        if (encoding) text = StripCodes(text);
        string[] lines = text.Split('\n');
        float width = 0f;
        foreach (string line in lines)
        {
            float w = 0f;
            foreach (char c in line) w += Advance(c);
            width = Mathf.Max(width, w);
        }
        return new Vector2(width, lines.Length);
    }

    /// <summary>Breaks lines so that none is wider than maxWidth units, at spaces when it can.</summary>
    internal static string Wrap(string text, float maxWidth)
    {
        if (string.IsNullOrEmpty(text)) return text;
        var sb = new StringBuilder();
        string[] lines = text.Split('\n');
        for (int l = 0; l < lines.Length; l++)
        {
            if (l > 0) sb.Append('\n');
            string line = lines[l];
            int start = sb.Length, lastSpace = -1;
            float w = 0f;
            foreach (char c in line)
            {
                float a = Advance(c);
                if (w + a > maxWidth && sb.Length > start)
                {
                    if (c == ' ') { sb.Append('\n'); start = sb.Length; w = 0f; lastSpace = -1; continue; }
                    if (lastSpace >= 0)
                    {
                        sb[lastSpace] = '\n';
                        start = lastSpace + 1;
                        w = 0f;
                        for (int i = start; i < sb.Length; i++) w += Advance(sb[i]);
                        lastSpace = -1;
                    }
                    else { sb.Append('\n'); start = sb.Length; w = 0f; }
                }
                if (c == ' ') lastSpace = sb.Length;
                sb.Append(c);
                w += a;
            }
        }
        return sb.ToString();
    }
}

/// <summary>The sprite that follows the pointer while an item is dragged.</summary>
public class UICursor : MonoBehaviour
{
    static UICursor mInstance;
    UISprite mSprite;
    UIAtlas mAtlas;
    string mSpriteName;

    void Awake() { mInstance = this; }
    void OnDestroy() { if (mInstance == this) mInstance = null; }

    void Start()
    {
        mSprite = GetComponentInChildren<UISprite>();
        if (mSprite != null) { mAtlas = mSprite.atlas; mSpriteName = mSprite.spriteName; }
    }

    /// <summary>Shows the given sprite as the cursor.</summary>
    public static void Set(UIAtlas atlas, string sprite)
    {
        if (mInstance == null || mInstance.mSprite == null) return;
        mInstance.mSprite.atlas = atlas;
        mInstance.mSprite.spriteName = sprite;
    }

    /// <summary>Restores the cursor's own sprite.</summary>
    public static void Clear()
    {
        if (mInstance != null) Set(mInstance.mAtlas, mInstance.mSpriteName);
    }
}
