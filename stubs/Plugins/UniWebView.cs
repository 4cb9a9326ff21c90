// Stand-in for the UniWebView web view plug-in (the UniWebView component and its demo class
// UniWebDemo; the plug-in's UniWebViewEdgeInsets, Helper, Message and Cube are in src/): a plain
// stand-in written from the callers in src/. No page is shown and no network is reached.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public string url;

    /// <summary>True after Load until Stop; the load never finishes.</summary>
    public bool IsLoading { get; private set; }
    /// <summary>True after Hide.</summary>
    public bool IsHidden { get; private set; }

    public void Load() { IsLoading = true; }
    public void Stop() { IsLoading = false; }
    public void Hide() { IsHidden = true; }
    public void CleanCache() { }
}

/// <summary>The plug-in's demo scene script; no alert is shown here.</summary>
public class UniWebDemo : MonoBehaviour
{
    public void ShowAlertInWebview(float time, bool first)
    {
    }
}
