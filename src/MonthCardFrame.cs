/*
 * Month card panel: each activation calls RefreshUI, which reads the card state from
 * MonthCardManager, and claiming the daily reward goes through ApplyObtainCard.
 */
using UnityEngine;

public class MonthCardFrame : IFrame
{
    public UIEventListener btn_buycard;
    public UIEventListener btn_obtaincard;
    public UIEventListener btn_closed;
    public UISlider2 slid_cards;               //剩余的月卡天数
    public UILabel lb_diamondcost;             //钻石花费
    public UILabel lb_daysandcost;             //购买的月卡天数
    public UILabel lb_costRMB;


    public override void OnLoad()
    {
        base.OnLoad();

        if (btn_closed != null)
        {
            btn_closed.onClick += (go) => CommonUIManager.Instance.HideAll(false);
        }

        if (btn_obtaincard != null)
        {
            btn_obtaincard.onClick += OnObtainCard;
        }

        if (btn_buycard != null)
        {
            btn_buycard.onClick += OnBugCard;
        }
    }

    void OnBugCard(GameObject go)
    {
        
    }

    void OnObtainCard(GameObject go)
    {      
        MonthCardManager.Instance.ApplyObtainCard();
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);

        if (active)
        {
            RefreshUI();
        }
    }

    void RefreshUI()
    {
        // The price label is fixed text and does not come from any manager.
        lb_costRMB.text = "￥ 50";
        if (MonthCardManager.Instance.isbuycard)
        {
            GrayBtn(btn_buycard.gameObject, true);
            slid_cards.gameObject.SetActive(true);
            GrayBtn(btn_obtaincard.gameObject, !MonthCardManager.Instance.iscanobtaincards);
            // The slider shows the cards left out of a fixed 30.
            slid_cards.Set(MonthCardManager.Instance.leftcards, 30);
        }
        else
        {
            slid_cards.gameObject.SetActive(false);
            GrayBtn(btn_obtaincard.gameObject, true);
            GrayBtn(btn_buycard.gameObject, false);
        }
    }

    /// <summary>
    /// Only changes looks, setting every child widget's alpha to 0.15 when gray and 1 otherwise.
    /// The click handlers stay registered, so a dimmed button still reports clicks.
    /// </summary>
    void GrayBtn(GameObject go, bool isgray)
    {
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget wgt in widgets)
        {
            Color c = wgt.color;
            c.a = isgray ? 0.15f : 1;
            wgt.color = c;
        }
    }
}
