/*
 * Shows one party member's level, name, health and icon by polling the player at the configured
 * index every frame, and hides all child widgets and colliders when no such player exists or the
 * local hero is in a city.
 */
using UnityEngine;

public class MemberInforScripte : MonoBehaviour {
	
	public UILabel levelLabel;
	
	public UILabel nameLabel;
	
	public UISlider2 hpSlider;
	
	public UISprite icon;
	
	public int index; 
	
	private UIWidget[] ws;
	
	private BoxCollider2D[] boxs;
	
	private bool m_enbaleShow = true;
	
	private void OnClick()
	{
		Player p = MultiplayManager.Instance.GetPlayerByIndex(index);
		NetLogic.Instance.AskOtherPeopleInfo(p.PlayerName);
		
	}
	
	/// <summary>
	/// The cached widgets and colliders are touched only when visibility actually changes, so a
	/// stable state costs nothing per frame; the setter relies on Start having filled both arrays.
	/// </summary>
	private bool EnbaleShow
	{
		set
		{
			if(value!=m_enbaleShow)
			{
				m_enbaleShow=value;
				foreach(UIWidget w in ws)
				{
					w.enabled=m_enbaleShow;
				}
				foreach(BoxCollider2D b in boxs)
				{
					b.enabled=m_enbaleShow;
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		
		ws=gameObject.GetComponentsInChildren<UIWidget>();
		
		boxs=gameObject.GetComponentsInChildren<BoxCollider2D>();
	}
	
	private void OnIconLoaded(UIAtlas atlas,string spName)
	{
		icon.atlas=atlas;
		
		icon.spriteName=spName;
	}
	
	// Update is called once per frame
	void Update () 
	{	
		Player p = MultiplayManager.Instance.GetPlayerByIndex(index);
		if(p==null||Hero.MyHero.InCity)
		{
			EnbaleShow=false;
		}else
		{
			EnbaleShow=true;
			levelLabel.text=Localization.Localize("Lv")+"."+p.myRoleData.Level.ToString();
			nameLabel.text=p.PlayerName;
			hpSlider.Set(p.myRoleData.HP,p.MaxHP);
			// The sprite name is set before the atlas lookup, so later frames see a match and the
			// lookup is requested once per icon change.
			if(icon.spriteName!=p.myRoleData.IconName)
			{
				icon.spriteName=p.myRoleData.IconName;
				GameConfig.Instance.IconSet.FindAtlasBySpriteName(p.myRoleData.IconName,OnIconLoaded);
			}
		}
		
	}
}
