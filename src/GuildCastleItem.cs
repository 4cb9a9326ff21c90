/*
 * One castle entry in the guild war list. It shows a castle's owner, name and icon, and on click
 * stores the castle as selected and hands it to the frame through a delegate.
 */
using UnityEngine;


public class GuildCastleItem:MonoBehaviour
{
    public delegate void ResetGuildWarFrameBottomHandle(GuildCastle guildCastle);

    public UILabel lb_minename;
    public UILabel lb_guildname;
    public UILabel lb_award;
    public UIEventListener btn;
    public UISprite sp_award;
    public GuildCastle GuildCastle;
    public GameObject lb_closed;
    public GameObject opengroup;
    public UISprite sp_castleicon;
    public ResetGuildWarFrameBottomHandle OnResetGuildWarFrameBottom;
	// Use this for initialization
	void Start () 
    {
        // Assignment replaces any click handler already on the listener.
        btn.onClick = OnOpenMine;
    }
    public void ResetItem()
    {
        if (this.GuildCastle != null)
        {
            if(this.GuildCastle.m_bIsOpen)
            {
                //开放
                opengroup.SetActive(true);
                lb_closed.SetActive(false);
                NGUITools.GrayGameObject(gameObject, false);
                // An owner ID of -1 means no guild holds the castle.
                lb_guildname.text = this.GuildCastle.m_nGuildID != -1 ? this.GuildCastle.m_GuildName : Localization.Localize("NoOwnerCastle");
                lb_minename.text = Localization.Localize(this.GuildCastle.m_CastleName);
            }
            else
            {
                opengroup.SetActive(false);
                // A closed castle hides the open group and shows the closed label.
                lb_closed.SetActive(true);
                NGUITools.GrayGameObject(gameObject, true);
                
            }

            string spname = this.GuildCastle.m_CastleIcon;
            // The atlas lookup runs only when the sprite differs; the callback sets the atlas
            // before the sprite name.
            if (sp_castleicon.spriteName != spname)
            {
                GameConfig.Instance.IconSet.FindAtlasBySpriteName(spname, OnCastleIconLoased);
            }
        }
    }
    void OnOpenMine(GameObject go)
    {
        // The castle ID is stored only when a handler is subscribed.
        if(OnResetGuildWarFrameBottom!=null)
        {
            GuildPKManager.MyManager.CastleID = this.GuildCastle.m_nID;
            OnResetGuildWarFrameBottom(this.GuildCastle);
        }
    }
    private void OnRewardIconLoased(UIAtlas atlas, string spName)
    {
        sp_award.atlas = atlas;
        sp_award.spriteName = spName;
    }

    private void OnCastleIconLoased(UIAtlas atlas, string spName)
    {
        sp_castleicon.atlas = atlas;
        sp_castleicon.spriteName = spName;
    }
}
