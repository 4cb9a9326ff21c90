/*
 * The combat's requests and the handlers of its replies and events. GetTopList asks for a
 * top list; its reply closes the hourglass and queues Get_Top_List. The monster sync events that
 * a networked copy's master monster raises (NetEventType, MonsterAI's NetSend* methods) reach the
 * other players' copies of that monster here: each handler finds the monster by its id in
 * RegionManager and the target player by its room id, and calls the copy's Sync* method.
 *
 * A monster's drop (AskDropItem, in NetLogic.cs) is answered with server event 134, whose items
 * DropFunction lays in the scene where the monster fell; a drop picked up (GetItem) is answered
 * with server event 135, whose gains give the hero the item.
 *
 * Layouts: GetTopList sends the list type at key 1; the reply carries the type at key 1 (the
 * rows at the keys the list's screen reads). A monster event's data Hashtable is at key 245, as
 * raised events arrive, with the ParameterCode keys given in NetEventType; a drop's too (its keys
 * on OnDropItemEvent).
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static partial class NetOpCode
{
    public const byte GET_TOP_LIST = 150;
}

public partial class NetLogic
{
    /// <summary>The copy restarts the clip the master changed to.</summary>
    private static void OnMonsterClipChange(MonsterAI ai, Hashtable ht)
    {
        PlayClip(ai, ht, true);
    }

    /// <summary>The copy plays the skill clip the master started.</summary>
    private static void OnMonsterSkill(MonsterAI ai, Hashtable ht)
    {
        PlayClip(ai, ht, false);
    }

    /// <summary>The copy takes the master's AI state and target.</summary>
    private static void OnMonsterAIChange(MonsterAI ai, Hashtable ht)
    {
        ai.SyncMonsterAI(ht, SyncedPlayer(ht));
    }

    /// <summary>The copy takes the master's patrol state.</summary>
    private static void OnMonsterPatrolChange(MonsterAI ai, Hashtable ht)
    {
        ai.SyncMonsterPatrol(ht);
    }

    /// <summary>The copy stops where the master stopped.</summary>
    private static void OnMonsterNavStop(MonsterAI ai, Hashtable ht)
    {
        ai.SyncNavStopEvent();
    }

    /// <summary>The copy walks to the master's new destination.</summary>
    private static void OnMonsterDestChange(MonsterAI ai, Hashtable ht)
    {
        ai.SyncMonsterPos(ht);
    }

    /// <summary>The copy takes the master's target.</summary>
    private static void OnMonsterTargetChange(MonsterAI ai, Hashtable ht)
    {
        ai.SyncMonsterTargetEvent(SyncedPlayer(ht));
    }

    /// <summary>
    /// A monster's drop (server event 134; its data at key 245, as the robot reads it): the items
    /// dropped (100: a table of item tables, each with its item id at key 1) are laid in the scene
    /// at x and z (82, as the request sent them). A story item, when its kind (101) is above 0, is
    /// picked up at once (102: its item id). The copy's monsters await one answer less.
    /// </summary>
    private static void OnDropItemEvent(EventData eventData)
    {
        MonsterCreator creator = CopyManager.MyCopyManager.m_MonsterCreator;
        creator.m_nDropsAwaited = Math.Max(0, creator.m_nDropsAwaited - 1);
        Hashtable ht = (Hashtable)eventData[(byte)245];
        Hashtable items = (Hashtable)ht[(byte)100];
        float[] place = (float[])ht[(byte)82];
        foreach (System.Collections.DictionaryEntry entry in items)
        {
            Hashtable item = (Hashtable)entry.Value;
            DropFunction.instance.Drop(Convert.ToInt32(item[(byte)1]), new Vector3(place[0], 0f, place[1]));
        }
        if (IntOf(ht[(byte)101], 0) > 0)
        {
            Instance.GetItem(E_ItemType.STORY_ITEM, IntOf(ht[(byte)102], 0));
        }
    }

    /// <summary>
    /// An item picked up (server event 135): the item comes in its gains (GainKey), which are taken
    /// before this handler; nothing more is to be done.
    /// </summary>
    private static void OnGetItemEvent(EventData eventData)
    {
    }

    /// <summary>
    /// Picks up an item (raised event 135, as the robot sends it): how it is got at key 2 (byte,
    /// E_ItemType), its item id at key 1. The item arrives as server event 135.
    /// </summary>
    public void GetItem(E_ItemType getType, int itemID)
    {
        Hashtable data = new Hashtable();
        data.Add((byte)2, (byte)getType);
        data.Add((byte)1, itemID);
        Raise(NetEventCode.GET_ITEM, data);
    }

    /// <summary>Asks for one top list (GlobalController._TabTopListType).</summary>
    public void GetTopList(int type)
    {
        System.Collections.Generic.Dictionary<byte, object> param = new System.Collections.Generic.Dictionary<byte, object>();
        param.Add((byte)1, type);
        Send(NetOpCode.GET_TOP_LIST, param);
    }

    private static void OnGetTopList(OperationResponse response)
    {
        ShaLou(false);
        if (response.ReturnCode != 0)
        {
            UIFontEffectManager.AddFontEffect(response.DebugMessage);
            return;
        }
        object type;
        response.Parameters.TryGetValue((byte)1, out type);
        Game.Instance.AddNewEvent(GameETypes.Get_Top_List, new object[] { type, response.Parameters });
    }

    /// <summary>
    /// Registers a monster sync event: sync gets the copy of the monster the event is about, with
    /// the event's data, when that monster is here.
    /// </summary>
    private static void RegisterMonsterEvent(byte eventCode, Action<MonsterAI, Hashtable> sync)
    {
        RegisterEvent(eventCode, delegate(EventData eventData)
        {
            Hashtable ht = eventData[(byte)245] as Hashtable;
            if (ht == null || RegionManager.Instance == null || !ht.ContainsKey((byte)ParameterCode.monsterId))
            {
                return;
            }
            MonsterAI ai = RegionManager.Instance.GetMonster(Convert.ToInt32(ht[(byte)ParameterCode.monsterId]));
            if (ai != null)
            {
                sync(ai, ht);
            }
        });
    }

    /// <summary>The player with this room id (RoleData.nPlayerId), null for -1 or none.</summary>
    private static Transform SyncedPlayer(Hashtable ht)
    {
        if (!ht.ContainsKey((byte)ParameterCode.playerId))
        {
            return null;
        }
        int playerId = Convert.ToInt32(ht[(byte)ParameterCode.playerId]);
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

    /// <summary>
    /// The copy plays the master's clip: restarted (a clip change), or unless it already plays it
    /// (a skill starting).
    /// </summary>
    private static void PlayClip(MonsterAI ai, Hashtable ht, bool restart)
    {
        if (ht.ContainsKey((byte)ParameterCode.nowAni))
        {
            ai.SetAnimationStateId(Convert.ToInt32(ht[(byte)ParameterCode.nowAni]), restart);
        }
    }
}
