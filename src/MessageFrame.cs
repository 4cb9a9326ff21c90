/*
 * Shows the mail box five mails per page, split into a gift tab (system, rank, guild boss and
 * guild monster mail) and a fight tab (all other mail). When the frame is activated it requests
 * mail from the server, hides itself and starts the hourglass through onShaLou. The manager's
 * onRefreshMail callback then reveals the frame and fills the slots; OnLoad subscribes to it and
 * OnDestroy unsubscribes. ShowPage recounts m_MailNum for the current tab on every call, so
 * OnUpdateMailPage has to run after it for the "page / total" tip to be right.
 */
using UnityEngine;

public class MessageFrame : IFrame
{
    public UIEventListener btn_AllRead;
    public UIEventListener btn_close;
    public UISprite sp_Fight;
    public UISprite sp_Gift;

    public UIEventListener btn_Last;
    public UIEventListener btn_Next;
    public UIEventListener btn_Fight;
    public UIEventListener btn_Gift;

    public UIMessageSlot[] ms;
    public UILocalize loc_PageTip;

    int m_curPage = 0;
    bool m_bGift = false;

    /// <summary>
    /// Number of mails in the tab that ShowPage last drew, not in the whole box; the Next button
    /// and the page tip both read it.
    /// </summary>
    int m_MailNum = 0;

    void OnClose()
    {
        CommonUIManager.Instance.HideAll(false);
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            NetLogic.Instance.GetMessage();
            m_curPage = 0;
            gameObject.SetActive(false);

            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }

            MailBoxManager.MyMailBoxManager.NewMail = 0;

            OnUpdateMailPage();
        }
    }

    protected override  void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }

    void OnUpdateMailPage()
    {
        // Total pages is m_MailNum divided by 5, rounded up: 12 mails leave remainder 2, so 12/5+1
        // = 3 pages, while 10 mails give exactly 2. The 1..5 branch gives the same result as the
        // formula. With no mails the tip reads 0 / 0.
        if (m_MailNum != 0)
        {
            int total_page = 0;
            int remainder = m_MailNum % 5;
            if (0 < m_MailNum && m_MailNum <= 5)
            {
                total_page = 1;
            }
            else
            {
                total_page = remainder == 0? m_MailNum / 5 : m_MailNum / 5 + 1;
            }

            loc_PageTip.RepacleText = new string[] { (m_curPage + 1).ToString(),
                total_page.ToString()};
            loc_PageTip.Key = "MailBoxPageTip";
        }
        else
        {
            loc_PageTip.RepacleText = new string[] { 0 +string.Empty,
                0 +string.Empty};
            loc_PageTip.Key = "MailBoxPageTip";
        }
    }

    void onRefreshMail()
    {
        // A refresh that arrives while the frame is inactive changes nothing, so closing
        // mid-request leaves the frame hidden.
        if (bActive)
        {
            gameObject.SetActive(true);

            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(false);
            }
            ShowPage(m_curPage,m_bGift);

            OnUpdateMailPage();
        }
    }
    void OnDestroy()
    {
        MailBoxManager.MyMailBoxManager.onRefreshMail -= onRefreshMail;
    }

    public override void OnLoad()
    {
        base.OnLoad();

        btn_close.onClick += (go) =>
        {
            OnClose();
        };
        btn_AllRead.onClick += (go) =>
        {
            MailBoxManager.MyMailBoxManager.DeleteAllFightMail();
            
            // This handler only resets the page index and does not call ShowPage, so the slots are
            // redrawn only when onRefreshMail next fires.
            m_curPage = 0;
        };
        MailBoxManager.MyMailBoxManager.onRefreshMail += onRefreshMail;

        btn_Last.onClick += (go) =>
        {
            if (m_curPage > 0)
            {
                m_curPage--;
                ShowPage(m_curPage, m_bGift);
                OnUpdateMailPage();
            }
        };

        btn_Next.onClick += (go) =>
        {
            // The page advances only while mails remain beyond it: on page index 1 with 12 mails,
            // 1*5+5 = 10 < 12, so page index 2 shows mails 10 and 11. The page is redrawn even
            // when it does not advance.
            if (m_curPage * 5 + 5 < m_MailNum)
            {
                m_curPage++;
                
            }
            ShowPage(m_curPage, m_bGift);
            OnUpdateMailPage();
        };

        btn_Fight.onClick += (go) =>
        {
            // Switching tabs always returns to the first page, and the All Read button is visible
            // only on the fight tab.
            btn_AllRead.gameObject.SetActive(true);
            m_curPage = 0;
            ShowPage(m_curPage, false);
            OnUpdateMailPage();
        };

        btn_Gift.onClick += (go) =>
        {
            btn_AllRead.gameObject.SetActive(false);
            m_curPage = 0;
            ShowPage(m_curPage, true);
            OnUpdateMailPage();
        };
    }

    /// <summary>
    /// Walks the whole mail list, counting only mails of the chosen tab in i. Those whose tab index
    /// lies in page*5 .. page*5+4 go into the slots in order, and the remaining slots are set to
    /// null. This fills up to five slots, so ms needs at least five entries.
    /// </summary>
    void ShowPage(int page,bool bGift)
    {
        m_bGift = bGift;
        
        if (bGift == true)
        {
            sp_Gift.enabled = true;
            sp_Fight.enabled = false;    
        }
        else
        {
            sp_Gift.enabled = false;
            sp_Fight.enabled = true;   
        }

        int i = 0;
        int j = 0;
        m_MailNum = 0;
        foreach (SingleMail m in MailBoxManager.MyMailBoxManager.m_MailList)
        {
            if (bGift == true)
            {

                if (m.type==MailType.Mail_System
                    || m.type == MailType.Mail_rank 
                    ||m.type == MailType.Mail_guildboss 
                    ||m.type==MailType.MESSAGE_TYPE_GUILD_MONSTER)
                {
                    if (i >= page * 5 && i <= page * 5 + 4)
                    {
                        ms[j].Mail = m;
                        j++;                        
                    }
                    i++;
                    m_MailNum++;
                }
            }
            else
            {
                if (!(m.type == MailType.Mail_System
                    || m.type == MailType.Mail_rank
                    || m.type == MailType.Mail_guildboss
                    || m.type == MailType.MESSAGE_TYPE_GUILD_MONSTER))
                {
                    if (i >= page * 5 && i <= page * 5 + 4)
                    {
                        ms[j].Mail = m;
                        j++;
                    }
                    i++;
                    m_MailNum++;
                }
                else
                {
                    continue;
                }
            }
        }
        for (; j < ms.Length; j++)
        {
            ms[j].Mail = null;
        }
    }
}
