/*
 * Drives one event tile in the list. Setting Index only raises a flag. The next LateUpdate reads
 * the icon, name, time and level from HotchpotchManager, then sets the background by the current
 * page, the greyed state and the reward button. Finally it renames the GameObject by sort state
 * and marks the list for resorting.
 */
using UnityEngine;

public class UINewTortchHotchElement : MonoBehaviour
{
    public UISprite sp_Icon;
    public UISprite sp_BkIcon;
    public UISprite sp_SelectedSide;
    public UISprite sp_GroundSide;

    public Transform cd_BK;
    public UILabel lb_Time;

    public UILabel lb_Level;

    public UILocalize loc_Name;

    public UIEventListener btn_gift;

    /// <summary>
    /// CheckEnable sets this on each refresh. CheckGift runs after it, so a collectable reward can
    /// replace that state with Gift.
    /// </summary>
    TortchHotchEleSortType _eSortState = TortchHotchEleSortType.Disable;

    public TortchHotchEleSortType SortState
    {
        get
        {
            return _eSortState;
        }
    }

    int m_Index = 0;

    bool bUpdateIndex = false;

    public int Index
    {
        get
        {
            return m_Index;
        }
        set
        {
            m_Index = value;
            bUpdateIndex = true;
        }
    }

    void LateUpdate()
    {
        if (bUpdateIndex == false)
            return;

        bUpdateIndex = false;

        string strIcon = HotchpotchManager.MyHotchpotchManager.GetProjIcon(m_Index);
        // An atlas lookup happens only when the icon name changes.
        if (strIcon != sp_Icon.spriteName)
        {
            sp_Icon.spriteName = strIcon;
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(strIcon, OnIconLoaded);
        }

        loc_Name.Key = HotchpotchManager.MyHotchpotchManager.GetProjName(m_Index);

        lb_Time.text = HotchpotchManager.MyHotchpotchManager.GetProjTimeString(m_Index);

        // The localized "Level" text is joined directly to the limit with no space in between.
        lb_Level.text = Localization.instance.Get("Level") + HotchpotchManager.MyHotchpotchManager.GetProjLimitLev(m_Index);

        UpdateBkIconColor();
        CheckEnable();
        CheckGift();
        ChangeNameBySortState();
    }

    void OnIconLoaded(UIAtlas atlas, string spriteName)
    {
        sp_Icon.atlas = atlas;
    }

    void ChangeNameBySortState()
    {
        // Prefixes the numeric sort state. For example, state 2 on an object named "Tile" gives
        // "2_Tile"; each refresh adds a further prefix to the current name. SortDirt asks
        // HotchpotchManager to reorder the tiles.
        gameObject.name = (int)_eSortState + "_" + gameObject.name;
        HotchpotchManager.MyHotchpotchManager.SortDirt = true;
    }

    void CheckEnable()
    {
        int eLvState = HotchpotchManager.MyHotchpotchManager.IsOpen_CheckLevel(m_Index);
        int eTimeState = HotchpotchManager.MyHotchpotchManager.IsOpen_CheckTime(m_Index);
        // A level result other than 2, or a time result of 0, disables the tile. Level 2 with time
        // 1 gives the half state, and level 2 with time 2 the full state. Any other combination
        // leaves the previous look and sort state in place.
        if (eLvState != 2 ||
            eTimeState == 0)
        {
            OnStateDisable();
        }
        else if (eLvState == 2 &&
            eTimeState == 1)
        {
            OnStateHalfEnable();
        }
        else if (eLvState == 2 &&
            eTimeState == 2)
        {
            OnStateEnable();
        }
    }

    void CheckGift()
    {
        // The button is hidden and its handler cleared first, so it shows only for the event kinds
        // checked below.
        btn_gift.gameObject.SetActive(false);
        btn_gift.onClick = null;
        if (HotchpotchManager.MyHotchpotchManager.GetProjIsWorldBoss(m_Index))
        {
            bool bGift = WorldBossManager.MyWorldBossManager.m_bIsCanGetReward;
            if (bGift)
            {
                _eSortState = TortchHotchEleSortType.Gift;
            }
            btn_gift.gameObject.SetActive(bGift);
            // For a world boss, the handler is attached even when no reward is ready; the button
            // just stays hidden.
            btn_gift.onClick += WorldBossObtainGift;
        }
        else if (HotchpotchManager.MyHotchpotchManager.GetProjIsYongZheTiaoZhanSai(m_Index))
        {
            // The clear reward takes precedence. The rank reward is offered only when the clear
            // reward cannot be collected.
            bool bGift = ArenaManager.MyArenaManager.m_ClearGift == GiftStatus.Gift_CanGet;
            if (bGift)
            {
                _eSortState = TortchHotchEleSortType.Gift;
                btn_gift.gameObject.SetActive(bGift);
                btn_gift.onClick += PKObtainGift;
            }
            else
            {
                bGift = ArenaManager.MyArenaManager.m_RankGift == GiftStatus.Gift_CanGet;
                if (bGift)
                {
                    _eSortState = TortchHotchEleSortType.Gift;
                    btn_gift.gameObject.SetActive(bGift);
                    btn_gift.onClick += PKObtainRankGift;
                }
            }
        }
    }

    void WorldBossObtainGift(GameObject go)
    {
        WorldBossManager.MyWorldBossManager.ApplyGetMyWorldBossAward();
		
        // Hides the button at once and requests a refresh in the next LateUpdate, so the tile
        // re-reads the manager's state afterwards.
        btn_gift.gameObject.SetActive(false);
        bUpdateIndex = true;
    }

    void PKObtainGift(GameObject go)
    {
        ArenaManager.MyArenaManager.ApplyGetChallengeGift((int)GiftType.Gift_Clear, 0);
        btn_gift.gameObject.SetActive(false);
        bUpdateIndex = true;
    }

    void PKObtainRankGift(GameObject go)
    {
        ArenaManager.MyArenaManager.ApplyGetChallengeGift((int)GiftType.Gift_Rank, 0);
        btn_gift.gameObject.SetActive(false);
        bUpdateIndex = true;
    }

    void UpdateBkIconColor()
    {
        // Pages other than 0 to 2 keep the previous background sprite.
        switch (HotchpotchManager.MyHotchpotchManager.m_nCurPage)
        {
            case 0:
                sp_BkIcon.spriteName = "hd_lv";
                break;
            case 1:
                sp_BkIcon.spriteName = "hd_hong";
                break;
            case 2:
                sp_BkIcon.spriteName = "hd_zi";
                break;
            default:
                break;
        }
    }

    void OnStateEnable()
    {
        lb_Level.gameObject.SetActive(false);

        // The time label moves up to y 70 in white; the half and disabled states put it at y 10 in
        // red.
        Vector3 pos = lb_Time.transform.localPosition;
        pos.y = 70f;
        lb_Time.transform.localPosition = pos;
        lb_Time.color = Color.white;

        NGUITools.GrayGameObject(cd_BK.gameObject, false);
        NGUITools.GrayGameObject(sp_Icon.gameObject, false);
        _eSortState = TortchHotchEleSortType.Enable;
    }

    void OnStateDisable()
    {
        lb_Level.gameObject.SetActive(true);
        lb_Level.color = Color.red;

        lb_Time.gameObject.SetActive(true);
        Vector3 pos = lb_Time.transform.localPosition;
        pos.y = 10f;
        lb_Time.transform.localPosition = pos;

        lb_Time.color = Color.red;
        NGUITools.GrayGameObject(cd_BK.gameObject, true);
        NGUITools.GrayGameObject(sp_Icon.gameObject, true);
        _eSortState = TortchHotchEleSortType.Disable;
    }

    void OnStateHalfEnable()
    {
        lb_Level.gameObject.SetActive(true);
        lb_Level.color = Color.red;

        lb_Time.gameObject.SetActive(true);
        Vector3 pos = lb_Time.transform.localPosition;
        pos.y = 10f;
        lb_Time.transform.localPosition = pos;

        lb_Time.color = Color.red;
        // Unlike the disabled state, the half state keeps the background in colour and greys only
        // the icon.
        NGUITools.GrayGameObject(cd_BK.gameObject, false);
        NGUITools.GrayGameObject(sp_Icon.gameObject, true);
        _eSortState = TortchHotchEleSortType.HalfEnable;
    }

    public void OnSelectedSelf(bool bSelect)
    {
        // Exactly one of the two frames is shown: the selected frame when bSelect is true, the
        // ground frame otherwise.
        sp_SelectedSide.gameObject.SetActive(bSelect);
        sp_GroundSide.gameObject.SetActive(!bSelect);
    }
}
