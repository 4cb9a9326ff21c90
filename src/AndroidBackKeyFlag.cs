/// <summary>
/// Lists what the Android back key may do, from NONE up to returning one level.
/// </summary>
public enum AndroidBackKeyFlag
{
    NONE,
    QUIT_GAME,
    GO_LOGIN,//华为需要用到
    CLOSE_UI,
    RETURN_UPPER_LEVEL,
}
