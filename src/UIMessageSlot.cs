/*
 * Shows one mail entry and its detail view. Assigning Mail fills the row with text, a formatted
 * time and an icon, and shows the open button only for mails with a system gift. Opening swaps the
 * list for the single-message view and fills its title and body. The obtain button asks the server
 * for the mail's reward, removes the mail from both of the mail box manager's lists, saves the
 * game and returns to the list. Back returns to the list without changing anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMessageSlot : MonoBehaviour
{
    //当前slot信息
    public UISprite icon;
    public UILabel lb_Des;
    public UILocalize loc_time;
    public UIEventListener btn;
    public UILocalize loc_btn_text;

    public UIEventListener obtain_btn;
    public UILocalize loc_obtain_btn_text;
    public UILabel content_text;
    public UILocalize content_tit_text;
    public UIEventListener btn_back;
    public GameObject single_message;
    public GameObject message_list;

    SingleMail m_mail;
    // Use this for initialization
    void Start()
    {
        btn.onClick += (go) =>
        {
            message_list.SetActive(false);
            single_message.SetActive(true);
            // Rank, guild boss and guild monster mails get a fixed title key and show value as the
            // body; other mails use value as the title key and mailContent as the body.
            if(m_mail.type == MailType.Mail_rank ||
               m_mail.type == MailType.Mail_guildboss ||
                m_mail.type == MailType.MESSAGE_TYPE_GUILD_MONSTER)
            {
                content_tit_text.Key = "SystemMail";
                content_text.text = m_mail.value;
            }
            else 
            {
                content_tit_text.Key = m_mail.value;
                content_text.text = m_mail.mailContent;
            }

            // Only the label changes for wardType 5; the click still sends the same reward request
            // below.
            if (m_mail.wardType == 5)
            {
                loc_obtain_btn_text.Key = "Delete";
            }
            else
            { 
                loc_obtain_btn_text.Key = "Obtain";
            }
           
        };

        obtain_btn.onClick += (go) =>
        {
            message_list.SetActive(true);
            single_message.SetActive(false);
            NetLogic.Instance.GetMessageWard(m_mail.mailID);
            // Both the mail list and the id list are updated so they stay in step before the save.
            MailBoxManager.MyMailBoxManager.m_MailList.Remove(m_mail);
            MailBoxManager.MyMailBoxManager.m_mailIdList.Remove(m_mail.mailID);
            Game.Instance.Save();
        };

        btn_back.onClick += (go) =>
        {
            message_list.SetActive(true);
            single_message.SetActive(false);
        };
    }

  
    void Awake()
    {
        // Clearing the name makes the first Mail assignment always load its icon, because the
        // comparison in the setter then differs.
        icon.spriteName = string.Empty;
    }

    public SingleMail Mail
    {
        set
        {
            m_mail = value;

            if (m_mail != null)
            {
                lb_Des.text = value.value;
                // Only the minute is zero-padded, so 9:05 becomes "9" and "05"; the values fill
                // the MailTime template, which is applied when Key is set.
                loc_time.RepacleText = new string[] { value.time.Year.ToString(), value.time.Month.ToString(), value.time.Day.ToString(), value.time.Hour.ToString(), string.Format("{0:D2}", value.time.Minute) };
                loc_time.Key = "MailTime";
                if (value.SystemGift > 0)
                {
                    btn.gameObject.SetActive(true);
                    loc_btn_text.Key = "Open";
                }
                else
                {
                    btn.gameObject.SetActive(false);
                }
                    // The atlas lookup is skipped when the sprite is already shown; OnIconLoaded
                    // applies the result.
                    if (icon.spriteName != value.Icon)
                        GameConfig.Instance.IconSet.FindAtlasBySpriteName(value.Icon, OnIconLoaded);
            }
            else
            {
                // A null mail clears the row and hides the open button.
                lb_Des.text = string.Empty;
                loc_time.Key = string.Empty;
                btn.gameObject.SetActive(false);
                icon.atlas = null;
                icon.spriteName = string.Empty;
            }
        }
    }

    void OnIconLoaded(UIAtlas atlas, string szName)
    {
        icon.atlas = atlas;
        icon.spriteName = szName;
    }
}
