/*
 * Shows the daily activity panel: the list of activities, the total activity points and five
 * claimable reward slots. When the frame opens with a network connection, it shows the hourglass,
 * hides itself and asks AssistantManager for fresh data. Refresh then runs later through
 * onRefreshAssistant, turns the hourglass off and shows the frame again. Without a connection,
 * Refresh runs at once. Refresh draws the reward state through UpdateAward and rebuilds the list
 * from the visible activities.
 */
using UnityEngine;

public class HelpFrame : IFrame
{
    /// <summary>
    /// 列表显示控件
    /// </summary>
    public UIDynamicListDragPannel HelpElmentPannel;
    /// <summary>
    /// 奖励领取按钮集合
    /// </summary>
    public UIEventListener[] btn_Obtain;
    /// <summary>
    /// 领取完成标记图片
    /// </summary>
    public GameObject[] fs_tags;
    /// <summary>
    /// 当前活跃度数值
    /// </summary>
    public UILabel lb_Num;
    /// <summary>
    /// 前往活跃度面板的按钮
    /// </summary>
    public UIEventListener btn_Action;
    /// <summary>
    /// 奖励槽集合
    /// </summary>
    public UIHelpSlot[] slots;
    /// <summary>
    /// Per reward index, grays the claim button while that reward cannot yet be claimed.
    /// </summary>
    public UIWegitSave[] grays;

    protected override void Start()
    {
        base.Start();
    }

    void OnDestroy()
    {
        // Removes the subscription made in OnLoad, so the manager stops calling back into a
        // destroyed frame.
        AssistantManager.MyAssistantManager.onRefreshAssistant -= Refresh;
    }

    /// <summary>
    /// 绑定UI按钮事件和读条回调事件
    /// </summary>
    public override void OnLoad()
    {
        AssistantManager.MyAssistantManager.onRefreshAssistant += Refresh;
        //领取奖励的回调函数绑定
        btn_Obtain[0].onClick += delegate(GameObject go) { AssistantManager.MyAssistantManager.GetAssistantAward(0); };
        btn_Obtain[1].onClick += delegate(GameObject go) { AssistantManager.MyAssistantManager.GetAssistantAward(1); };
        btn_Obtain[2].onClick += delegate(GameObject go) { AssistantManager.MyAssistantManager.GetAssistantAward(2); };
        btn_Obtain[3].onClick += delegate(GameObject go) { AssistantManager.MyAssistantManager.GetAssistantAward(3); };
        btn_Obtain[4].onClick += delegate(GameObject go) { AssistantManager.MyAssistantManager.GetAssistantAward(4); };

        btn_Action.onClick += OnShowAction;
    }

    /// <summary>
    /// 打开活跃度界面
    /// </summary>
    /// <param name="go"></param>
    void OnShowAction(GameObject go)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ACTION_FRAME);
    }

    void Refresh()
    {
        // Ignores refresh events while the frame is inactive.
        if (!bActive)
            return;
        if (GlobalTools.Instance.onShaLou != null)
        {
            // Turns off the hourglass that OnActive turned on while waiting for data.
            GlobalTools.Instance.onShaLou(false);
        }
        // Re-shows the frame that OnActive hid during the request.
        gameObject.SetActive(true);
        UpdateAward();
        //生成列表
        System.Collections.Generic.List<AssistantAction> m_validlist = new System.Collections.Generic.List<AssistantAction>();
        // Only activities flagged show are listed, and the row index matches m_validlist.
        foreach (var item in AssistantManager.MyAssistantManager.m_Action)
        {
            if (item.show)
                m_validlist.Add(item);
        }
        HelpElmentPannel.Create(m_validlist.Count);
        // This local slots holds the list rows, not the reward slot field of the same name.
        System.Collections.Generic.List<GameObject> slots = HelpElmentPannel.Childs;
        for (int i = 0; i < slots.Count; i++)
        {
            UIHelpElement slot = slots[i].GetComponent<UIHelpElement>();
            //初始化信息
            slot.M_Action = m_validlist[i];
            //设置奇偶行背景颜色差异
            if (i % 2 == 0)
            {
                slot.bk.enabled = false;
            }
            else
            {
                slot.bk.enabled = true;
            }
        }

        //设置左边活动完成总活跃度
        int num = AssistantManager.MyAssistantManager.GetActivePoint();
        lb_Num.text = num.ToString();
        // Scrolls the list back to its start after rebuilding it.
        HelpElmentPannel.ResetPosition();
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            //如果能连接到服务器
            if (Game.Instance.NetWorkOk())
            {
                if (GlobalTools.Instance.onShaLou != null)
                {
                    GlobalTools.Instance.onShaLou(true);
                }
                // Stays hidden until onRefreshAssistant triggers Refresh.
                gameObject.SetActive(false);
                AssistantManager.MyAssistantManager.UpdateAssistant();
                Game.Instance.GetActiveCount();
            }
            //无法连接到服务器，加载本地数据
            else
            {
                Refresh();
                AssistantManager.MyAssistantManager.UpdateAssistantGift();
            }
        }
    }

    /// <summary>
    /// 更新奖励数据
    /// </summary>
    private void UpdateAward()
    {
        for (int i = 0; i < AssistantManager.MyAssistantManager.m_nGetGift.Length; i++)
        {
            // Reward index i drives btn_Obtain[i], grays[i] and fs_tags[i], so each array must be
            // at least as long as m_nGetGift. Claimable shows an active button; claimed shows the
            // done tag and hides the button; not reached shows a grayed button.
            switch (AssistantManager.MyAssistantManager.m_nGetGift[i])
            {
                case GiftStatus.Gift_CanGet:
                    btn_Obtain[i].gameObject.SetActive(true);
                    grays[i].Gray = false;
                    fs_tags[i].SetActive(false);
                    break;
                case GiftStatus.Gift_Got:
                    fs_tags[i].SetActive(true);
                    btn_Obtain[i].gameObject.SetActive(false);
                    break;
                case GiftStatus.Gift_None:
                    btn_Obtain[i].gameObject.SetActive(true);
                    grays[i].Gray = true;
                    fs_tags[i].SetActive(false);
                    break;
            }
        }

        // Each reward slot then redraws its own contents.
        foreach (var item in slots)
        {
            item.UpdateShow();
        }
    }
}
