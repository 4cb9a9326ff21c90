/*
 * The game's connection to the game server (the rest of Game is in Game.cs). Connect opens the
 * peer to GameServerIP (the server that SKBonjour.ApplyLogin chose, connected once the account
 * server let the player in); on connect the game logs in as the robot does (LOGIN), and the
 * login replies (NetLogic.Net.cs) ask for the role list and enter the game with the first role.
 * Service, called at the start of Game.UpdateGameEvent on every NetworkController tick, sends the
 * queued raised events and services the peer, so every listener callback runs on the main
 * thread: replies go to NetLogic's registry, server events to EventDataQueue (NetworkController
 * hands them to MultiplayManager). A connection lost in the game starts a reconnect (bReconnecting,
 * watched by NetworkController); one refused before that shows a dialog.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using UnityEngine;

public partial class Game : IPhotonPeerListener
{
    /// <summary>Application name given to the game server, as the robot gives it.</summary>
    public const string AppName = "LiteLobby";

    /// <summary>Most raised events sent in one Service call; the rest wait for the next.</summary>
    private const int MaxRaisePerService = 50;

    public LitePeer peer;

    /// <summary>True from the server's Connect status until the connection closes.</summary>
    public bool Connected { get; private set; }

    /// <summary>Set once the server has let the hero into the game.</summary>
    public bool InGame { get; private set; }

    public GameStatus m_GameCurStatus = GameStatus.GAME_STATUS_NONE;

    /// <summary>A save asked for while the hero was out of the game, sent on the next entry.</summary>
    private bool m_SavePending;

    /// <summary>The device id sent when an account is created.</summary>
    public static string strUID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    /// <summary>Whether the game is played online (the mode is set when the connection comes up).</summary>
    public bool IsNetGame
    {
        get { return m_GameMode == GameMode.MODE_NET; }
    }

    /// <summary>Whether a request can go to the server now: online and connected.</summary>
    public bool NetWorkOk()
    {
        return IsNetGame && Connected;
    }

    /// <summary>Online play: the server, not the client, decides drops and room events.</summary>
    public bool IsMultiPlayer()
    {
        return IsNetGame;
    }

    /// <summary>In a copy room shared with other players: its monsters are synchronized.</summary>
    public bool IsMultiCopy()
    {
        return IsMultiPlayer() && MultiplayManager.Instance.m_SceneType == SCENETYPE.SCENETYPE_MULTI_COPY;
    }

    /// <summary>
    /// Opens a new session to the game server at GameServerIP. False when a session is already
    /// open or connecting, or the address is not "host:port". The outcome arrives through
    /// OnStatusChanged during Service.
    /// </summary>
    public bool Connect()
    {
        if (peer != null && peer.PeerState != PeerStateValue.Disconnected)
        {
            UTools.__LogInfo("already connected! disconnect first.");
            return false;
        }
        string address = GameServerIP;
        if (peer == null)
        {
            peer = new LitePeer(this, ConnectionProtocol.Udp);
            peer.DebugOut = DebugLevel.ERROR;
        }
        connectTimeOutTimes = DateTime.Now;
        UTools.__LogInfo("IP " + address + " AppName " + AppName);
        if (!peer.Connect(address, AppName))
        {
            m_GameCurStatus = GameStatus.GAME_STATUS_NONE;
            return false;
        }
        m_GameCurStatus = GameStatus.GAME_STATUS_CONNECT_SERVER;
        return true;
    }

    /// <summary>Closes the session and drops the peer (the game is left); nothing is reported back.</summary>
    public void Disconnect()
    {
        if (peer != null)
        {
            peer.Disconnect();
            peer = null;
        }
        Connected = false;
        InGame = false;
        m_GameCurStatus = GameStatus.GAME_STATUS_NONE;
    }

    /// <summary>
    /// Sends the raised events waiting in EventDataQueue, then delivers what the server sent to
    /// the listener methods below and writes the queued operations. Called on the main thread at
    /// the start of every UpdateGameEvent.
    /// </summary>
    public void Service()
    {
        if (peer == null)
        {
            return;
        }
        if (Connected && peer.PeerState == PeerStateValue.Connected)
        {
            RaiseEventData pEventData;
            EventDataQueue.Instance.DeRaiseData(out pEventData);
            int sent = 0;
            while (pEventData != null)
            {
                peer.OpRaiseEvent(pEventData.ID, pEventData.HashData, pEventData.bReliable, 0, EventCaching.DoNotCache, pEventData.sendGroup);
                if (++sent >= MaxRaisePerService)
                {
                    break;
                }
                EventDataQueue.Instance.DeRaiseData(out pEventData);
            }
        }
        peer.Service();
    }

    /// <summary>
    /// reconnect: the old session is dropped and a new one logs in again (the login replies clear
    /// bReconnecting once the game is entered). Otherwise the session is closed, the clock timers
    /// stop, the screens close and the login level is loaded.
    /// </summary>
    public void GoLogin(bool reconnect)
    {
        InGame = false;
        if (reconnect)
        {
            Disconnect();
            Connect();
            return;
        }
        Disconnect();
        bReconnecting = false;
        bIngameOutLine = false;
        NetworkController.m_CheckTime = null;
        NetworkController.bBreak = false;
        if (NetworkController.Instance != null)
        {
            NetworkController.Instance.CancelUpdatetime();
            NetworkController.Instance.CancelRepeattime();
        }
        if (CommonUIManager.Instance != null)
        {
            CommonUIManager.Instance.HideAll(false);
        }
        BundlesController.m_Instance.LoadLevel("RealLogin");
    }

    /// <summary>
    /// Has the server store the hero's role data (online only). Asked for while the hero is not
    /// in the game (a relogin), the save waits for the entry.
    /// </summary>
    public void Save()
    {
        if (NetWorkOk() && InGame)
        {
            NetLogic.Instance.SaveRoleInfo();
        }
        else if (IsNetGame)
        {
            m_SavePending = true;
        }
    }

    /// <summary>Asks for the day's activity points; the reply refreshes the assistant.</summary>
    public void GetActiveCount()
    {
        NetLogic.Instance.GetActiveCount();
    }

    /// <summary>Asks for the soul circle's state; the reply refreshes the soul screen.</summary>
    public void GetActiveSoulCircle()
    {
        NetLogic.Instance.GetActiveSoulCircle();
    }

    public void EnterBossRoom(bool showOtherPlayer)
    {
        NetLogic.Instance.EnterBossRoom(showOtherPlayer);
    }

    public void EnterGuildBossRoom()
    {
        NetLogic.Instance.EnterGuildBossRoom();
    }

    public void EnterGuildGuard()
    {
        NetLogic.Instance.EnterGuildGuard();
    }

    /// <summary>
    /// A match found (reply to MATCH_ROOM): the room, the master option and the time-out are kept
    /// by MultiplayManager and the room is joined; the join reply fills the room's members.
    /// </summary>
    public void IntoMatchRoom(string roomID, string pvpMasterOpt, int timeoutMs)
    {
        MultiplayManager.Instance.SetMatchRoom(roomID, pvpMasterOpt, timeoutMs);
        NetLogic.Instance.JoinRoom(roomID);
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        UTools.__LogInfo("peer: " + message);
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        connectTimeOutTimes = DateTime.Now;
        NetLogic.Instance.OnOperationResponse(operationResponse);
    }

    public void OnEvent(EventData eventData)
    {
        EventDataQueue.Instance.EnEventData(eventData);
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        UTools.__LogInfo("statusCode = " + statusCode);
        connectTimeOutTimes = DateTime.Now;
        switch (statusCode)
        {
            case StatusCode.Connect:
                m_GameMode = GameMode.MODE_NET;
                Connected = true;
                m_GameCurStatus = GameStatus.GAME_STATUS_CONNECTED_SERVER;
                NetLogic.Instance.Login();
                break;
            case StatusCode.Disconnect:
                Connected = false;
                InGame = false;
                m_GameCurStatus = GameStatus.GAME_STATUS_NONE;
                break;
            case StatusCode.QueueOutgoingReliableWarning:
            case StatusCode.QueueIncomingReliableWarning:
                break;
            default:
                OnConnectionLost(statusCode);
                break;
        }
    }

    /// <summary>
    /// The connection failed or was closed by the other side. In the game (role data loaded) a
    /// reconnect starts at once; if it fails too, NetworkController's watchdog asks the player
    /// after 15 seconds. A failed reconnect waits for that watchdog; a failure before the game was
    /// entered shows a dialog.
    /// </summary>
    private void OnConnectionLost(StatusCode statusCode)
    {
        bool inGame = m_GameCurStatus == GameStatus.GAME_STATUS_LOADED_LOGIN;
        Connected = false;
        m_GameCurStatus = GameStatus.GAME_STATUS_NONE;
        if (IsMultiPlayer())
        {
            MultiplayManager.Instance.AddNewEvent(MPETypes.DISCONNECT, null);
        }
        if (bReconnecting)
        {
            return;
        }
        if (inGame)
        {
            bIngameOutLine = true;
            bReconnecting = true;
            GoLogin(true);
            return;
        }
        MessageBox.Show("error", "ConnectServerFail", new string[] { statusCode.ToString() }, null, null, null, true, MessageBox.MESSAGE_BOX_TYPE.OK);
    }

    /// <summary>The game is entered (ENTER_GAME reply): a reconnect is over, the clock runs, a waiting save goes.</summary>
    public void OnEnteredGame()
    {
        InGame = true;
        if (m_SavePending)
        {
            m_SavePending = false;
            Save();
        }
        bool reconnected = bReconnecting;
        bReconnecting = false;
        bIngameOutLine = false;
        NetworkController.m_CheckTime = null;
        NetworkController.bBreak = false;
        if (!reconnected && NetworkController.Instance != null)
        {
            NetworkController.Instance.CancelUpdatetime();
            NetworkController.Instance.CancelRepeattime();
            NetworkController.Instance.StartUpdatetime();
            NetworkController.Instance.RepeatVerifyTime();
        }
    }
}
