/*
 * The login level that the game returns to (Game.GoLogin, ResourceLoadingManager; NetworkController
 * and SKCameraController check its name): the launch's login level (LoginGUI), but the main screen
 * of the game left goes and the account SDK's login screen opens at once, so the player logs in
 * anew.
 */
public class RealLogin : LoginGUI
{
    protected override void BeginLogin()
    {
        CommonUIManager.Instance.GetFrame(ID_FRAME.ID_REALLY_CITY_MAIN_FRAME).SetActive(false);
        SKBonjour.OpenLogin();
    }
}
