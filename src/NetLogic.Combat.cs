/*
 * The combat's requests and the handlers of its replies and events. GetTopList asks for a
 * top list; its reply closes the hourglass and queues Get_Top_List. The monster sync events that
 * a networked copy's master monster raises (NetEventType, MonsterAI's NetSend* methods) reach the
 * other players' copies of that monster here: each handler finds the monster by its id in
 * RegionManager and the target player by its room id, and calls the copy's Sync* method.
 *
 * Layouts: GetTopList sends the list type at key 1; the reply carries the type at key 1 (the
 * rows at the keys the list's screen reads). A monster event's data Hashtable is at key 245, as
 * raised events arrive, with the ParameterCode keys given in NetEventType.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static partial class NetOpCode
{
    public const byte GET_TOP_LIST = 150;
}

public partial class NetLogic
{
    private static readonly bool s_CombatRegistered =
        Register(NetOpCode.GET_TOP_LIST, OnGetTopList)
        && RegisterEvent(NetEventType.LOGIC_MONSTER_ANI_ACT_CHANGE, OnMonsterAniChange)
        && RegisterEvent(NetEventType.LOGIC_MONSTER_SKILL, OnMonsterSkill)
        && RegisterEvent(NetEventType.LOGIC_SERVER_MONSTER_AI_CHANGE, OnMonsterAiChange)
        && RegisterEvent(NetEventType.LOGIC_MONSTER_PATROL_CHANGE, OnMonsterPatrolChange)
        && RegisterEvent(NetEventType.LOGIC_SERVER_NAVAGENT_STOP, OnMonsterNavStop)
        && RegisterEvent(NetEventType.LOGIC_SERVER_NAVAGENT_DEST_CHANGE, OnMonsterNavDest)
        && RegisterEvent(NetEventType.LOGIC_SERVER_CHANGE_TARGET, OnMonsterTargetChange);

    /// <summary>Asks for one top list (GlobalController._TabTopListType).</summary>
    public void GetTopList(int type)
    {
        System.Collections.Generic.Dictionary<byte, object> param = new System.Collections.Generic.Dictionary<byte, object>();
        param.Add((byte)1, type);
        Send(NetOpCode.GET_TOP_LIST, param);
    }

    private static void OnGetTopList(OperationResponse response)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
        if (response.ReturnCode != 0)
        {
            UIFontEffectManager.AddFontEffect(response.DebugMessage);
            return;
        }
        object type;
        response.Parameters.TryGetValue((byte)1, out type);
        Game.Instance.AddNewEvent(GameETypes.Get_Top_List, new object[] { type, response.Parameters });
    }

    /// <summary>The copy of the monster an event is about, with the event's data; null when it is not here.</summary>
    private static MonsterAI SyncedMonster(EventData eventData, out Hashtable ht)
    {
        ht = eventData[(byte)245] as Hashtable;
        if (ht == null || RegionManager.Instance == null || !ht.ContainsKey((byte)ParameterCode.monsterId))
        {
            return null;
        }
        int id = System.Convert.ToInt32(ht[(byte)ParameterCode.monsterId]);
        return RegionManager.Instance.GetMonster(id);
    }

    /// <summary>The player with this room id (RoleData.nPlayerId), null for -1 or none.</summary>
    private static Transform SyncedPlayer(Hashtable ht)
    {
        if (!ht.ContainsKey((byte)ParameterCode.playerId))
        {
            return null;
        }
        int playerId = System.Convert.ToInt32(ht[(byte)ParameterCode.playerId]);
        if (playerId < 0)
        {
            return null;
        }
        foreach (PlayerController pc in PlayerController.m_AllPlayers)
        {
            if (pc != null && pc.mRoleData != null && pc.mRoleData.nPlayerId == playerId)
            {
                return pc.transform;
            }
        }
        return null;
    }

    private static void OnMonsterAniChange(EventData eventData)
    {
        Hashtable ht;
        MonsterAI ai = SyncedMonster(eventData, out ht);
        if (ai != null && ht.ContainsKey((byte)ParameterCode.nowAni))
        {
            ai.SetAnimationStateId(System.Convert.ToInt32(ht[(byte)ParameterCode.nowAni]), true);
        }
    }

    /// <summary>A skill starts on the master: the copy plays its clip unless it already does.</summary>
    private static void OnMonsterSkill(EventData eventData)
    {
        Hashtable ht;
        MonsterAI ai = SyncedMonster(eventData, out ht);
        if (ai != null && ht.ContainsKey((byte)ParameterCode.nowAni))
        {
            ai.SetAnimationStateId(System.Convert.ToInt32(ht[(byte)ParameterCode.nowAni]));
        }
    }

    private static void OnMonsterAiChange(EventData eventData)
    {
        Hashtable ht;
        MonsterAI ai = SyncedMonster(eventData, out ht);
        if (ai != null)
        {
            ai.SyncMonsterAI(ht, SyncedPlayer(ht));
        }
    }

    private static void OnMonsterPatrolChange(EventData eventData)
    {
        Hashtable ht;
        MonsterAI ai = SyncedMonster(eventData, out ht);
        if (ai != null)
        {
            ai.SyncMonsterPatrol(ht);
        }
    }

    private static void OnMonsterNavStop(EventData eventData)
    {
        Hashtable ht;
        MonsterAI ai = SyncedMonster(eventData, out ht);
        if (ai != null)
        {
            ai.SyncNavStopEvent();
        }
    }

    private static void OnMonsterNavDest(EventData eventData)
    {
        Hashtable ht;
        MonsterAI ai = SyncedMonster(eventData, out ht);
        if (ai != null)
        {
            ai.SyncMonsterPos(ht);
        }
    }

    private static void OnMonsterTargetChange(EventData eventData)
    {
        Hashtable ht;
        MonsterAI ai = SyncedMonster(eventData, out ht);
        if (ai != null)
        {
            ai.SyncMonsterTargetEvent(SyncedPlayer(ht));
        }
    }
}
