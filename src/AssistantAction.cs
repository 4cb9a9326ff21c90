/*
 * One task of the daily assistant: its name key, the count done today against the count asked, the
 * activity points it gives, whether it is done, whether the list shows it, and the screen its Go
 * button opens. AssistantManager builds one per AssistantConfig row and fills the counts from the
 * server.
 */
public class AssistantAction
{
    /// <summary>
    /// AssistActionType value of the task, the AssistantConfig id.
    /// </summary>
    public int m_nType;
    public string m_Name;
    public int m_nCurrentTime;
    public int m_nMaxTime = 1;
    public int m_nActivePoint;
    public bool m_bStatus;
    public bool show = true;
    public AssistUIType m_UIType = AssistUIType.AssistUI_None;
}
