// Stand-in for the Unity engine (not Unity's code): WWW and WWWForm. This machine's game
// reaches no web server: every request ends at once with an error.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }
        public WWW(string url, WWWForm form) { this.url = url; }
        public WWW(string url, byte[] postData) { this.url = url; Driver.WebPosts.Add(url + " " + Encoding.UTF8.GetString(postData)); }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData) { }
        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return "no network: the web request to " + url + " cannot be made here"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Texture2D texture { get { return new Texture2D(1, 1); } }
        public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace('+', ' ')); }
    }

    public class WWWForm
    {
        readonly List<string> m_Fields = new List<string>();
        public Hashtable headers { get; } = new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } };
        public void AddField(string fieldName, string value) { m_Fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents)); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { AddBinaryData(fieldName, contents); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); } }
    }
}
