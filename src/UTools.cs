/*
 * The game's log helpers.
 */
using UnityEngine;

/// <summary>
/// Thin wrappers that pass a message unchanged to Unity's Debug log at info, warning or error
/// level.
/// </summary>
public static class UTools
{
    public static void __LogInfo(string message)
    {
        Debug.Log(message);
    }

    public static void __LogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void __LogError(string message)
    {
        Debug.LogError(message);
    }
}
