/*
 * Runs the guild store screen. It shows the store's items six to a page from GuildStoreManage and
 * lets the player select an item to see its tooltip or preview it on a dummy model. It also shows
 * the gem, gold and contribution balances. Page dots, slot contents and buy states are rebuilt by
 * ShowMenu and ShowPage whenever GuildStoreManage receives a new list. Store refresh and store
 * upgrade each pass through a confirmation box and then a NetLogic request, and GuildStoreManage
 * pushes the reply back through the static Instance. A one-second repeating timer counts down to
 * the next automatic refresh and requests a new list when it runs out.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GuildStoreFrame : IFrame
{
    /// <summary>
    /// Set in Awake and used by GuildStoreManage to push server updates into the frame; it is null
    /// until the frame has awoken.
    /// </summary>
    public static GuildStoreFrame Instance;
    /// <summary>
    /// Ensures only one list request is sent after the countdown drops below zero; it is cleared
    /// again on any tick where the countdown is non-negative.
    /// </summary>
    private bool isAutoRefresh = false;
    public UIGuildStoreItemSlot[] slots;
    public UIEventListener pointTemplate;
    public UIEventListener btn_Preview;

    public UITooltip tooltip;
    public InGameDummy dumyPreview;
    public UIEventListener btn_Detail;
    public GameObject go_Des;
    /// <summary>
    /// Horizontal spacing, in local units, between the page-dot objects made in ShowMenu.
    /// </summary>
    private float PointDistance = 50.0f;

    /// <summary>
    /// Highlight widget of each page dot, indexed by page; ShowPage enables only the current page's
    /// widget.
    /// </summary>
    private List<UIWidget> m_PointSps = new List<UIWidget>();
    /// <summary>
    /// Pooled page-dot objects; each one's name is its page index, which OnClickPage parses back.
    /// </summary>
    private List<GameObject> m_Points = new List<GameObject>();


    public UILabel lab_GuildStoreLevel;

    public UILocalize lab_Countdown;

    public UIEventListener btn_StoreUpgrade;

    public UIEventListener btn_Donate;

    public UIEventListener btn_RefreshGuildStore;

    public UILabel lab_Gold;

    public UILabel lab_Gem;

    public UILabel lab_Cont;

    /// <summary>
    /// Preview copies of the hero's six dressing models, weapon and wing. OnActive loads them from
    /// the hero and OnPreview overwrites entries, so previews add up until the frame is activated
    /// again.
    /// </summary>
    private int[] DressModels = new int[6];
    private int WeaponId = -1;
    private int WindId = -1;

    void Awake()
    {
        Instance = this;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            // Snapshots the hero's current look so that each preview starts from what the hero is
            // wearing.
            for (int i = 0; i < 6; ++i)
            {

                RefreshGuildStoreLevel();
                DressModels[i] = Hero.MyHero.DressingModels[i];
                WeaponId = Hero.MyHero.WeaponID;
                WindId = Hero.MyHero.WingModelID;
            }

            ActivityManager.MyActivityManager.m_bGiftShine = false;
            RefreshGem();
        }
    }

    /// <summary>
    /// Formats each balance for its label. Values above 10,000,000 are divided by 1000 and get a K
    /// suffix, so a contribution of 12,345,678 shows as "12345K"; exactly 10,000,000 is shown in
    /// full.
    /// </summary>
    public void RefreshGem()
    {
        string desString1 = string.Empty;

        if (Hero.MyHero.Gem > 10000000)
        {
            desString1 = (Hero.MyHero.Gem / 1000).ToString() + "K";
        }
        else
        {
            desString1 = Hero.MyHero.Gem.ToString();
        }

        lab_Gem.text = desString1;


        string desString2 = string.Empty;
        if (Hero.MyHero.Gold > 10000000)
        {
            desString2 = (Hero.MyHero.Gold / 1000).ToString() + "K";
        }
        else
        {
            desString2 = Hero.MyHero.Gold.ToString();
        }
        lab_Gold.text = desString2;

        string desString3 = string.Empty;
        int desValue = GuildManager.Instance.GetGuildContribution(Hero.MyHero.RoleId);
        if (desValue > 10000000)
        {
            desString3 = (desValue / 1000).ToString() + "K";
        }
        else
        {
            desString3 = desValue.ToString();
        }
        lab_Cont.text = desString3;

    }

    /// <summary>
    /// Handler for Hero.onAttrDataChanged. Whichever attribute changed, it redraws only the gem
    /// label, and it does nothing while the hero has no role data.
    /// </summary>
    private void RefreshGem(Hero.E_ATTR_DATA type)
    {
        if (Hero.MyHero.myRoleData == null)
        {
            return;
        }

        string desString1 = string.Empty;

        if (Hero.MyHero.Gem > 10000000)
        {
            desString1 = (Hero.MyHero.Gem / 1000).ToString() + "K";
        }
        else
        {
            desString1 = Hero.MyHero.Gem.ToString();
        }

        lab_Gem.text = desString1;
    }


    protected override void Start()
    {
        base.Start();

        btn_Donate.onClick += OnClickBtnDonate;
        btn_StoreUpgrade.onClick += OnClickBtnStoreUpgrade;
        RefreshGuildStoreLevel();
        ShowMenu(0);

        btn_RefreshGuildStore.onClick += delegate(GameObject go)
        {
            // The cost rises with refreshes already made: a RefreshCount of 3 gives 10 + 3 * 2 =
            // 16 gems. This value only fills the message, and onRefreshGuildStore recomputes it on
            // confirm.
            int gemCost = 10 + (GuildStoreManage.Instance.RefreshCount) * 2;

            string[] args = { gemCost.ToString() };
            MessageBox.Show("RefreshGuildStoreItemTitle", "RefreshGuildStoreItemTip", args, null, onRefreshGuildStore, null, true);
        };

        // Unsubscribed in OnDestroy so the static event stops calling the destroyed frame.
        Hero.onAttrDataChanged += RefreshGem;

        // Calls UpdateTime every second from now on, which drives the refresh countdown.
        InvokeRepeating("UpdateTime", 0.0f, 1.0f);
        RefreshGem();
    }

    /// <summary>
    /// Confirmation callback for a store refresh. It sends the request only when the gem balance is
    /// greater than the cost and the network check passes; a balance equal to the cost takes the
    /// gem-lack path. The new list arrives as a Refresh_Guild_Store_Item event handled in
    /// GuildStoreManage.
    /// </summary>
    private void onRefreshGuildStore(object[] args)
    {
        int gemCost = 10 + (GuildStoreManage.Instance.RefreshCount) * 2;
        if (gemCost < Hero.MyHero.Gem)
        {
            if (Game.Instance.NetWorkOk())
            {
                NetLogic.Instance.RefreshGuildStoreItem();
                // onShaLou is raised with true before a request here; GuildStoreManage raises it
                // with false after handling any game event.
                if (GlobalTools.Instance.onShaLou != null)
                {
                    GlobalTools.Instance.onShaLou(true);
                }
            }
        }
        else
        {
            ExchangeManager.MyExchangeManager.OnGemLack();
        }
    }

    public void RefreshGuildStoreLevel()
    {
        lab_GuildStoreLevel.text = GuildManager.Instance.GetGuildStoreLevel().ToString();

    }

    /// <summary>
    /// Rebuilds the store view for menu i. Setting m_CurrentPage resets the item page to 0 and
    /// reloads its items. The page dots are then recreated for the current page count, and page 0
    /// is shown. Runs on Start and whenever GuildStoreManage receives a new item list.
    /// </summary>
    public void ShowMenu(int i)
    {
        RefreshGem();
        GuildStoreManage.Instance.m_CurrentPage = i;
        go_Des.SetActive(true);
        tooltip.gameObject.SetActive(false);
        dumyPreview.gameObject.SetActive(false);

        // Old dots go back to the pool before new ones are made, because the page count can change
        // with each list.
        foreach (GameObject item in m_Points)
        {
            ObjectPool.poolHandle.DestroyObject(item);
        }

        m_Points.Clear();
        m_PointSps.Clear();
        int count = GuildStoreManage.Instance.m_nPageNum;
        for (int index = 0; index < count; ++index)
        {
            GameObject p = ObjectPool.poolHandle.CreateObject(pointTemplate.gameObject, Vector3.zero, Quaternion.identity);
            p.name = index.ToString();

            m_Points.Add(p);

            UIEventListener o = p.GetComponent<UIEventListener>();
            UIWegitSave save = p.GetComponent<UIWegitSave>();

            // The first saved widget on the dot serves as its selected-state highlight.
            m_PointSps.Add(save.ws[0]);

            o.onClick += OnClickPage;

            Transform pointT = p.transform;
            pointT.parent = pointTemplate.transform.parent;
            pointT.localScale = Vector3.one;
            // Dots are placed around the template's x. With 3 pages the offsets are (0-1.5)*50,
            // (1-1.5)*50 and (2-1.5)*50, that is -75, -25 and 25.
            pointT.localPosition = new Vector3((index - count / 2f) * PointDistance + pointTemplate.transform.localPosition.x, pointTemplate.transform.localPosition.y, pointTemplate.transform.localPosition.z);
        }

        // After a rebuild no slot is selected, so Detail and Preview find nothing until an item is
        // clicked.
        foreach (UIGuildStoreItemSlot item in slots)
        {
            item.sp_h.enabled = false;
        }

        ShowPage(0);
    }

    public override void OnLoad()
    {
        base.OnLoad();

        foreach (UIGuildStoreItemSlot item in slots)
        {
            item.OnClickItem += OnClickItem;

            GuildStoreBuyOffsetControl.my.m_mf = this;
        }

        btn_Preview.onClick += OnPreview;
        btn_Detail.onClick += OnDetail;
    }

    private void OnDestroy()
    {
        Hero.onAttrDataChanged -= RefreshGem;
    }

    /// <summary>
    /// Bounds are checked against GuildStoreManage's page count before moving; the previous page
    /// needs nItemPage above 0.
    /// </summary>
    public void NextPage()
    {
        if (GuildStoreManage.Instance.nItemPage < GuildStoreManage.Instance.m_nPageNum - 1)
        {
            ShowPage(GuildStoreManage.Instance.nItemPage + 1);
        }
    }

    public void LastPage()
    {
        if (GuildStoreManage.Instance.nItemPage > 0)
        {
            ShowPage(GuildStoreManage.Instance.nItemPage - 1);
        }
    }

    /// <summary>
    /// Shows the item in the first selected slot on the dummy model, if it is equipment, a wing or
    /// a set; otherwise the view stays unchanged. Equipment replaces one preview entry, a set
    /// replaces every piece except weapon and belt, and a wing replaces the wing.
    /// </summary>
    private void OnPreview(GameObject go)
    {

        InvGameItem item = null;
        foreach (UIGuildStoreItemSlot i in slots)
        {
            if (i.m_GuildShowItem != null && i.sp_h.enabled)
            {
                if (i.m_GuildShowItem.IsEquipment() || i.m_GuildShowItem.baseItem.type == ItemType.WING || i.m_GuildShowItem.baseItem.type == ItemType.SET)
                {
                    item = i.m_GuildShowItem;
                    break;
                }
            }
        }

        if (item != null)
        {
            go_Des.SetActive(false);
            // Equipment branch: the item's slot decides which DressModels entry is replaced, or
            // the weapon id is replaced for weapons.
            if (item.baseItem.type != ItemType.WING && item.baseItem.type != ItemType.SET)
            {
                dumyPreview.gameObject.SetActive(true);
                tooltip.gameObject.SetActive(false);
                ItemBase.Slot slot = item.baseItem.slot;
                EquipPart modelIndex = ItemBase.ConvertFromSlot(slot);

                if (slot != ItemBase.Slot.Weapon)
                {
                    DressModels[(int)modelIndex] = (int)item.baseItem.eqpartID;
                }
                else
                {
                    WeaponId = (int)item.baseItem.eqpartID;
                }

                dumyPreview.ClearData();
                int modelID = Hero.MyHero.EquipWingModelID;
                // When the hero has an equipped wing model and fashion display is on, the dummy
                // wears that wing instead of the preview wing.
                if (modelID > 0 && FashionManager.m_bShowFashion)
                {
                    dumyPreview.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, DressModels, WeaponId, modelID);
                }
                else
                {
                    dumyPreview.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, DressModels, WeaponId, WindId);
                }
            }
            else if (item.baseItem.type == ItemType.SET)
            {
                dumyPreview.gameObject.SetActive(true);
                tooltip.gameObject.SetActive(false);
                // A set item names its set by Broadcast, as the fashion pieces do.
                SingleSet set = FashionManager.MyFashionManager.m_CurrentSet.Find(s => s.m_SetId == item.baseItem.Broadcast);
                List<InvGameItem> equips = set.Equipments;
                foreach (InvGameItem i in equips)
                {
                    ItemBase.Slot slot = i.baseItem.slot;
                    EquipPart modelIndex = ItemBase.ConvertFromSlot(slot);

                    if (slot != ItemBase.Slot.Weapon && slot != ItemBase.Slot.Belt)
                    {
                        DressModels[(int)modelIndex] = (int)i.baseItem.eqpartID;
                    }
                }
                dumyPreview.ClearData();
                int modelID = Hero.MyHero.EquipWingModelID;
                if (modelID > 0 && FashionManager.m_bShowFashion)
                {
                    dumyPreview.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, DressModels, WeaponId, modelID);
                }
                else
                {
                    dumyPreview.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, DressModels, WeaponId, WindId);
                }
                // Sets are shown at 1.3 scale and the wing branch resets it to 1.0. The equipment
                // branch keeps whatever scale was set last.
                dumyPreview.mDummyPosition.transform.localScale = new Vector3(1.3F, 1.3F, 1.3F);
            }
            else
            {
                dumyPreview.gameObject.SetActive(true);
                tooltip.gameObject.SetActive(false);
                // A wing replaces the preview wing with its model.
                WindId = (int)item.baseItem.eqpartID;
                dumyPreview.ClearData();
                dumyPreview.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, DressModels, WeaponId, WindId);
                dumyPreview.mDummyPosition.transform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
            }
        }
    }

    /// <summary>
    /// Switches the right panel to the tooltip of the first selected slot. The Preview button shows
    /// only when that item is equipment, a wing or a set.
    /// </summary>
    private void OnDetail(GameObject go)
    {
        go_Des.SetActive(false);
        dumyPreview.gameObject.SetActive(false);
        tooltip.gameObject.SetActive(true);

        foreach (UIGuildStoreItemSlot i in slots)
        {
            if (i.sp_h.enabled)
            {
                tooltip.ShowToolTip(Vector3.zero, false, i.m_GuildShowItem, null, null, false, false, false, false);
                btn_Preview.gameObject.SetActive(i.m_GuildShowItem.IsEquipment() || i.m_GuildShowItem.baseItem.type == ItemType.WING || i.m_GuildShowItem.baseItem.type == ItemType.SET);
                break;
            }
        }
    }

    /// <summary>
    /// Selects the slot at index. If its item can be previewed and the dummy is already visible,
    /// the preview is updated in place; otherwise the item's tooltip is shown.
    /// </summary>
    public void OnClickItem(int index)
    {
        int i = 0;
        foreach (UIGuildStoreItemSlot item in slots)
        {
            // Exactly one slot ends up highlighted; OnPreview and OnDetail find the selection
            // through this flag.
            item.sp_h.enabled = (index == i);
            ++i;
        }


        if (slots[index].m_GuildShowItem.IsEquipment() || slots[index].m_GuildShowItem.baseItem.type == ItemType.WING || slots[index].m_GuildShowItem.baseItem.type == ItemType.SET)
        {
            if (dumyPreview.gameObject.activeSelf)
            {
                OnPreview(null);
                return;
            }
        }

        go_Des.SetActive(false);
        dumyPreview.gameObject.SetActive(false);
        tooltip.gameObject.SetActive(true);

        tooltip.ShowToolTip(Vector3.zero, false, slots[index].m_GuildShowItem, null, null, false, false, false, false);
        btn_Preview.gameObject.SetActive(slots[index].m_GuildShowItem.IsEquipment() || slots[index].m_GuildShowItem.baseItem.type == ItemType.WING || slots[index].m_GuildShowItem.baseItem.type == ItemType.SET);
    }

    private void OnClickPage(GameObject go)
    {
        // The dot's name is its page index, set in ShowMenu.
        int page = Convert.ToInt32(go.name);

        ShowPage(page);
    }

    /// <summary>
    /// Highlights the page's dot and asks GuildStoreManage to load the page. Each slot then gets
    /// one item and its bought flag, read from itemisbuy by the item's uid, and unused slots are
    /// hidden. If SetPage rejects the page, the slots show the items loaded before.
    /// </summary>
    private void ShowPage(int page)
    {
        for (int i = 0; i < m_PointSps.Count; ++i)
        {
            m_PointSps[i].enabled = (i == page) ? true : false;
        }

        GuildStoreManage.Instance.SetPage(page);

        int j = 0;
        for (; j < GuildStoreManage.Instance.m_CurrentPageItems.Count; ++j)
        {
            slots[j].gameObject.SetActive(true);
            slots[j].m_GuildShowItem = GuildStoreManage.Instance.m_CurrentPageItems[j];
            slots[j].m_mf = this;

            slots[j].SetBuyBtnState(GuildStoreManage.Instance.itemisbuy[(int)GuildStoreManage.Instance.m_CurrentPageItems[j].baseItem.uid]);
        }

        for (int i = j; i < slots.Length; ++i)
        {
            slots[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An upgrade needs a member post other than 0 and a guild level above the store level;
    /// otherwise a floating message names what is missing. The confirmation box appears only when
    /// GameDefine.dic contains key 77.
    /// </summary>
    private void OnClickBtnStoreUpgrade(GameObject go)
    {
        if (GuildManager.Instance.GetMemberPost(Hero.MyHero.RoleId) != 0)
        {
            if (GuildManager.Instance.GetGuildLevel(GuildManager.Instance.GuildInfo.m_guildID) > GuildManager.Instance.GetGuildStoreLevel())
            {
                if (GameDefine.dic.ContainsKey(77))
                {


                    // At store level 2 the arguments are: the GuildStoreUpgrade coefficient at
                    // level 2, "2", the GuildStoreItemNum coefficient at level 1, "3", and the
                    // GuildStoreItemNum coefficient at level 2.
                    string[] args = { SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildStoreUpgrade, GuildManager.Instance.GetGuildStoreLevel()).ToString(), 
                                         GuildManager.Instance.GetGuildStoreLevel().ToString(),
                                        SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildStoreItemNum, GuildManager.Instance.GetGuildStoreLevel()-1).ToString(),
                                         (GuildManager.Instance.GetGuildStoreLevel()+1).ToString(),
                                        SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildStoreItemNum, GuildManager.Instance.GetGuildStoreLevel()).ToString(),
                                        };
                    MessageBox.Show("ShopUpgrade", "ShopUpgradeTip", args, null, OnClickOkCallBack, null, true);
                }
            }
            else
            {
                UIFontEffectManager.AddFontEffect("NotEnoughGuildLevel");
            }
        }
        else
        {
            UIFontEffectManager.AddFontEffect("NotEnoughAuthority");
        }
    }

    /// <summary>
    /// Sends the upgrade request after confirmation. The new level returns as a
    /// Refresh_Guild_Store_Level event, which calls RefreshGuildStoreLevel.
    /// </summary>
    private void OnClickOkCallBack(object[] args)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GuildStoreUpgrade();
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou.Invoke(true);
            }
        }
    }

    private void OnClickBtnDonate(GameObject go)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_DONATE_FRAME, null);
    }

    /// <summary>
    /// Runs every second. RefrehsHour holds the seconds left until the next refresh and is
    /// decremented on each tick while it is non-negative; 3725 becomes 3724 and shows "01:02:04".
    /// Once it is below zero, one list request is sent, and no more until a server reply sets a
    /// non-negative value.
    /// </summary>
    private void UpdateTime()
    {
        if (GuildStoreManage.Instance.RefrehsHour >= 0)
        {
            isAutoRefresh = false;
            GuildStoreManage.Instance.RefrehsHour--;
            string stime = string.Empty;

            int h = GuildStoreManage.Instance.RefrehsHour / 3600;
            int m = (GuildStoreManage.Instance.RefrehsHour % 3600) / 60;
            int s = ((GuildStoreManage.Instance.RefrehsHour % 3600) % 60);
            // On the tick from 0 to -1 the remainder is -1, so it is clamped and the label shows
            // "00:00:00".
            if (s < 0)
                s = 0;

            stime = (h < 10 ? ("0" + h.ToString()) : h.ToString()) + ":" + (m < 10 ? "0" + m.ToString() : m.ToString()) + ":" + (s < 10 ? ("0" + s.ToString()) : s.ToString());
            lab_Countdown.Key = "GuildStoreNextRefreshTime";
            lab_Countdown.RepacleText = new string[] { stime };
        }
        else
        {
            if (!isAutoRefresh)
            {
                isAutoRefresh = true;
                if (Game.Instance.NetWorkOk())
                {
                    NetLogic.Instance.GetGuildStoreItemList();
                    if (GlobalTools.Instance.onShaLou != null)
                    {
                        GlobalTools.Instance.onShaLou.Invoke(true);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Called after a purchase reply. Marks every slot holding that item id as bought.
    /// </summary>
    public void RefreshItem(int itemID)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].m_GuildShowItem != null)
            {
                if ((int)slots[i].m_GuildShowItem.baseItem.uid == itemID)
                {
                    slots[i].SetBuyBtnState(1);
                }
            }
        }
    }
}
