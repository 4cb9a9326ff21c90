/*
 * Shows the arena ranking list when activated. One list entry is created for each ArenaWardNum,
 * and each entry is handed its row index so it can fill itself. The content panel then springs to
 * a fixed offset. Closing hides the frame and removes every entry, so the next activation rebuilds
 * the list from scratch.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleRankFrame : IFrame
{
    public UIEventListener btn_CloseWindow;
    public UIDynamicListDragPannel dyContentPanel;

    /// <summary>
    /// Target position that SpringPanel moves the list content to on every activation, at strength
    /// 13.
    /// </summary>
    public Vector3 offset = new Vector3(-121.8024f, 122.7065f, 0);

	private void Start()
	{
		btn_CloseWindow.onClick += (go) => { 
			OnClose();
		};
	}

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            UpdateRankList();
            SpringPanel.Begin(dyContentPanel.gameObject, offset, 13);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }

    void OnClose()
    {
        CommonUIManager.Instance.HideTop();
        // Clearing the entries here keeps Create from adding to rows left over from a previous
        // opening.
        dyContentPanel.RemoveAll();
    }

    void UpdateRankList()
    {
        int count = ArenaManager.MyArenaManager.ArenaWardNum;
        if (count != 0)
        {
            // When the count is zero, no entries are created and the panel keeps whatever it
            // already holds.
            dyContentPanel.Create(count);
            List<GameObject> eles = dyContentPanel.Childs;
            for (int i = 0; i < count; i++)
            {
                GameObject itemObj = eles[i];
                UISimpleRankElement item = itemObj.GetComponent<UISimpleRankElement>();
                // Each entry receives only its index and looks up its own ranking data from that.
                item.m_nIndex = i;
            }
        }
    }


}
