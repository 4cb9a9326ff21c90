/*
 * The blessing screen: how many blessings the player has had and the contribution they give
 * (GuildManager.BlessingTime and ContributionValue), redrawn by RefreshLabel.
 */
using UnityEngine;

public class GetGuildBlessingFrame : IFrame
{
    public static GetGuildBlessingFrame Instance;

    public UIEventListener btn_Close;
    public UILabel lab_BlessingTime;
    public UILabel lab_Contribution;

    void Awake()
    {
        Instance = this;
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

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            RefreshLabel();
        }
    }

    public void RefreshLabel()
    {
        lab_BlessingTime.text = GuildManager.Instance.BlessingTime.ToString();
        lab_Contribution.text = GuildManager.Instance.ContributionValue.ToString();
    }
}
