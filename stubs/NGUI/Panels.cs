// Small working replacement of the NGUI widget kit, written from the callers in src/: panels
// with their clipping window, the draggable (scrolling) panel, scroll bars, the spring that moves
// a panel, and the UI camera. A panel's clipRange is (centre x, centre y, width, height) in the
// panel's own space; moving the panel by d moves its clip centre by -d, so the window stays put
// while the content scrolls.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public bool widgetsAreStatic;
    [SerializeField] Vector4 mClipRange;

    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

    /// <summary>The object's panel, added when missing (as the kit's required component).</summary>
    internal static UIPanel Of(GameObject go)
    {
        UIPanel p = go.GetComponent<UIPanel>();
        return p != null ? p : go.AddComponent<UIPanel>();
    }

    internal bool clips { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

    /// <summary>Marks the panel's widgets for a redraw (called by the engine and by callers).</summary>
    public void OnEnable()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.MarkAsChanged();
    }

    /// <summary>The offset that brings the bounds (in panel space) within the clip window: content
    /// larger than the window is kept covering it, smaller content is kept inside it.</summary>
    internal Vector3 ConstrainOffset(Bounds b)
    {
        if (!clips) return Vector3.zero;
        float hw = mClipRange.z * 0.5f, hh = mClipRange.w * 0.5f;
        return new Vector3(Fit(b.min.x, b.max.x, mClipRange.x - hw, mClipRange.x + hw),
            Fit(b.min.y, b.max.y, mClipRange.y - hh, mClipRange.y + hh), 0f);
    }

    static float Fit(float lo, float hi, float min, float max)
    {
        bool larger = hi - lo > max - min;
        if (larger ? lo > min : lo < min) return min - lo;
        if (larger ? hi < max : hi > max) return max - hi;
        return 0f;
    }

    /// <summary>Moves the target so that its widgets lie within the clip window.</summary>
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Vector3 offset = ConstrainOffset(NGUIMath.CalculateRelativeWidgetBounds(transform, target));
        if (offset.sqrMagnitude < 1e-6f) return false;
        target.position += transform.TransformPoint(offset) - transform.TransformPoint(Vector3.zero);
        return true;
    }
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();

    /// <summary>How much a drag moves the content on each axis (0 locks the axis).</summary>
    public Vector3 scale = new Vector3(1f, 1f, 0f);
    public UIScrollBar horizontalScrollBar;
    public UIScrollBar verticalScrollBar;
    public OnDragFinished onDragFinished;
    /// <summary>The offset applied when the last drag ended to bring the content back within the
    /// clip window: negative y means it had been dragged past its bottom end.</summary>
    public Vector3 constraintDirection;
    /// <summary>The index of the grid cell at the window's start, moved by SpringTo.</summary>
    public int curGridIndex;

    bool mIgnoreScrollBars;
    Vector3 mPressPosition;

    UIPanel panel { get { return UIPanel.Of(gameObject); } }

    /// <summary>The bounds of the content's widgets in the panel's space.</summary>
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    void Start()
    {
        if (horizontalScrollBar != null) horizontalScrollBar.onChange += OnScrollBar;
        if (verticalScrollBar != null) verticalScrollBar.onChange += OnScrollBar;
        UpdateScrollbars(true);
    }

    void OnScrollBar(UIScrollBar sb)
    {
        if (mIgnoreScrollBars) return;
        SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.scrollValue : 0f,
            verticalScrollBar != null ? verticalScrollBar.scrollValue : 0f, false);
    }

    /// <summary>Moves the content by the given amount, keeping the clip window where it is.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        Vector4 cr = p.clipRange;
        cr.x -= relative.x;
        cr.y -= relative.y;
        p.clipRange = cr;
        UpdateScrollbars(false);
    }

    /// <summary>Scrolls to a fraction of the content: 0,0 shows its top left, 1,1 its bottom right.</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        Bounds b = bounds;
        Vector4 cr = p.clipRange;
        if (!p.clips || b.size.x == 0f && b.size.y == 0f) return;
        float hw = cr.z * 0.5f, hh = cr.w * 0.5f;
        float cx = b.size.x > cr.z ? b.min.x + hw + x * (b.size.x - cr.z) : b.min.x + hw;
        float cy = b.size.y > cr.w ? b.max.y - hh - y * (b.size.y - cr.w) : b.max.y - hh;
        Vector3 move = new Vector3(scale.x != 0f ? cr.x - cx : 0f, scale.y != 0f ? cr.y - cy : 0f, 0f);
        mIgnoreScrollBars = !updateScrollbars;
        MoveRelative(move);
        mIgnoreScrollBars = false;
    }

    /// <summary>Scrolls back to the start of the content.</summary>
    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
        UpdateScrollbars(true);
    }

    /// <summary>Sets the scroll bars from the content's bounds and the clip window.</summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
        if (horizontalScrollBar == null && verticalScrollBar == null) return;
        UIPanel p = panel;
        if (!p.clips) return;
        Bounds b = bounds;
        Vector4 cr = p.clipRange;
        mIgnoreScrollBars = true;
        if (horizontalScrollBar != null)
            Apply(horizontalScrollBar, b.size.x, cr.z, cr.x - cr.z * 0.5f - b.min.x);
        if (verticalScrollBar != null)
            Apply(verticalScrollBar, b.size.y, cr.w, b.max.y - (cr.y + cr.w * 0.5f));
        mIgnoreScrollBars = false;
    }

    static void Apply(UIScrollBar sb, float content, float view, float scrolled)
    {
        if (content <= view || content <= 0f) { sb.scrollValue = 0f; return; }
        sb.scrollValue = scrolled / (content - view);
    }

    /// <summary>Springs the content by step cells of the first grid below the panel.</summary>
    public void SpringTo(int step)
    {
        curGridIndex += step;
        UIGrid grid = GetComponentInChildren<UIGrid>();
        if (grid == null) return;
        Vector3 delta = new Vector3(-step * grid.cellWidth, 0f, 0f);
        SpringPanel sp = GetComponent<SpringPanel>();
        Vector3 from = sp != null && sp.enabled ? sp.target : transform.localPosition;
        SpringPanel.Begin(gameObject, from + delta, 13f);
    }

    /// <summary>A drag over the content (sent by the input, or by a test) scrolls it.</summary>
    void OnDrag(Vector2 delta)
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        MoveRelative(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
    }

    /// <summary>Releasing the press springs the content back within the window and reports it. A
    /// panel that does not clip (a blank placeholder's) takes where the press found the content as its window.</summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            mPressPosition = transform.localPosition;
            return;
        }
        UIPanel p = panel;
        constraintDirection = p.clips ? p.ConstrainOffset(bounds) : mPressPosition - transform.localPosition;
        constraintDirection.x *= scale.x != 0f ? 1f : 0f;
        constraintDirection.y *= scale.y != 0f ? 1f : 0f;
        if (constraintDirection.sqrMagnitude > 1e-6f)
            SpringPanel.Begin(gameObject, transform.localPosition + constraintDirection, 13f);
        if (onDragFinished != null) onDragFinished();
    }
}

public class UIScrollBar : MonoBehaviour
{
    public delegate void OnScrollBarChange(UIScrollBar sb);

    [SerializeField] float mScroll;
    public OnScrollBarChange onChange;

    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mScroll) return;
            mScroll = v;
            if (onChange != null) onChange(this);
        }
    }
}

/// <summary>Moves a panel's content to a target position with a spring, keeping its clip window.</summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
        bool done = (after - target).magnitude < 0.01f;
        if (done) after = target;
        Vector3 move = after - before;
        transform.localPosition = after;
        UIPanel p = UIPanel.Of(gameObject);
        Vector4 cr = p.clipRange;
        cr.x -= move.x;
        cr.y -= move.y;
        p.clipRange = cr;
        UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
        if (drag != null) drag.UpdateScrollbars(false);
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>The camera that draws and feeds input to the UI of its culling layers.</summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    /// <summary>The touch being handled; its position is that of the last pointer event.</summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    /// <summary>The UI camera that draws the layer. The scenes are not part of the project, so
    /// when none exists an orthographic one for that layer is made ("UI Camera &lt;layer&gt;").</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera uc in Object.FindObjectsOfType<UICamera>())
        {
            Camera cam = uc.GetComponent<Camera>();
            if (cam != null && (cam.cullingMask & mask) != 0) return uc;
        }
        var go = new GameObject("UI Camera " + layer);
        go.layer = layer;
        Camera c = go.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 1f;
        c.cullingMask = mask;
        c.clearFlags = CameraClearFlags.Depth;
        return go.AddComponent<UICamera>();
    }
}
