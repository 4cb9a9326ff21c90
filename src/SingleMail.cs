/*
 * One mail of the mail box, as the server lists it (NetLogic.GetMessage).
 */
using System;

public class SingleMail
{
    public int mailID;
    public MailType type;
    /// <summary>The row text; the title key of a system mail, the body of a rank or guild mail.</summary>
    public string value = string.Empty;
    public string mailContent = string.Empty;
    /// <summary>Kind of reward; 5 is a mail whose claim only deletes it.</summary>
    public int wardType;
    /// <summary>Above 0 when the mail carries a gift to claim (Open button shown).</summary>
    public int SystemGift;
    public string Icon = string.Empty;
    public DateTime time;
}
