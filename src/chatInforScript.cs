/*
 * The main screen's chat preview: it shows the latest chat line that GlobalTools reports
 * (OnChat). MainFrame hides it while its menu is open.
 */
using UnityEngine;

public class chatInforScript : MonoBehaviour
{
    public UILabel lb_Chat;

    void Start()
    {
        GlobalTools.Instance.OnChat += OnChat;
        int count = GlobalTools.Instance.chatRecordList.Count;
        if (count > 0)
        {
            OnChat(GlobalTools.Instance.chatRecordList[count - 1]);
        }
    }

    void OnDestroy()
    {
        GlobalTools.Instance.OnChat -= OnChat;
    }

    private void OnChat(GlobalTools.chatInfor info)
    {
        lb_Chat.text = info.content;
    }
}
