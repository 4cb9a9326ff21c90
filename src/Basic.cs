/*
 * Parameter keys of the game server's replies that are not the guild's own: the result code and
 * the role, guild and member identities (Basic), a role's shown values (Role) and its fight values
 * (ImpactProperty). Each key has a value of its own, also apart from the guild keys in
 * Lite.Guild.Guild, so that one reply can carry any of them together.
 */
public static class Basic
{
    /// <summary>The result code of a reply (a Lite.ErrorCode value, as a byte).</summary>
    public const byte PARAMETER_CODE = 0;
    public const byte ROLE_ID = 2;
    public const byte ROLE_NAME = 3;
    public const byte NAME = 4;
    public const byte SEX = 5;
    public const byte GUILD_ID = 6;
    public const byte GUILD_NAME = 7;
    public const byte MEMBERID = 8;
    public const byte NEWROLEID = 9;
    public const byte CONTRIBUTION = 10;
    public const byte GUILD_MINEID = 11;
}

public static class Role
{
    public const byte ROLE_NAME = 12;
    public const byte ROLE_LEVEL = 13;
    public const byte ROLE_TYPE = 14;
    public const byte ROLE_ONLINE = 15;
    public const byte OFFLINE = 16;
}

public static class ImpactProperty
{
    public const byte Ability = 17;
    public const byte Score = 18;
    public const byte RoleRank = 19;
}
