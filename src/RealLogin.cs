/*
 * The login level that the game returns to (Game.GoLogin, ResourceLoadingManager; NetworkController
 * and SKCameraController check its name): the launch's login level (LoginGUI), but the account
 * SDK's login screen opens at once, so the player logs in anew.
 */
public class RealLogin : LoginGUI
{
    protected override void BeginLogin()
    {
        SKBonjour.OpenLogin();
    }
}
