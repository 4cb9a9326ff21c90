/*
 * The payment screen: one row per product of PayConfig (its icon, gems, discount and price). A
 * row's Buy asks the account server to pay for that product (PlatAccountPeer's PAYFOR with the
 * product's id) unless a payment is under way; its answer hands the purchase to the store
 * (SKCameraController), and a purchase the store fails shows as a tip. The hero's gems show.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaymentFrame : IFrame
{
    public UIPayElement[] products;
    public UILabel lb_Gem;
    public UIEventListener btn_Close;

    public override void OnLoad()
    {
        base.OnLoad();
        List<int> ids = new List<int>(PayConfig.dic.Keys);
        ids.Sort();
        for (int i = 0; i < products.Length; i++)
        {
            products[i].Show(i < ids.Count ? PayConfig.dic[ids[i]] : null);
        }
        btn_Close.onClick += delegate(GameObject go) { CommonUIManager.Instance.HideTop(); };
        Prime31.GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
    }

    void OnDestroy()
    {
        Prime31.GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            lb_Gem.text = Hero.MyHero.Gem.ToString();
        }
    }

    void OnPurchaseFailed(string error)
    {
        UIFontEffectManager.AddFontEffect("buyApperror");
    }

    /// <summary>Pays for the product of this PayConfig id through the account server.</summary>
    public static void Pay(int id)
    {
        if (PaymentManager.IsPay)
        {
            return;
        }
        PaymentManager.IsPay = true;
        PlatAccountPeer.Instance.nPayfor = id;
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(true);
        }
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR);
    }
}
