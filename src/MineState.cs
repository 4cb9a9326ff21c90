/*
 * A mine's state as the hero sees it (SingleMine.m_State) and its yield class (SingleMine.type),
 * which picks the Low, Medium or High rate of its MineConfig row.
 */
public enum MineState
{
    Mine_None,
    Mine_Other,
    Mine_Mine_Digging,
    Mine_Mine_Over,
}

public enum MineType
{
    Mine_Low,
    Mine_Medium,
    Mine_High,
}
