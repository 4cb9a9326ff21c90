/*
 * Holds one extra item attribute, stores its value in Anti-Cheat obscured fields, and maps its
 * quality tier m_nQuality to a display colour. QualityColor, AttrMax and GetQualityColorHex rank
 * m_nQuality against a top tier of nMaxLv - 1, looked up in ItemQuality.dic by m_nItemLv.
 * EexternColor maps tiers 0 to 3 and everything else directly.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Games.GlobeDefine;

[System.Serializable]
public class ExtraAttr
{
    public ItemAddAttr m_Index;

    public ObscuredFloat Attr = 0;

    public ObscuredInt PureAttr = 0;

    public int m_nItemLv;

    /// <summary>
    /// Writing adds a random fraction between 0.01 and 0.09, and the int cast on read drops it.
    /// Setting 12 stores about 12.05, and reading gives 12 plus PureAttr, so 15 when PureAttr is 3.
    /// </summary>
    public int m_Attr
    {
        get
        {
            return (int)Attr + PureAttr;
        }
        set
        {
            float tempattr = UnityEngine.Random.Range(0.01f, 0.09f);
            Attr = value + tempattr;
        }
    }

  

    public Color EexternColor
    {
        get
        {
            uint c = 0x3BFF22ff;
            if (m_nQuality == 0)
            {
                c = 0x3BFF22ff;
            }
            else if (m_nQuality == 1)
            {
                c = 0x05E5DDff;
            }
            else if (m_nQuality == 2)
            {
                c = 0x8902F1ff;
            }
            else if (m_nQuality == 3)
            {
                c = 0xE98209ff;
            }
            else
            {
                c = 0xFFD700ff;
            }
            
            return NGUIMath.HexToColor(c);
        }
    }

    public Color QualityColor
    {
        get
        {
            uint c = 0xF9F9CFff;
            // An item level missing from the table keeps the default colour. Example with nMaxLv
            // 40, so maxlv is 39: quality 39 gets the top colour, 35 to 38 the second, 25 to 34
            // the third, 10 to 24 the fourth, and 9 or below, or anything above 39, the last.
            if(ItemQuality.dic.ContainsKey(m_nItemLv))
            {
                var maxlv = ItemQuality.dic[m_nItemLv].nMaxLv - 1;
                if( m_nQuality == maxlv )
                {
                    c = 0xFFD700ff;
                }
                else if(m_nQuality < maxlv && m_nQuality > maxlv - 5)
                {
                    c = 0xE98209ff;
                }
                else if (m_nQuality < maxlv && m_nQuality > maxlv - 15)
                {
                    c = 0x8902F1ff;
                }
                else if (m_nQuality < maxlv && m_nQuality > maxlv - 30)
                {
                    c = 0x05E5DDff;
                }
                else
                {
                    c = 0x3BFF22ff;
                }
            }
            return NGUIMath.HexToColor(c);            
        }
    }

    public bool AttrMax
    {
        get
        {
            // True only when the level is in the table and m_nQuality equals nMaxLv - 1 exactly.
            if (ItemQuality.dic.ContainsKey(m_nItemLv))
            {
                var maxlv = ItemQuality.dic[m_nItemLv].nMaxLv - 1;
                if (m_nQuality == maxlv)        
                {
                    return true; 
                }
            }
            return false;
        }
    }



    public string GetQualityColorHex()
    {
        string s = "F9F9CF";
        // Uses the same bands as QualityColor but returns six-digit hex text without alpha. An
        // unknown level keeps the default string.
        if (ItemQuality.dic.ContainsKey(m_nItemLv))
        {
            var maxlv = ItemQuality.dic[m_nItemLv].nMaxLv - 1;
            if (m_nQuality == maxlv)
            {
                s = "FFd700";
            }
            else if (m_nQuality < maxlv && m_nQuality > maxlv - 5)
            {
                s = "E98209";
            }
            else if (m_nQuality < maxlv && m_nQuality > maxlv - 15)
            {
                s = "8902F1";
            }
            else if (m_nQuality < maxlv && m_nQuality > maxlv - 30)
            {
                s = "05E5DD";
            }
            else
            {
                s = "3BFF22";
            }
        }
        return s;
    }
    //把最大的属性转成颜色
    static public string GetMaxQualityColorHex(int quality)
    {
        // The quality argument is not read, so the result is always the top-band hex.
        return "FFD700";
    }

    /// <summary>
    /// The tier compared by every colour member. EexternColor treats every value above 3 as its
    /// last tier.
    /// </summary>
    public int m_nQuality;

}
