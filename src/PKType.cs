/*
 * The kinds of arena fight (ArenaManager.m_PkType) and the result of one (ArenaManager.onEndBattle).
 */
public enum PKType
{
    PK_None,
    PK_Rank,
    PK_Guild,
    PK_Angell,
    PK_Mine,
}

public enum PkResult
{
    Result_Win,
    Result_Lost,
}
