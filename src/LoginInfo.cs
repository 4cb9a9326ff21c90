/*
 * The client's settings (server addresses, language, achievement ids), read from the LoginInfo
 * file in Resources: one "key = value" a line.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoginInfo
{
    private static LoginInfo instance;
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public static LoginInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LoginInfo();
            }
            return instance;
        }
    }

    private LoginInfo()
    {
        TextAsset asset = Resources.Load<TextAsset>("LoginInfo");
        if (asset == null)
        {
            return;
        }
        foreach (string line in asset.text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (eq > 0 && !line.TrimStart().StartsWith("//"))
            {
                values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }
    }

    /// <summary>The setting's value, or null when the file does not name it.</summary>
    public string Get(string key)
    {
        string value;
        return values.TryGetValue(key, out value) ? value : null;
    }
}
