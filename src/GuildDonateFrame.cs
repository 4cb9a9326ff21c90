/*
 * Donation screen. It shows how many donations the player has made against the VIP limit, the cost
 * of the next one and the guild money and contribution it gives, and it sends a donate request
 * when the limit allows. Values are redrawn on Start and each time the frame becomes active.
 */
using UnityEngine;


public class GuildDonateFrame : IFrame
{
    public static GuildDonateFrame Instance;
    #region UI Define

    public UIEventListener btn_Close;

    public UIEventListener btn_Donate;
    
	public UILabel lab_Contribution;
    
	public UILabel lab_MyContribution;
    
	public UILabel lab_GuildMoney;
	
	public UILabel lab_TxtNum;
	
	public UILabel lab_GemNum;

    public UISprite spr_btn_BK;

    public UISprite spr_Icon;

    #endregion
    private void Awake()
    {
        Instance = this;
    }
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            RefreshLabelValue();
        }
    }
    void Start()
    {
        btn_Close.onClick += delegate { OnClose(); };
		btn_Donate.onClick += OnClickBtnDonate;
        RefreshLabelValue();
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

    public void RefreshLabelValue()
    {
        // VIP.dic must hold the player's VIP level. At the limit, the button background is dimmed
        // to alpha 38/255.
        if (VIP.dic[Hero.MyHero.RoleLoginData.viplevel].DonationCount == Hero.MyHero.RoleLoginData.guildDonateTime)
        {
            Color color = spr_btn_BK.color;
            color.a = 38f / 255f;
            spr_btn_BK.color = color;
        }
        lab_TxtNum.text = string.Format(Localization.Localize("GuildDonateCount"), Hero.MyHero.RoleLoginData.guildDonateTime, VIP.dic[Hero.MyHero.RoleLoginData.viplevel].DonationCount);
        int count = Hero.MyHero.RoleLoginData.guildDonateTime;
        // The first donation is priced in gold and later ones in diamonds.
        if (Hero.MyHero.RoleLoginData.guildDonateTime == 0)
        {
            spr_Icon.spriteName = "Gold";
        }
        else
        {
            spr_Icon.spriteName = "Diamond";
        }
        // count is the number of the next donation; temp is count divided by 10 rounded up and
        // capped at 5, so 11 gives 2 and 45 gives 5.
        count=count+1;
        
        int temp = (count + 9) / 10;
        if (temp > 5)
        {
            temp = 5;
        }
        int cost = 0;
        // Up to the tenth donation, the first uses coefficient 0 and the others use coefficient 1
        // plus twice the donations made, so with 3 made the cost is coefficient 1 plus 6. Later
        // donations use coefficient temp+1: donations 11 to 20 read index 3, and donation 41
        // onward reads index 6.
        if (count <= 10)
        {
            if (Hero.MyHero.RoleLoginData.guildDonateTime == 0)
            {
                cost = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildDonationGem, 0);
            }
            else
            {
                cost = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildDonationGem, 1) + Hero.MyHero.RoleLoginData.guildDonateTime * 2;
            }
        }
        else
        {
            cost = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildDonationGem, temp + 1);
        }
        lab_GemNum.text = cost.ToString();

        int guildMoney = 0;
        int guildContribut = 0;
        // The first donation gives fixed amounts; later ones scale coefficients 3 and 4 by
        // count+9, so with 2 made the multiplier is 12.
        if (Hero.MyHero.RoleLoginData.guildDonateTime == 0)
        {
            guildMoney = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildDonationShareRatio, 0);
            guildContribut = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildDonationShareRatio, 1);
        }
        else
        {
            guildMoney = (int)(SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildDonationShareRatio, 3) * (count + 9));
            guildContribut = (int)(SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildDonationShareRatio, 4) * (count + 9));
        }
        lab_GuildMoney.text = guildMoney.ToString();
        lab_Contribution.text = guildContribut.ToString();
        lab_MyContribution.text = GuildManager.Instance.GetGuildContribution(Hero.MyHero.RoleId).ToString();
    }

	void OnClickBtnDonate(GameObject go)
    {

        // A request is sent only under the limit and with the network available; the indicator is
        // switched on before sending.
        if (VIP.dic[Hero.MyHero.RoleLoginData.viplevel].DonationCount > Hero.MyHero.RoleLoginData.guildDonateTime)
        {
             if( Game.Instance.NetWorkOk()){
			if (GlobalTools.Instance.onShaLou != null) {
				GlobalTools.Instance.onShaLou(true);
			}
			
			NetLogic.Instance.SendGuildDonate (0);
			}
        }
        else
        {
            UIFontEffectManager.AddFontEffect("NotDonateCount");
        }
    }
}
