// Small working replacement of the NGUI widget kit, written from the callers in src/: the
// helper functions (NGUITools, NGUIMath, including the game's own additions such as
// GrayGameObject and the particle helpers) and BetterList.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

    /// <summary>The first component of the type on the object or one of its parents.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (!go) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>A new empty child at the parent's origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        Attach(go, parent);
        return go;
    }

    /// <summary>A copy of the prefab as a child at the parent's origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        Attach(go, parent);
        return go;
    }

    static void Attach(GameObject go, GameObject parent)
    {
        if (parent == null) return;
        go.layer = parent.layer;
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>A copy of the prefab under the parent, keeping the prefab's local placement.</summary>
    public static GameObject CreateGameObject(GameObject prefab, Transform parent)
    {
        if (prefab == null) return null;
        var go = (GameObject)Object.Instantiate(prefab);
        go.transform.SetParent(parent, false);
        if (parent != null) go.layer = parent.gameObject.layer;
        return go;
    }

    /// <summary>Turns the object off and on again, which restarts its effects.</summary>
    public static void ResetGameObject(GameObject go)
    {
        if (!go) return;
        go.SetActive(false);
        go.SetActive(true);
    }

    public static void ReSetGo(GameObject go) { ResetGameObject(go); }

    public static void PlayParticleSystem(GameObject go)
    {
        if (!go) return;
        foreach (ParticleSystem ps in go.GetComponentsInChildren<ParticleSystem>(true)) ps.Play(false);
    }

    public static void StopParticleSystem(GameObject go)
    {
        if (!go) return;
        foreach (ParticleSystem ps in go.GetComponentsInChildren<ParticleSystem>(true)) ps.Stop(false);
    }

    /// <summary>Greys (true) or restores (false) every widget under the object. Looks only:
    /// listeners and colliders stay as they are.</summary>
    public static void GrayGameObject(GameObject go, bool gray)
    {
        if (!go) return;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
        {
            if (gray)
            {
                if (w.mUngrayed != null) continue;
                Color c = w.color;
                w.mUngrayed = c;
                float l = c.r * 0.299f + c.g * 0.587f + c.b * 0.114f;
                w.color = new Color(l * 0.6f, l * 0.6f, l * 0.6f, c.a);
            }
            else if (w.mUngrayed != null)
            {
                Color c = w.mUngrayed.Value;
                w.mUngrayed = null;
                w.color = new Color(c.r, c.g, c.b, w.color.a);
            }
        }
    }
}

public static class NGUIMath
{
    /// <summary>A colour from 0xRRGGBBAA.</summary>
    public static Color HexToColor(uint val)
    {
        return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
    }

    /// <summary>The bounds of the active widgets of the object and its children, in its own space
    /// (before its own scale).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

    /// <summary>The bounds of the active widgets of child and its children, in root's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            Vector3 a, b;
            w.GetCorners(out a, out b);
            foreach (Vector3 corner in new[] { a, b, new Vector3(a.x, b.y, 0f), new Vector3(b.x, a.y, 0f) })
            {
                Vector3 p = root.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!any) { min = max = p; any = true; }
                else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            }
        }
        var bounds = new Bounds(Vector3.zero, Vector3.zero);
        if (any) bounds.SetMinMax(min, max);
        return bounds;
    }
}

/// <summary>A list that exposes its buffer and size; iterating it while it changes is allowed.</summary>
public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer = new T[0];
    public int size;

    public void Add(T item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
        buffer[size++] = item;
    }

    public bool Contains(T item) { return IndexOf(item) >= 0; }

    public int IndexOf(T item)
    {
        EqualityComparer<T> eq = EqualityComparer<T>.Default;
        for (int i = 0; i < size; i++) if (eq.Equals(buffer[i], item)) return i;
        return -1;
    }

    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }

    public void RemoveAt(int index)
    {
        size--;
        System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
