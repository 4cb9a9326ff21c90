/*
 * One member box of the multiplayer copy ready check (MutiPlayerFubenTipFrame): name, class icon,
 * level and a ready mark.
 */
using UnityEngine;

public class UICreteFubenPlayerScript : MonoBehaviour
{
    public UILabel lb_Name;
    public UILabel lb_Level;
    public UISprite sp_RoleType;
    public GameObject go_Ready;

    public void SetMember(string name, string roleType, int level, bool ready)
    {
        lb_Name.text = name;
        lb_Level.text = level.ToString();
        sp_RoleType.spriteName = roleType;
        go_Ready.SetActive(ready);
    }
}
