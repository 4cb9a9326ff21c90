/*
 * Mail kinds. The mail box screen shows system, rank, guild boss and guild monster mail on its
 * gift tab and every other kind (fight reports) on its fight tab.
 */
public enum MailType
{
    Mail_System = 0,
    Mail_rank = 2,
    Mail_guildboss = 3,
    MESSAGE_TYPE_GUILD_MONSTER = 4,
}
