/*
 * One reward row of the invite-friends screen: setting Index shows the text of that reward tier
 * (localization key "FriendsAward" + Index).
 */
using UnityEngine;

public class UIFriendsAwardElement : MonoBehaviour
{
    public UILocalize loc_Des;

    int m_Index;

    public int Index
    {
        get { return m_Index; }
        set
        {
            m_Index = value;
            loc_Des.Key = "FriendsAward" + m_Index.ToString();
        }
    }
}
