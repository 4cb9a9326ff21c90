/*
 * The screen of a player the hero looks at, opened beside that player's profile: the player's name
 * and power (OtherRoleInfo) and its pet's skills (PetSkills, by slot), which its pet-skill slots
 * show.
 */
public class TargetFrame : IFrame
{
    public const int PetSkillNum = 6;

    public static InvGameItem[] PetSkills = new InvGameItem[PetSkillNum];

    public UILabel lb_Name;
    public UILabel lb_Power;
    public UIOtherPetSkillSlot[] petSkills;

    public override void OnLoad()
    {
        base.OnLoad();
        for (int i = 0; i < petSkills.Length; i++)
        {
            petSkills[i].slot = i;
        }
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            lb_Name.text = OtherRoleInfo.Instance.name;
            lb_Power.text = OtherRoleInfo.Instance.nPow.ToString();
        }
    }
}
