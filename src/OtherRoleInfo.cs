/*
 * The profile of another player that was asked for (name, power, class, sex, dressed parts,
 * weapon, wing and fashion wing); the profile screen shows it.
 */
public class OtherRoleInfo
{
    private static OtherRoleInfo instance;

    public static OtherRoleInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new OtherRoleInfo();
            }
            return instance;
        }
    }

    public long roleID;
    public string name = string.Empty;
    public int nPow;
    public int roleType = 1;
    public int roleSex;
    public int[] DressingModels = new int[8];
    public int WeaponID;
    public int EquipModel_Wing;
    public int EquipModel_WingFashion;
}
