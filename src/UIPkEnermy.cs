/*
 * Arena opponent bar for the opponent at mIndex, refreshed every frame. The row hides when mIndex
 * is past the opponent count. It copies icon and name from the opponent data list, and fills the
 * health slider from that opponent's Health component.
 */
using UnityEngine;

public class UIPKEnermy : MonoBehaviour
{
	public UISprite sp_Enermy;
	public UILabel lb_Name;
	public UISlider2 sd_Blood;

	public int mIndex;	// Index of the instance in UI enermy manager.

	public GameObject go_Root;

	Health health;

    void OnAtlasLoaded(UIAtlas atlas, string spriteName)
    {
        sp_Enermy.atlas = atlas;
    }

    void UpdateEnermyInfo()
    {
		// Visibility follows RankOpponents, while the icon and name below come from
		// m_MultiOpponents at the same index.
		if(mIndex >= ArenaManager.MyArenaManager.RankOpponents.Count)
		{
			if(go_Root.activeSelf)
			{
				go_Root.SetActive(false);
			}
			return;
		}
		else
		{
			if(!go_Root.activeSelf)
			{
				go_Root.SetActive(true);
			}
		}

		RoleDataRaw tRD = ArenaManager.MyArenaManager.m_MultiOpponents[mIndex];

		if(sp_Enermy.spriteName != tRD.IconName)
		{
			// The sprite name is set first; OnAtlasLoaded later supplies the atlas holding it.
			sp_Enermy.spriteName = tRD.IconName;
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(sp_Enermy.spriteName, OnAtlasLoaded);
		}
		
		if(lb_Name.text != tRD.RoleName)
		{
			lb_Name.text = tRD.RoleName;
		}

		// The Health component is looked up once and then kept for the life of this bar.
		if(health == null && mIndex < ArenaManager.MyArenaManager.RankOpponents.Count)
		{
			health = ArenaManager.MyArenaManager.RankOpponents[mIndex].GetComponent<Health>();
		}

		if(health != null)
		{
			sd_Blood.Set(health.health, health.maxHealth);
		}
	}

	void Update () 
	{
		UpdateEnermyInfo();
	}
}
