/*
 * Holds the hero's mail box: the mails the server listed (m_MailList, with their ids in
 * m_mailIdList) and the count of new mails that the main screen's badge shows. The reply handlers
 * in NetLogic.Main.cs fill the lists and queue Mail_Refresh, which raises onRefreshMail; a new-mail
 * notice from the server sets NewMail.
 */
using System.Collections.Generic;

public class MailBoxManager
{
    public delegate void voidDelegate();

    private static MailBoxManager mInstance;

    public static MailBoxManager MyMailBoxManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MailBoxManager();
            }
            return mInstance;
        }
    }

    public MailBoxManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    /// <summary>Raised when the mail list changed (a reply to a mail request).</summary>
    public voidDelegate onRefreshMail;

    public List<SingleMail> m_MailList = new List<SingleMail>();
    public List<int> m_mailIdList = new List<int>();

    /// <summary>Mails arrived since the mail box was last opened.</summary>
    public int NewMail;

    /// <summary>Whether a mail belongs to the mail box's fight tab (any kind but the gift kinds).</summary>
    public static bool IsFightMail(SingleMail mail)
    {
        return !(mail.type == MailType.Mail_System
            || mail.type == MailType.Mail_rank
            || mail.type == MailType.Mail_guildboss
            || mail.type == MailType.MESSAGE_TYPE_GUILD_MONSTER);
    }

    /// <summary>Replaces the lists with the mails of a GetMessage reply.</summary>
    public void SetMails(List<SingleMail> mails)
    {
        m_MailList.Clear();
        m_mailIdList.Clear();
        foreach (SingleMail mail in mails)
        {
            m_MailList.Add(mail);
            m_mailIdList.Add(mail.mailID);
        }
    }

    /// <summary>
    /// "All read" of the fight tab: the server deletes the fight mails, and they leave the lists
    /// at once; the reply redraws the mail box.
    /// </summary>
    public void DeleteAllFightMail()
    {
        m_MailList.RemoveAll(IsFightMail);
        m_mailIdList.Clear();
        foreach (SingleMail mail in m_MailList)
        {
            m_mailIdList.Add(mail.mailID);
        }
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.DeleteAllFightMail();
        }
    }

    void OnGameEventHandler(GameEventArgs args)
    {
        if (args.Type == GameETypes.Mail_Refresh)
        {
            if (onRefreshMail != null)
            {
                onRefreshMail();
            }
        }
    }
}
