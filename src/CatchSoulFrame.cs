/*
 * Runs the soul-catching screen. Each frame it counts down the time to the next free catch and
 * shows it either as days:hours:minutes:seconds or as ready. It also mirrors the player's splinter
 * count and shows how many VIP free catches are left. ActiveEffect turns on a magic effect, and
 * Update turns it off again after lifeTime seconds. Showing the frame asks the game for the active
 * soul circle, and hiding it turns off automatic catching.
 */
using UnityEngine;
using System;
public class CatchSoulFrame : IFrame
{
    public GameObject m_ActvieEffect;
    /// <summary>
    /// Time.time when ActiveEffect last ran. Update compares against it to expire the effect.
    /// </summary>
    float m_CurrentTime;//capture soul time
    public UILocalize freeCatchNum;
    public UILocalize freeCatchTime;
    public UILabel lb_SoulNum;
    private bool bFirstOpen;
    public float lifeTime = 0.5f;
    protected override void Start()
    {
        m_ActvieEffect.SetActive(false);
        base.Start();
    }
	//triger the magic Effect
	public void ActiveEffect()
	{
		m_ActvieEffect.SetActive( true );
		m_CurrentTime = Time.time;
	}
    protected override void Update()
    {
        base.Update();

        // The countdown label is shown only while the free-catch coefficient is positive.
        // Otherwise it is hidden every frame.
        if (SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Catch_Free) > 0)
        {
            if (SoulManager.MySoulManager.GemLeftTime > 0.0f)
            {
                SoulManager.MySoulManager.GemLeftTime -= Time.deltaTime;
                // Clamping to zero means the next frame takes the ready branch instead of the
                // hidden one. Only a negative starting value hides the label.
                if (SoulManager.MySoulManager.GemLeftTime < 0.0f)
                {
                    SoulManager.MySoulManager.GemLeftTime = 0.0f;
                }
                // Fractions of a second are cut off. For example, 3725.6 seconds becomes 3725 and
                // is shown as 0:1:2:5.
                System.TimeSpan SpanTime = new System.TimeSpan(0, 0, 0, (int)SoulManager.MySoulManager.GemLeftTime);
                freeCatchTime.RepacleText = new string[] { string.Format("{0}:{1}:{2}:{3}", SpanTime.Days, SpanTime.Hours, SpanTime.Minutes, SpanTime.Seconds) };
                freeCatchTime.Key = "CatchSoulFree";
                freeCatchTime.gameObject.SetActive(true);

            }
            else if (SoulManager.MySoulManager.GemLeftTime == 0.0f)
            {
                freeCatchTime.Key = "CatchSoulFreeReady";
                freeCatchTime.gameObject.SetActive(true);
            }
            else
            {
                freeCatchTime.gameObject.SetActive(false);
            }
        }
        else
        {
            freeCatchTime.gameObject.SetActive(false);
        }


        // The effect stays visible for lifeTime seconds after ActiveEffect. With the default of
        // 0.5, a trigger at 10.0 is hidden on the first frame after 10.5.
        if (m_ActvieEffect.activeSelf && (Time.time - m_CurrentTime) > lifeTime)
        {
            m_ActvieEffect.SetActive(false);
			
        }


        string strSoulNum = SoulManager.MySoulManager.m_Splinter.ToString();      
        // The label is written only when the count changes, not every frame.
        if (strSoulNum != lb_SoulNum.text)
        {
            lb_SoulNum.text = strSoulNum;
        }

		if(Hero.MyHero.myRoleData.m_VIPActionTimes != null)
		{
			int freeCatchNums = VIP.dic[Hero.MyHero.myRoleData.mVIPLevel].CatchSoul;
			// A negative remainder is shown as 0. For example, 3 allowed and 5 used gives -2,
			// which displays as 0.
			int resultnums = freeCatchNums - Hero.MyHero.myRoleData.m_VIPActionTimes[5];
			if(resultnums < 0)
			{
				resultnums = 0;
			}
			string strfreeCatchNums = resultnums.ToString();
			
			// By operator precedence, the text is replaced when it is null, or when it holds
			// exactly one entry that differs from the new count.
			if(freeCatchNum.RepacleText == null || freeCatchNum.RepacleText.Length == 1 && freeCatchNum.RepacleText[0] != strfreeCatchNums)
			{
				freeCatchNum.RepacleText = new string[] { strfreeCatchNums };
				freeCatchNum.Key = "CathSoulNumTip";
			}
		}
    }


	protected override void OnActive(bool active)
	{
		base.OnActive ( active );
		
		if(active)
		{
			Game.Instance.GetActiveSoulCircle();
			return;
		}
		
		// This runs only on hide, because the active branch returns first.
		SoulManager.MySoulManager.bAutoCatch = false;
	}
	
}
