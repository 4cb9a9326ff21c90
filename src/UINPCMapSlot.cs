/*
 * Shows one NPC map entry with a localised name, description and icon; an NGUI click makes
 * NpcManager walk the hero to that NPC.
 */
using UnityEngine;

public class UINPCMapSlot : MonoBehaviour
{
    public UISprite icon;
    public UILocalize loc_Name;
    public UILocalize loc_Des;

    NpcMap m_map;

    public NpcMap map
    {
        set
        {
            // Assigning the same NpcMap again does nothing, so text and icon are not reloaded.
            if (m_map != value)
            {
                m_map = value;
                UpdateShow();
            }
        }
    }



    void OnClick()
    {
        NpcManager.Instance().AutoRunToNpc(m_map.NpcId, true);
    }

    void UpdateShow()
    {
        loc_Name.Key = m_map.NpcName;
        loc_Des.Key = m_map.NpcDesc;
       
        GameConfig.Instance.IconSet.FindAtlasBySpriteName(m_map.Icon, OnIconLoaded);
    }

    void OnIconLoaded(UIAtlas atlas, string szName)
    {
        icon.atlas = atlas;
        icon.spriteName = szName;
    }
}
