/*
 * One robot's state (Robot_logic): its role, its progress code (1 connected, 5 role list,
 * 7 copy done, 9 entered, 12 account created, 13 back to login, -1 login answered), its mission
 * and its bag.
 */
using System.Collections.Generic;

public class RobotST
{
    public int status;
    public long nId;
    public string name = string.Empty;
    public int type;
    public int sex;
    public int m_MissionId;
    public List<InvGameItem> m_RobotBag = new List<InvGameItem>();
}
