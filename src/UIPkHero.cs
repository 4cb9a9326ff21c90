/*
 * Player status bar for arena fights, refreshed every frame from the hero: icon, name, health,
 * mana and level. Icon and name are rewritten only when they change; the sliders and level are set
 * every frame.
 */
using UnityEngine;

public class UIPKHero : MonoBehaviour
{
	public UISprite sp_Hero;
	public UILabel lb_Name;
	public UISlider2 sd_Blood;
	public UISlider2 sd_MP;
	public UILabel lb_LV;

	void UpdateHeroInfor()
	{
		if(sp_Hero.spriteName != Hero.MyHero.IconName)
		{
			sp_Hero.spriteName = Hero.MyHero.IconName;
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(Hero.MyHero.IconName, OnMyIconLoaded);
        }

		if(lb_Name.text != Hero.MyHero.Name)
		{
			lb_Name.text = Hero.MyHero.Name;
		}

		sd_Blood.Set(Hero.MyHero.HP, Hero.MyHero.MaxHP);

		sd_MP.Set(Hero.MyHero.MP, Hero.MyHero.MaxMP);

		lb_LV.text = Hero.MyHero.Level.ToString();
	}

    /// <summary>
    /// The atlas loads asynchronously, so both atlas and sprite name are set together once it
    /// arrives.
    /// </summary>
    void OnMyIconLoaded(UIAtlas atlas, string spName)
    {
        sp_Hero.atlas = atlas;
        sp_Hero.spriteName = spName;
    }
	void Update () 
	{
		
			UpdateHeroInfor();
		
	}
}
