/*
 * Keeps the reasons for tips that wait for the next scene entry: the main screen replays the
 * power effect once for a pending DEATH and removes that reason, then ShowQeque shows the tip of
 * every other pending reason (key "GameTip_" + reason) and forgets them.
 */
using System.Collections.Generic;

public class GameTipManager
{
    public enum TIP_RESON
    {
        DEATH,
    }

    private static GameTipManager mInstance;

    public static GameTipManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameTipManager();
            }
            return mInstance;
        }
    }

    private readonly List<TIP_RESON> m_Resons = new List<TIP_RESON>();

    /// <summary>Queues a reason once; the tip waits for the next scene entry.</summary>
    public void AddReson(TIP_RESON reson)
    {
        if (!m_Resons.Contains(reson))
        {
            m_Resons.Add(reson);
        }
    }

    public bool IsContain(TIP_RESON reson)
    {
        return m_Resons.Contains(reson);
    }

    public void RemoveReson(TIP_RESON reson)
    {
        m_Resons.Remove(reson);
    }

    /// <summary>Shows the tip of each pending reason in order and empties the queue.</summary>
    public void ShowQeque()
    {
        foreach (TIP_RESON reson in m_Resons.ToArray())
        {
            UIFontEffectManager.AddFontEffect("GameTip_" + reson.ToString(), null);
        }
        m_Resons.Clear();
    }
}
