/*
 * The Go button of a daily-assistant task row: a click opens the screen of the task's UI type
 * through AssistantManager.AssistGoTo, coming back to the assistant screen.
 */
using UnityEngine;

public class UIActionTypeOpenFrame : MonoBehaviour
{
    public AssistUIType m_type = AssistUIType.AssistUI_None;

    void OnClick()
    {
        AssistantManager.MyAssistantManager.AssistGoTo(m_type, ID_FRAME.ID_HELP_FRAME);
    }
}
