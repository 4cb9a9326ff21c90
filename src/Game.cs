/*
 * The game's session: account and server fields, the mode (local or net) and the game-event
 * queue. Managers queue events with AddNewEvent from any thread; UpdateGameEvent, which
 * NetworkController calls each tick, raises them in order through onGameEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Prime31;
using UnityEngine;

/// <summary>
/// Keeps one session's account, server, payment and connection fields, and a queue of game events
/// that is shared between threads. Producers and the consumer both lock the queue. The consumer
/// copies it and clears it, then raises the copied events outside the lock. The static mutex lets
/// callers guard other shared work with a paired EnterMutex and RealseMutex.
/// </summary>
public enum GameMode
{
    MODE_LOCAL,
    MODE_NET,
}

public enum GameStatus
{
    GAME_STATUS_NONE,
    GAME_STATUS_CONNECT_SERVER,
    GAME_STATUS_CONNECTED_SERVER,
    GAME_STATUS_AUTH_LOGIN,
    GAME_STATUS_LOADED_LOGIN,
}

public enum GameAccountStatus
{
    GAME_ACCOUNT_STATUS_LOGIN,
    GAME_ACCOUNT_STATUS_CREATING,
    GAME_ACCOUNT_STATUS_MODIFY,
    GAME_ACCOUNT_STATUS_PAYFOR,
    GAME_ACCOUNT_STATUS_EXCHANGE,
}

/// <summary>
/// The payload of one queued event; args is null unless the caller passes some.
/// </summary>
public class GameEventArgs : EventArgs
{
    public GameETypes Type;
    public object[] args;

    public GameEventArgs(GameETypes type, object[] args)
    {
        Type = type;
        this.args = args;
    }
}

public partial class Game
{
    public delegate void OnGameEventHandler(GameEventArgs args);

    private static Game instance;
    /// <summary>
    /// A Mutex belongs to the thread that acquired it, so RealseMutex must run on the same thread
    /// that called EnterMutex, or ReleaseMutex throws.
    /// </summary>
    private static readonly Mutex gameMutex = new Mutex();

    public static Game Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Game();
            }
            return instance;
        }
    }

    public event OnGameEventHandler onGameEvent;

    /// <summary>
    /// The queue is also its own lock object, and both AddNewEvent and UpdateGameEvent lock it.
    /// </summary>
    private readonly Queue<GameEventArgs> eventQueue = new Queue<GameEventArgs>();

    public GameMode m_GameMode = GameMode.MODE_LOCAL;
    public GameAccountStatus m_GameAccountStatus;
    public PUBLISH_VERSION m_Publish = PUBLISH_VERSION.INTERNAL_VERSION;

    public string Account = string.Empty;
    public string Passwod = string.Empty;
    public string NewPasswod = string.Empty;
    public string ExchangeCode = string.Empty;
    public string p_StrOther = string.Empty;
    public string AppSerialNo = string.Empty;
    public string ChannelName = string.Empty;
    public int ClientType;
    public string GameServerIP = string.Empty;
    public int GameServerID;
    public bool GoogleAccountBindFlag;

    public int paymentState;
    public string applyReferenceId;
    public bool done;
    public GooglePurchase consumePurchase;
    public List<GooglePurchase> googlePurchase = new List<GooglePurchase>();

    public DateTime connectTimeOutTimes = DateTime.Now;
    public bool bReconnecting;
    public bool bIngameOutLine;
    public bool IsGuider;
    public bool bIsChallenge;

    public static void EnterMutex()
    {
        gameMutex.WaitOne();
    }

    public static void RealseMutex()
    {
        gameMutex.ReleaseMutex();
    }

    public static void GetSystemInfo()
    {
        UTools.__LogInfo("device " + SystemInfo.deviceModel + " " + SystemInfo.operatingSystem + " memory " + SystemInfo.systemMemorySize);
    }

    /// <summary>
    /// Callers may run on a network thread, so each enqueue happens under the lock.
    /// </summary>
    public void AddNewEvent(GameETypes type, object[] args = null)
    {
        lock (eventQueue)
        {
            eventQueue.Enqueue(new GameEventArgs(type, args));
        }
    }

    /// <summary>
    /// Services the game server's peer (GameNet.cs), then raises every queued event in order; an
    /// event queued by a handler waits for the next call.
    /// </summary>
    public void UpdateGameEvent()
    {
        Service();
        GameEventArgs[] pending;
        lock (eventQueue)
        {
            // The copy keeps queue order. Clearing under the same lock means an event added
            // between the copy and the clear cannot be lost. Handlers also run without the lock
            // held, so a handler that calls AddNewEvent does not block.
            pending = eventQueue.ToArray();
            eventQueue.Clear();
        }
        foreach (GameEventArgs e in pending)
        {
            // The null check runs for each event, so nothing is raised while no handler is
            // subscribed, and those events are dropped.
            if (onGameEvent != null)
            {
                onGameEvent(e);
            }
        }
    }
}
