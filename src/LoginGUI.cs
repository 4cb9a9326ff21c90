/*
 * The login level (LoginGUI), which SKBonjour.InitPublishSDK loads at launch. It begins the login
 * with SKBonjour.ApplyLogin: with no password yet the account SDK's login screen opens, whose login
 * button logs in to the account server. The account server's answer (pumped by SKCameraController)
 * comes here: on Auth with return code 0 the game connects to the game server that ApplyLogin took
 * from ServerConfig (Game.Instance.GameServerIP), and once the hero is in the game the city is
 * loaded with the hero in it (which leaves the login level) and the main screen opens; any other
 * answer shows the server's text (or "error") as a tip and the login screen stays for another try.
 */
using UnityEngine;

public class LoginGUI : MonoBehaviour
{
    void Start()
    {
        PlatAccountPeer.Instance.onAccountPeereEvent += OnAccountPeerEvent;
        MultiplayManager.Instance.onMPEvent += OnMPEvent;
        BeginLogin();
    }

    /// <summary>The launch's login: the login screen, or the login with the password kept.</summary>
    protected virtual void BeginLogin()
    {
        SKBonjour.ApplyLogin();
    }

    void OnDestroy()
    {
        PlatAccountPeer.Instance.onAccountPeereEvent -= OnAccountPeerEvent;
        MultiplayManager.Instance.onMPEvent -= OnMPEvent;
    }

    void OnAccountPeerEvent(AccountPeer_EventArgs args)
    {
        if (args.Type != AccountPeer_TYPES.AccontPeer_TYPE_Auth && args.Type != AccountPeer_TYPES.AccontPeer_TYPE_AuthFail
            && args.Type != AccountPeer_TYPES.AccontPeer_TYPE_DISSCONNECT)
        {
            return;
        }
        // The account session ends with its answer, so that another login or a gift code can
        // connect again.
        PlatAccountPeer.Instance.DisconnectAll();
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
        if (args.Type == AccountPeer_TYPES.AccontPeer_TYPE_Auth && (short)args.args[0] == 0)
        {
            Game.Instance.Connect();
            return;
        }
        string tip = "error";
        if (args.args != null && args.args.Length > 1)
        {
            tip = args.args[1].ToString();
        }
        UIFontEffectManager.AddFontEffect(tip);
    }

    void OnMPEvent(MPEventArgs args)
    {
        if (args.Type == MPETypes.ENTER_GAME)
        {
            CommonUIManager.Instance.HideUI(ID_FRAME.ID_SOUTH_AMERICAN_LOGIN_FRAME);
            GameSceneManager.LoadScene(CopyManager.CityScene);
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_REALLY_CITY_MAIN_FRAME);
        }
    }
}
