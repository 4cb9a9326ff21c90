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
        public WWW(string url, byte[] postData) { this.url = url; Driver.WebPosts.Add(url + " " + Encoding.UTF8.GetString(postData)); }
        /// <summary>
        /// The headers argument is dropped and only the url and body are recorded, where Unity
        /// would send these headers with the request.
        /// </summary>
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData) { }
        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public string error { get { return "no network: the web request to " + url + " cannot be made here"; } }
        public string text { get { return ""; } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace('+', ' ')); }
    }

    public class WWWForm
    {
        readonly List<string> m_Fields = new List<string>();
        public Hashtable headers { get; } = new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } };
        public void AddField(string fieldName, string value) { m_Fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); } }
    }
}
