/*
 * Shows the guild-war help panel, which closes through CommonUIManager.HideTop from its close
 * button or from Escape when the back-key flag is CLOSE_UI.
 */
using UnityEngine;

public class GuildwarHlelpFrame : IFrame {
    public UIEventListener btn_Close;
    public GameObject baseObj;
    public UILocalize loc_des;
    public GameObject desObj;
    public GameObject huntingRule;

    public override void OnLoad()
    {
        base.OnLoad();
        this.btn_Close.onClick += delegate(GameObject go) 
        {
            this.OnClose();
        };
    }

    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            this.OnClose();
            return;
        }
    }

    private void OnClose()
    {
        CommonUIManager.Instance.HideTop();
    }
}
