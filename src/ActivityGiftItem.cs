/*
 * One reward tier of the multi-pack screen: Set shows the tier's description, icon and claim button
 * by its gift state. Clicking the tile selects the tier (its items show below); the claim button
 * asks for the gift when it can be claimed. HideBtn hides the claim button (equipment-store
 * activities).
 */
using UnityEngine;

public class ActivityGiftItem : MonoBehaviour
{
    public UILocalize loc_des;
    public UISprite sp_icon;
    public UIEventListener btn;
    public UILocalize loc_btn;
    public UISprite sp_bk;
    public UISprite sp_selectbk;

    public SingleActivity m_ac;
    public int Index;
    /// <summary>
    /// Set by the multi-pack screen on the clones it makes; not part of the prefab.
    /// </summary>
    [System.NonSerialized]
    public MultiPackFrame m_MultiPackFrame;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnSelect;
        btn.onClick += OnObtain;
    }

    void OnSelect(GameObject go)
    {
        if (m_MultiPackFrame != null)
        {
            m_MultiPackFrame.SetItems(Index);
        }
    }

    void OnObtain(GameObject go)
    {
        if (m_ac != null && m_ac.m_GetGift[Index] == GiftStatus.Gift_CanGet)
        {
            m_ac.ApplyGetGift(Index);
        }
    }

    public void Set()
    {
        loc_des.Key = m_ac.GetGiftDesc(Index);
        switch (m_ac.m_GetGift[Index])
        {
            case GiftStatus.Gift_None:
                loc_btn.Key = "Obtain";
                Gray = true;
                break;
            case GiftStatus.Gift_Got:
                loc_btn.Key = "Obtained";
                Gray = true;
                break;
            case GiftStatus.Gift_CanGet:
                loc_btn.Key = "Obtain";
                Gray = false;
                break;
        }
        string spriteName = m_ac.GetGiftIcon(Index);
        if (sp_icon.spriteName != spriteName)
        {
            sp_icon.spriteName = spriteName;
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(spriteName, OnIconLoaded);
        }
    }

    public void HideBtn(bool hide)
    {
        btn.gameObject.SetActive(!hide);
    }

    void OnIconLoaded(UIAtlas atlas, string spriteName)
    {
        sp_icon.atlas = atlas;
        sp_icon.spriteName = spriteName;
    }

    /// <summary>
    /// Sets the alpha of the claim button's widgets: 0.15 when true, 1 when false.
    /// </summary>
    bool Gray
    {
        set
        {
            foreach (UIWidget w in btn.gameObject.GetComponentsInChildren<UIWidget>())
            {
                Color c = w.color;
                c.a = value ? 0.15f : 1f;
                w.color = c;
            }
        }
    }
}
