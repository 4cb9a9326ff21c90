/*
 * Rule frame closed by its button or by Escape when back-key closing is allowed; closing hides the
 * top UI.
 */
using UnityEngine;

public class GuildBlessingRuleFrame:IFrame
{
    #region UI Define
    public UIEventListener btn_Close;
    public UILabel lab_Remake;
    #endregion
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        // Deactivating always reopens the guild blessing frame, so closing this frame returns to
        // it.
        if (!active)
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GET_GUILD_BLESSING_FRAME, null);
        }
    }
    void Start()
    {
        btn_Close.onClick += delegate { OnClose(); };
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
    }
}
