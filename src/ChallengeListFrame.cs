/*
 * Shows the ranked player list for a challenge. Each activation rebuilds the dynamic panel with
 * one row per player from CopyManager, numbered from 1. On the next LateUpdate the panel's scroll
 * position is reset once. The close button and the back key, while the flag is CLOSE_UI, hide the
 * top frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeListFrame : IFrame
{
    public UIEventListener btn_Close;
    public UILocalize loc_Title;
    public UIDynamicListDragPannel dyPannel;
    /// <summary>
    /// Set by UpdatePlayerList and cleared in LateUpdate after the panel is reset, so the reset
    /// runs after the new rows exist.
    /// </summary>
    public bool repostion;
    protected override void Start()
    {
        btn_Close.onClick += (GameObject go) =>
            {
                CommonUIManager.Instance.HideTop();
            };
        base.Start();
    }
    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
            OnClose();
    }
    private void OnClose()
    {
        CommonUIManager.Instance.HideTop();
    }
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if(active)
        {
            UpdatePlayerList();
        }
    }
    void LateUpdate()
    {
        if(repostion)
        {
            dyPannel.ResetPosition();
            repostion = false;
        }
    }
    void UpdatePlayerList()
    {
        repostion = true;
        ChallengePlayerInfo[] cpiList = CopyManager.MyCopyManager.GetChallengePlayerList();
        if (cpiList == null)
        {
            // A null list produces an empty panel.
            dyPannel.Create(0);
        }
        else
        {
            dyPannel.Create(cpiList.Length);
            List<GameObject> childs = dyPannel.Childs;
            for (int i = 0; i < cpiList.Length; i++)
            {
                UIChalengeListSlot row = childs[i].GetComponent<UIChalengeListSlot>();
                // Rows are numbered from 1. For example, the first player in the array is shown as
                // 1.
                row.index = i + 1;
                row.CPI = cpiList[i];
            }
        }
    }
}
