/*
 * Shows another player's profile from OtherRoleInfo: name, power value, equipment grids and a 3D
 * model. Each time the frame is shown, it re-enables the go_Hides objects and asks the equipment
 * grids to reposition. It then reloads the name, power and model.
 */
using UnityEngine;
/// <summary>
/// 勇者之证
/// </summary>
public class HolyGrailFrame : IFrame
{
    public UILabel lb_fp;
    public UILabel lb_userName;
    public UILabel lb_randtitle;
    public UIEventListener btn_close;
    //装备区
    public UIGrid[] grid_Equips;
    //3D显示
    public InGameDummy dumy;
    public GameObject[] go_Hides;
    public GameObject _test1;
    public GameObject _test2;
    string m_Name;
    public override void OnLoad()
    {
        base.OnLoad();
        // Assigned rather than added, so this replaces any earlier click handler.
        btn_close.onClick = OnClose;
    }
    private void OnClose(GameObject go)
    {
        CommonUIManager.Instance.HideTop();

    }
   
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            for (int i = 0; i < go_Hides.Length; i++)
            {
                go_Hides[i].SetActive(true);
            }
            for (int i = 0; i < grid_Equips.Length; i++)
            {
                // Flags each equipment grid to lay out its children again on its next update.
                grid_Equips[i].repositionNow = true;
            }
            ShowRoleInfor();
        }

    }

    /// <summary>
    /// 显示角色信息
    /// </summary>
    void ShowRoleInfor()
    {
        m_Name = OtherRoleInfo.Instance.name;
        // The same name fills both the title label and the user name label.
        lb_randtitle.text = OtherRoleInfo.Instance.name;
        lb_userName.text = OtherRoleInfo.Instance.name;
        lb_fp.text = OtherRoleInfo.Instance.nPow.ToString();
        // Clears the previous model before the new role is loaded.
        dumy.ClearData();
        // A fashion wing value above 0 takes priority; otherwise the normal wing model is used.
        if (OtherRoleInfo.Instance.EquipModel_WingFashion > 0)
        {
            dumy.SetRoleData(OtherRoleInfo.Instance.roleType, OtherRoleInfo.Instance.roleSex, OtherRoleInfo.Instance.DressingModels, OtherRoleInfo.Instance.WeaponID, OtherRoleInfo.Instance.EquipModel_WingFashion);
        }
        else
        {
            dumy.SetRoleData(OtherRoleInfo.Instance.roleType, OtherRoleInfo.Instance.roleSex, OtherRoleInfo.Instance.DressingModels, OtherRoleInfo.Instance.WeaponID, OtherRoleInfo.Instance.EquipModel_Wing);
        }


    }
    protected override void Start()
    {
        base.Start();
    }
}
