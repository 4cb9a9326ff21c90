/*
 * Runs the gem gift button. Every frame, Update turns the effect on or off from GiftManager's gem
 * gift status. A click shows an explanatory tooltip when the gift is not available. When the gift
 * can be claimed, a click raises the waiting indicator and, if the network is up, requests the gem
 * reward from the server. Statuses other than Gift_None and Gift_CanGet are ignored by both
 * methods, so the effect keeps its last state.
 */
using UnityEngine;

public class UIGemGift : MonoBehaviour
{
    public GameObject go_Fx;

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    void OnClick()
    {
        GiftStatus gameStatus = GiftManager.MyGiftManager.nGemGiftGet;
        switch (gameStatus)
        {
            case GiftStatus.Gift_None:
            {
                ToolTipManager.instance.ShowToolTip(UICamera.currentTouch.pos, Localization.instance.Get("GemGiftDesc"), false);
            }
            break;
            case GiftStatus.Gift_CanGet:
            {
                if (GlobalTools.Instance.onShaLou != null)
                {
                    GlobalTools.Instance.onShaLou(true);
                }
                if (Game.Instance.NetWorkOk())
                {
                    NetLogic.Instance.GetDynamicAcitveReward((int)(GlobalController._TabActiveAwardType.AWARD_TYPE_GEM_XIANGQUAN), 0);
                }
            }
            break;
        }
    }

    void Update()
    {
            GiftStatus gameStatus = GiftManager.MyGiftManager.nGemGiftGet;
            switch (gameStatus)
            {
                case GiftStatus.Gift_None:
                    {
                        go_Fx.SetActive(false);
                    }
                    break;
                case GiftStatus.Gift_CanGet:
                    {
                        go_Fx.SetActive(true);
                    }
                    break;
            }
    }
}
