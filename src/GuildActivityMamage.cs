/*
 * Keeps the player's guild mission state in one shared instance, created on first use, and updates
 * it from game events. Opening the activity screen copies fields out of a server dictionary and
 * shows the frame. Refresh events either change the reward fields or rewrite the whole mission,
 * then recompute a flag for the guild button and redraw the activity frame. Claiming a reward
 * clears the current mission. The lookups below read a configured ring count and an item's icon
 * and description from the item table.
 */
using Lite.Guild;
using System.Collections.Generic;
/// <summary>
/// Plain holder for the current mission; the event handler overwrites its fields without checking
/// them.
/// </summary>
public class GuildActivityInfo
{
    public int m_MissionStep;
    public int m_MissionID;
    public int m_TargetState;
    public int m_RewardLevel;
    public int m_IsGetAllReward;
    public byte m_MissionWardStatus;
}
public class GuildActivityMamage
{
    private static GuildActivityMamage mInstance;
    public GuildActivityInfo m_GuildActivityInfo;
    public static GuildActivityMamage Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GuildActivityMamage();
            }
            return GuildActivityMamage.mInstance;
        }
    }
    public void OnGameEventHander(GameEventArgs args)
    {
        // Every case assumes args.args holds values boxed with exactly the types cast below; an
        // int unboxed as byte, or a byte as int, throws InvalidCastException.
        switch (args.Type)
        {
            case GameETypes.Open_Guild_Activity_UI:
                // The first argument is a byte-keyed dictionary whose values are themselves
                // byte-keyed dictionaries of mission fields.
                Dictionary<byte, object> dic = (Dictionary<byte, object>)args.args[0];
                if (GuildActivityMamage.Instance.m_GuildActivityInfo == null)
                {
                    GuildActivityMamage.Instance.m_GuildActivityInfo = new GuildActivityInfo();
                }
                // Each entry overwrites the same fields, so when several are sent only the last
                // one enumerated remains; an empty dictionary keeps the previous values and still
                // opens the screen.
                foreach (var item in dic.Values)
                {
                    Dictionary<byte, object> dic1 = (Dictionary<byte, object>)item;
                    GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionID = (int)dic1[37];
                    GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionStep = (byte)dic1[40];
                    GuildActivityMamage.Instance.m_GuildActivityInfo.m_RewardLevel = (byte)dic1[39];
                    GuildActivityMamage.Instance.m_GuildActivityInfo.m_TargetState = (int)dic1[38];
                    GuildActivityMamage.Instance.m_GuildActivityInfo.m_IsGetAllReward = (byte)dic1[46];
                    GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionWardStatus = (byte)dic1[56];
                }
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_ACTIVITY_REAME, null);
                break;
            case GameETypes.Refresh_Guild_Mission:
                if (args.args != null)
                {
                    // The first argument is a byte cast to the guild event enum that picks the
                    // kind of change; any other kind, or null args, goes straight to the flag
                    // update below.
                    switch ((Lite.Guild.GuildEventEnum)(byte)args.args[0])
                    {
                        case GuildEventEnum.UpMissionReward:
                            // Only the mission ID and reward level change here; the step, target
                            // and reward flags keep their old values.
                            if (m_GuildActivityInfo != null)
                            {
                                m_GuildActivityInfo.m_MissionID = (int)args.args[1];
                                m_GuildActivityInfo.m_RewardLevel = (int)args.args[2];
                            }
                            GuildActivityFrame.Instance.Refresh_Gold_Gem_Cont();
                            break;
                        case GuildEventEnum.UpdateMissionState:
                            // Mode 1 replaces all six fields from arguments 2 to 7. Mode 2 sets a
                            // new step, zeroes the ID, reward level and target, and reads the two
                            // reward flags from arguments 3 and 4. Any other mode changes nothing.
                            if (GuildActivityMamage.Instance.m_GuildActivityInfo == null)
                            {
                                GuildActivityMamage.Instance.m_GuildActivityInfo = new GuildActivityInfo();
                            }
                            if ((int)args.args[1] == 1)
                            {
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionID = (int)args.args[2];
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionStep = (int)args.args[3];
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_RewardLevel = (int)args.args[4];
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_TargetState = (int)args.args[5];
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_IsGetAllReward = (int)args.args[6];
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionWardStatus = (byte)args.args[7];
                            }
                            else if ((int)args.args[1] == 2)
                            {
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionStep = (int)args.args[2];
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionID = 0;
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_RewardLevel = 0;
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_TargetState = 0;
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_IsGetAllReward = (int)args.args[3];
                                GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionWardStatus = (byte)args.args[4];
                            }
                            break;
                    }
                }
                // The flag is true when either the ward status or the all-reward flag equals 1;
                // for example, status 0 with all-reward 1 still gives true.
                bool flag = false;
                if (GuildActivityMamage.Instance.m_GuildActivityInfo == null)
                {
                    flag = false;
                }
                else if (GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionWardStatus == 1)
                {
                    flag = true;
                }
                else if (GuildActivityMamage.Instance.m_GuildActivityInfo.m_IsGetAllReward == 1)
                {
                    flag = true;
                }
                    if (GuildManager.Instance.onRefreshGuildBtnSub != null)
                {
                    GuildManager.Instance.onRefreshGuildBtnSub(flag);
                }
                if (GuildActivityFrame.Instance != null)
                {
                    GuildActivityFrame.Instance.RefreshFrame();
                }
                break;
            case GameETypes.Get_Guild_Mission_Reward:
                // Claiming resets the mission to a bare step with no ID, level or target, takes
                // the new all-reward flag, updates the claim button and passes false to the guild
                // button callback.
                GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionStep = (int)args.args[0];
                GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionID = 0;
                GuildActivityMamage.Instance.m_GuildActivityInfo.m_RewardLevel = 0;
                GuildActivityMamage.Instance.m_GuildActivityInfo.m_TargetState = 0;
                GuildActivityMamage.Instance.m_GuildActivityInfo.m_IsGetAllReward = (int)args.args[1];
                GuildActivityFrame.Instance.SetGetBtnStarte();
                if (GuildManager.Instance.onRefreshGuildBtnSub!=null)
                {
                    GuildManager.Instance.onRefreshGuildBtnSub(false);
                }
                break;
        }
        // Runs after every event type, including ones this switch does not handle, and always
        // passes false.
        if (GlobalTools.Instance.onShaLou!=null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
    }
    /// <summary>
    /// Returns 0 when the configured ring count is -1, otherwise that count; the coefficient is
    /// read twice.
    /// </summary>
    public int GetTaskTotalRings()
    {
        int result = 0;
        if ((int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildTaskRings, 0) != -1)
        {
            result = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildTaskRings, 0);
        }
        return result;
    }
    /// <summary>
    /// Both lookups return an empty string, rather than throwing, for an item ID missing from the
    /// item table.
    /// </summary>
    public string GetGuildTaskGiftIcon(int itemID)
    {
        string result = string.Empty;
        if (itemconfig.dic.ContainsKey(itemID))
        {
            result=itemconfig.dic[itemID].iconName;
        }
        return result;
    }
    public string GetGuildTaskGiftDesc(int itemID)
    {
        string result = string.Empty;
        if (itemconfig.dic.ContainsKey(itemID))
        {
            result=itemconfig.dic[itemID].description;
        }
        return result;
    }
}
