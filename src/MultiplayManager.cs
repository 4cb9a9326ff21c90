/*
 * The room the player is in: its data, its other members and whether this client is the room's
 * master. The connection code queues multiplayer events (MPETypes) from any thread with
 * AddNewEvent; UpdateEvent, which NetworkController calls each tick, raises them in order through
 * onMPEvent. BoardcastSyncEvent hands each server event that NetworkController takes from
 * EventDataQueue to the handler registered in NetLogic for its code.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class MultiplayManager
{
    public delegate void OnMPEventHandler(MPEventArgs args);

    private static MultiplayManager instance;

    public static MultiplayManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MultiplayManager();
            }
            return instance;
        }
    }

    public event OnMPEventHandler onMPEvent;

    private readonly Queue<MPEventArgs> m_Events = new Queue<MPEventArgs>();

    /// <summary>The room's other members (the local player is not among them).</summary>
    public List<Player> MembersInRoom = new List<Player>();

    /// <summary>Set when this client created the room, or leads the team whose copy it is.</summary>
    public bool IsMaster;

    /// <summary>The local player's number in the room (his place in the team), -1 outside one.</summary>
    public int MyPlayerId = -1;

    public MPRoomData m_RoomData = new MPRoomData();

    /// <summary>Kind of the room's scene; the main scene until a room says otherwise.</summary>
    public SCENETYPE m_SceneType = SCENETYPE.SCENETYPE_MAIN;

    /// <summary>The last match found: room id, master option and time-out (ms).</summary>
    public string m_MatchRoomID = string.Empty;
    public string m_PVPMasterOpt = string.Empty;
    public int m_MatchTimeoutMs;

    public void AddNewEvent(MPETypes type, object[] args)
    {
        MPEventArgs item = new MPEventArgs();
        item.Type = type;
        item.args = args;
        lock (m_Events)
        {
            m_Events.Enqueue(item);
        }
    }

    /// <summary>Raises every queued event in order; one queued by a handler waits for the next call.</summary>
    public void UpdateEvent()
    {
        MPEventArgs[] pending;
        lock (m_Events)
        {
            pending = m_Events.ToArray();
            m_Events.Clear();
        }
        foreach (MPEventArgs e in pending)
        {
            if (onMPEvent != null)
            {
                onMPEvent(e);
            }
        }
    }

    /// <summary>
    /// One server event, on the main thread: the handler registered for it with
    /// NetLogic.RegisterEvent runs; an event nobody registered is only logged.
    /// </summary>
    public void BoardcastSyncEvent(EventData evt)
    {
        NetLogic.Instance.OnServerEvent(evt);
    }

    /// <summary>Adds a member, replacing one with the same actor number.</summary>
    public void AddPlayer(Player player)
    {
        for (int i = 0; i < MembersInRoom.Count; i++)
        {
            if (MembersInRoom[i].PlayerID == player.PlayerID)
            {
                MembersInRoom[i] = player;
                return;
            }
        }
        MembersInRoom.Add(player);
    }

    /// <summary>The member at index, or null when there is none.</summary>
    public Player GetPlayerByIndex(int index)
    {
        if (index < 0 || index >= MembersInRoom.Count)
        {
            return null;
        }
        return MembersInRoom[index];
    }

    public void SetRoomInfo(int roomID, string roomName, int sceneID, SCENETYPE sceneType)
    {
        m_RoomData = new MPRoomData();
        m_RoomData.RoomID = roomID;
        m_RoomData.RoomName = roomName;
        m_RoomData.SceneID = sceneID;
        m_SceneType = sceneType;
    }

    /// <summary>The room is left: no other members, not its master, no number, the main scene.</summary>
    public void LeaveRoom()
    {
        MembersInRoom.Clear();
        IsMaster = false;
        MyPlayerId = -1;
        SetRoomInfo(0, string.Empty, 0, SCENETYPE.SCENETYPE_MAIN);
    }

    public void SetMatchRoom(string roomID, string pvpMasterOpt, int timeoutMs)
    {
        m_MatchRoomID = roomID;
        m_PVPMasterOpt = pvpMasterOpt;
        m_MatchTimeoutMs = timeoutMs;
    }
}
