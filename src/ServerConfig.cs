/*
 * Loads the ServerConfig table (the game servers the player can choose) into dic keyed by the
 * server's name, each with its address, port, whether the address is a host name to resolve
 * (m_IsDns, 0 = a plain IP) and the server id. SKBonjour.ApplyLogin reads the chosen server's row.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class ServerConfig
{
	public string Name;
	public string IP;
	public int port;
	public int m_IsDns;
	public int m_serverid;
	public ServerConfig()
	{
	}

	public static Dictionary<string, ServerConfig> dic = new Dictionary<string, ServerConfig>();
	public static void load()
	{
		CsvHelper.ParseCSV("ServerConfig", OnLoaded, true);
	}

	public static void OnLoaded(List<CsvRow> rows)
	{
		dic.Clear();
		for (int i = 3; i < rows.Count; i++)
		{
			string[] strs = rows[i].ToArray();
			if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
				continue;
			ServerConfig elem = new ServerConfig();
			elem.Name = strs[0];
			if (strs.Length > 1) elem.IP = strs[1];
			if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.port);
			if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) int.TryParse(strs[3], out elem.m_IsDns);
			if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.m_serverid);
			dic[elem.Name] = elem;
		}
	}
}
