/*
 * The operation code of the guild server's requests. Every guild and guild-war request is this
 * one operation; its GuildControl.GuildPacketType value says which (NetLogic.Guild.cs sends it as
 * NetOpCode.GUILD, and the replies to it go to GuildManager).
 */
namespace Lite.Protocol
{
    public static class GuildOperation
    {
        public const byte Code = 30;
    }
}
