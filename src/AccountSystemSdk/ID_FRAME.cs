/*
 * The account system SDK's screens, as SKBonjour names them (AccountSystemSdk.ID_FRAME.X): each
 * is the game's screen id of the same name, which CommonUIManager.ShowUI opens.
 */
namespace AccountSystemSdk
{
    public static class ID_FRAME
    {
        public const global::ID_FRAME ID_SOUTH_AMERICAN_LOGIN_FRAME = global::ID_FRAME.ID_SOUTH_AMERICAN_LOGIN_FRAME;
        public const global::ID_FRAME ID_USER_AUTHOR_FRAME = global::ID_FRAME.ID_USER_AUTHOR_FRAME;
    }
}
