using UnityEngine;
using System.Collections.Generic;


public struct UniWebViewMessage
{
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		string[] strTokens = rawMessage.Split(new string[] {"://"}, System.StringSplitOptions.None);
		if (strTokens.Length >= 2) {
			scheme = strTokens[0];
			string temp = string.Empty;
			for (int i = 1; i < strTokens.Length; ++i) {
				temp += (i > 1 ? "://" : string.Empty) + strTokens[i];
			}
			var argTokens = temp.Split(new char[] {'?'});
	
			path = argTokens[0].TrimEnd(new char[] {'/'});
			args = new Dictionary<string, string>();
			if (argTokens.Length > 1) {
				foreach (var arg in argTokens[1].Split(new char[] {'&'})) {
					var kvs = arg.Split(new char[] {'='});
					// Pairs without '=' are skipped, and a repeated key keeps its last value.
					if (kvs.Length > 1) {
						args[kvs[0]] = WWW.UnEscapeURL(kvs[1]);
					}
				}
			}
		} else {
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
	
	public string rawMessage { get; private set; }
	
	public string scheme { get; private set; }
	
	public string path { get; private set; }
	
	public Dictionary<string, string> args { get; private set; }
}
