/*
 * Shows one reward of a helper reward tier, identified by lv and slot, as a count label and an
 * icon. Both come from AssistantManager each time UpdateShow is called.
 */
using UnityEngine;

public class UIHelpSlot : MonoBehaviour 
{
    // 獎勵的個數
    public UILabel lb_num;

    // 獎勵物件 ICON
    public UISprite icon;
    public int lv;
    public int slot;

    public void UpdateShow()
    {
        int iNum = AssistantManager.MyAssistantManager.GetAssistantAwardNum(lv, slot);
        if (iNum.ToString() != lb_num.text)
        {
            // Only counts above one are labelled; a count of 1 or less clears the text.
            if (iNum > 1)
            {
                lb_num.text = iNum.ToString();
            }
            else
            {
                lb_num.text = string.Empty;
            }
        }


        string sIcon = AssistantManager.MyAssistantManager.GetAssistantAwardIcon(lv, slot);

        // The lookup reports back through OnIconLoaded, which hides the icon when no sprite name
        // comes back.
        if (sIcon != icon.spriteName)
        {
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(sIcon, OnIconLoaded);
        }
    }

    private void OnIconLoaded(UIAtlas atlas, string szName)
    {
        if (string.IsNullOrEmpty(szName))
        {
            icon.gameObject.SetActive(false);
        }
        else
        {
            icon.gameObject.SetActive(true);
            icon.atlas = atlas;
            icon.spriteName = szName;
        }
    }
}
