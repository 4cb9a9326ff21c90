// Plain stand-in for the account system SDK's login screen (AccountSystemSdk.ID_FRAME.
// ID_SOUTH_AMERICAN_LOGIN_FRAME, opened by SKBonjour.OpenLogin): an account input, a password input
// and a login button. The button hands the typed values to the game as the SDK does, by messages
// to the main camera: OnAcount, then OnPassword (SKCameraController then logs in).
using UnityEngine;

namespace AccountSystemSdk
{
    public class SouthAmericanLoginFrame : MonoBehaviour
    {
        public UIInput ip_Account;
        public UIInput ip_Password;
        public UIEventListener btn_Login;

        void Awake()
        {
            btn_Login.onClick = OnLogin;
        }

        void OnLogin(GameObject go)
        {
            GameObject camera = Camera.main.gameObject;
            camera.SendMessage("OnAcount", ip_Account.text);
            camera.SendMessage("OnPassword", ip_Password.text);
        }
    }
}
