/*
 * Shows one hero attribute, chosen by type, on dataLabel and recomputes it every frame from the
 * hero's attribute data.
 */
using UnityEngine;

/// <summary>
///  用于简单获取英雄属性的UI显示辅助器
///  用于显示攻击力防御力等简单值
/// </summary>
public class UIGetHeroAttr : MonoBehaviour
{
    // 显示玩家游戏属性
    public UILabel dataLabel;
    public bool isPercent;
    public AttrForUI type;
    public bool m_Update = false;
    
    private void Start()
    {
    }

    // 获取数据
    void Update()
    {
        if (null != dataLabel && Hero.MyHero != null && Hero.MyHero.AttrData != null)
        {
            int tIntAddNo = Hero.MyHero.AttrData.GetUIAttr(type);
            float tValue = (float)tIntAddNo;
            // Percent values arrive as integers scaled by 100 and are printed with two decimals;
            // 1234 shows as 12.34%.
            if (isPercent)
            {
                tValue /= 100;
            }

            string s_value;
            if (isPercent)
            {
                s_value = string.Format("{0:F2}", tValue);
            }
            else
            {
                s_value = string.Format("{0}", tValue);
            }

            if (isPercent)
            {
                s_value += "%";
            }

            // The label is written only when the text differs, so an unchanged value is not
            // reassigned every frame.
            if (dataLabel.text != s_value)
            {
                dataLabel.text = s_value;
            }
        }
    }
}
