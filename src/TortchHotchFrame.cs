/*
 * The event calendar: a tile (UINewTortchHotchElement) per event of the page shown, copied from
 * the template, and the detail strip (UINewTortchHotchBottomDetail) of the chosen tile, whose Join
 * goes on to the event's screen. The page buttons switch HotchpotchManager's page. A tile that
 * changed its sort state raises SortDirt; the tiles are then laid out again by name, which starts
 * with the sort state. Close and the back key close the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class TortchHotchFrame : IFrame
{
    public UIEventListener btn_close;
    public UIEventListener[] btn_Pages;
    public UINewTortchHotchElement m_UINewTortchHotchElement;
    public UINewTortchHotchBottomDetail bottomDetail;

    List<UINewTortchHotchElement> m_List = new List<UINewTortchHotchElement>();

    public override void OnLoad()
    {
        base.OnLoad();
        CloseBy(btn_close);
        for (int i = 0; i < btn_Pages.Length; i++)
        {
            btn_Pages[i].onClick = OnPage;
        }
        m_UINewTortchHotchElement.gameObject.SetActive(false);
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            RefreshFrame();
        }
    }

    void LateUpdate()
    {
        if (!HotchpotchManager.MyHotchpotchManager.SortDirt)
        {
            return;
        }
        HotchpotchManager.MyHotchpotchManager.SortDirt = false;
        List<Transform> items = new List<Transform>();
        foreach (UINewTortchHotchElement ele in m_List)
        {
            if (ele.gameObject.activeSelf)
            {
                items.Add(ele.transform);
            }
        }
        items.Sort(NewActivityCenterFrame.SortByName);
        for (int i = 0; i < items.Count; i++)
        {
            items[i].localPosition = m_UINewTortchHotchElement.transform.localPosition + new Vector3(i * 160, 0, 0);
        }
    }

    void OnPage(GameObject go)
    {
        int page = System.Array.IndexOf(btn_Pages, go.GetComponent<UIEventListener>());
        if (page >= 0)
        {
            HotchpotchManager.MyHotchpotchManager.m_nCurPage = page;
            RefreshFrame();
        }
    }

    /// <summary>
    /// A tile per event of the current page (tiles of earlier pages are reused), then the first
    /// one chosen.
    /// </summary>
    void RefreshFrame()
    {
        int count = HotchpotchManager.MyHotchpotchManager.CurProjects.Count;
        for (int i = 0; i < count; i++)
        {
            if (i == m_List.Count)
            {
                UINewTortchHotchElement ele = Instantiate(m_UINewTortchHotchElement) as UINewTortchHotchElement;
                ele.transform.parent = m_UINewTortchHotchElement.transform.parent;
                ele.transform.localScale = Vector3.one;
                UIEventListener.Get(ele.gameObject).onClick = OnSelectedItem;
                m_List.Add(ele);
            }
            m_List[i].name = m_UINewTortchHotchElement.name;
            m_List[i].gameObject.SetActive(true);
            m_List[i].Index = i;
        }
        for (int i = count; i < m_List.Count; i++)
        {
            m_List[i].gameObject.SetActive(false);
        }
        bottomDetail.gameObject.SetActive(count > 0);
        if (count > 0)
        {
            OnSelectedItem(m_List[0].gameObject);
        }
    }

    void OnSelectedItem(GameObject go)
    {
        UINewTortchHotchElement chosen = go.GetComponent<UINewTortchHotchElement>();
        foreach (UINewTortchHotchElement ele in m_List)
        {
            ele.OnSelectedSelf(ele == chosen);
        }
        bottomDetail.Index = chosen.Index;
    }
}
