/*
 * A role as the robot enters a scene with it: scene name, role and copy.
 */
public class RoleData_N
{
    public string scene = string.Empty;
    public int type;
    public string Rolename = string.Empty;
    public int sex;
    public long roleId;
    public int peerlevel;
    public int viplevel;
    public int nLevel;
    public int nCopyId;
}
