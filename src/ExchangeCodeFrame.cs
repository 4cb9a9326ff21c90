/*
 * The gift-code screen that ActivityManager opens: the player types a code and exchanges it. The
 * code goes to the account server (PlatAccountPeer, GAME_ACCOUNT_STATUS_EXCHANGE), whose answer
 * shows as a tip. The back key closes the screen.
 */
using UnityEngine;

public class ExchangeCodeFrame : IFrame
{
    public UIInput ip_Code;
    public UIEventListener btn_Exchange;

    public override void OnLoad()
    {
        base.OnLoad();
        btn_Exchange.onClick += OnExchange;
        CloseBy(null);
    }

    void OnExchange(GameObject go)
    {
        if (string.IsNullOrEmpty(ip_Code.text))
        {
            return;
        }
        Game.Instance.ExchangeCode = ip_Code.text;
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(true);
        }
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_EXCHANGE);
    }
}
