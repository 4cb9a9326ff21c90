/*
 * The role screen (hero and equipment). The main screen opens it beside the package screen and
 * switches it to detail mode: the package button hidden, the detail button shown.
 */
public class RoleFrame : IFrame
{
    public UIEventListener btn_Package;
    public UIEventListener btn_Detail;
}
