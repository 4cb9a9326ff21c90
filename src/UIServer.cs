/*
 * The server choice of the login screen. ChooseServer is
 * the name of a ServerConfig row; until one is chosen it is the most recent server saved in
 * PlayerPrefs ("RecentSever", written by SKBonjour.Save) when the table has it, else the table's
 * first server, else empty.
 */
using UnityEngine;

public class UIServer
{
    private static string s_ChooseServer;

    public static string ChooseServer
    {
        get
        {
            if (string.IsNullOrEmpty(s_ChooseServer))
            {
                s_ChooseServer = DefaultServer();
            }
            return s_ChooseServer;
        }
        set
        {
            s_ChooseServer = value;
        }
    }

    private static string DefaultServer()
    {
        string recent = PlayerPrefs.GetString("RecentSever");
        if (!string.IsNullOrEmpty(recent) && ServerConfig.dic.ContainsKey(recent))
        {
            return recent;
        }
        foreach (string name in ServerConfig.dic.Keys)
        {
            return name;
        }
        return string.Empty;
    }
}
