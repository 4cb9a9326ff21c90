/*
 * Fixed values shared by the screens: the sender name of the system's lines in the chat.
 */
public static class GlobalValue
{
    /// <summary>Sender name of system lines ("#2&lt;1, &gt;" + this + "#" + text).</summary>
    public static string _SystemPrompt_ObjName = "System";
}
