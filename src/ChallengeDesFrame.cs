/*
 * Shows a rules panel that closes itself through the UI manager's HideTop, either from its close
 * button or from the back key while the back flag is CLOSE_UI.
 */
using UnityEngine;

public class ChallengeDesFrame : IFrame
{
    public UIEventListener btn_Close;
    public override void OnLoad()
    {
        base.OnLoad();
        btn_Close.onClick += (GameObject go) =>
        {
            CommonUIManager.Instance.HideTop();
        };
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
}
