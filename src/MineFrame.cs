/*
 * The mine page: the mines of the hero's page (MineManager.m_MineArea) in their slots, the robs
 * left and those still to buy, the page's level band and the yield left from a lost mine. Showing
 * it asks for the hero's page; the manager's callbacks redraw it as the replies come. Its buttons
 * buy a rob, ask for another page, watch the page's fights, collect the hero's mine and collect
 * what is left from a lost one. A slot's own button and its detail screen act on its mine.
 */
using UnityEngine;

public class MineFrame : IFrame
{
    public UIMineSlot[] slots;
    public UILabel lb_RobTime;
    public UILabel lb_BuyTime;
    public UILabel lb_Level;
    public UILabel lb_LeftGold;
    public UIEventListener btn_LeftAward;
    public UIEventListener btn_Collect;
    public UIEventListener btn_Buy;
    public UIEventListener btn_Refresh;
    public UIEventListener btn_Observe;
    public UIEventListener btn_Close;

    public override void OnLoad()
    {
        base.OnLoad();
        // A slot knows its place, which the hero's own mine is compared with.
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].slot = i;
        }
        CloseBy(btn_Close);
        btn_Buy.onClick += delegate(GameObject go) { MineManager.MyMineManager.ApplyBuyRobTime(); };
        btn_Refresh.onClick += delegate(GameObject go) { MineManager.MyMineManager.ApplyRefreshPage(); };
        btn_Observe.onClick += delegate(GameObject go) { MineManager.MyMineManager.ApplyObserv(); };
        btn_Collect.onClick += delegate(GameObject go) { MineManager.MyMineManager.ApplyGetMyAward(); };
        btn_LeftAward.onClick += delegate(GameObject go) { MineManager.MyMineManager.ApplyGetLeftAward(); };
        MineManager.MyMineManager.onRefreshPage += ShowPage;
        MineManager.MyMineManager.onRefreshMyState += ShowMyState;
    }

    void OnDestroy()
    {
        MineManager.MyMineManager.onRefreshPage -= ShowPage;
        MineManager.MyMineManager.onRefreshMyState -= ShowMyState;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            ShowPage();
            ShowMyState();
            MineManager.MyMineManager.ApplyAll();
        }
    }

    /// <summary>A slot per mine of the page; the slots past the page's mines are hidden.</summary>
    void ShowPage()
    {
        SingleMine[] mines = MineManager.MyMineManager.m_MineArea;
        for (int i = 0; i < slots.Length; i++)
        {
            SingleMine mine = i < mines.Length ? mines[i] : null;
            slots[i].gameObject.SetActive(mine != null);
            if (mine != null)
            {
                slots[i].Mine = mine;
            }
        }
        if (mines[0] != null)
        {
            int min = 0;
            int max = 0;
            MineManager.MyMineManager.GetAreaLevel(ref min, ref max);
            lb_Level.text = min + "-" + max;
        }
    }

    void ShowMyState()
    {
        MineManager mm = MineManager.MyMineManager;
        lb_RobTime.text = mm.GetCanRobTime() + "/" + mm.MaxRobTime;
        lb_BuyTime.text = mm.GetCanBuyRobTime().ToString();
        lb_LeftGold.text = mm.m_nMyGold.ToString();
        btn_LeftAward.gameObject.SetActive(mm.m_bCanGet);
        btn_Collect.gameObject.SetActive(mm.m_bIsOccupyingMine);
    }
}
