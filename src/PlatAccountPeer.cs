/*
 * Runs a single UDP Photon connection to the login server and turns each account action into one
 * request, sent as soon as the connection comes up. Connect records the wanted action in
 * Game.Instance.m_GameAccountStatus, creates the peer and starts Update on a thread-pool thread,
 * which calls peer.Service in a loop under TestLock. Photon raises OnStatusChanged and
 * OnOperationResponse from inside that Service call, so both callbacks run on the worker thread.
 * On connect, the status callback picks the request to send; each response is then either written
 * into Game state or wrapped in an AccountPeer_EventArgs and queued. The game drains that queue
 * through UpdatePlatAccountPeer_Event, and DisconnectAll or PlatDisconnect tears the session down
 * so that a new Connect is accepted.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using LocalTimeAdjustment;
using Prime31;
using UnityEngine;

public class PlatAccountPeer : IPhotonPeerListener
{
    public const string AppName = "LoginServer";
    public LitePeer peer;
    private int m_SendCount;
    public string p_StrUserId;
    public string p_StrStoken;
    public string p_StrOther;
    public GameStatus m_GameCurStatus;
    public static PlatAccountPeer Instance = new PlatAccountPeer();
    /// <summary>
    /// Time of the last successful Connect, read by CanAutoDisconnect; DisconnectAll clears it so
    /// an old time never triggers a teardown.
    /// </summary>
    public DateTime? dt;
    public string straliUserId;
    public int accountId;
    public byte nType;
    /// <summary>
    /// Signalled by Update when the worker stops because the peer is gone or Service threw.
    /// </summary>
    public static AutoResetEvent resetEvent = new AutoResetEvent(false);
    /// <summary>
    /// Held by Update around each Service call and by PlatDisconnect, so the peer is never
    /// disconnected or nulled in the middle of Service. Monitor is re-entrant, which lets callbacks
    /// raised inside Service call DisconnectAll without deadlocking.
    /// </summary>
    public static LOCK_TEST TestLock = new LOCK_TEST();
    /// <summary>
    /// Stop flag for the worker loop. PlatDisconnect sets it, and Update clears it again as it
    /// exits, so a later Connect is not refused by the check in Connect.
    /// </summary>
    public static bool PlatexitUpdate = false;
    /// <summary>
    /// Set by Connect when it starts the worker loop and cleared by Update as it exits.
    /// </summary>
    private static volatile bool m_UpdateRunning = false;
    /// <summary>
    /// Set on the worker thread when the guest UserId preference must be reset to 0; applied by
    /// UpdatePlatAccountPeer_Event.
    /// </summary>
    private volatile bool m_ResetGuestUserId = false;
    /// <summary>
    /// Results waiting for the game; every access locks the queue itself, because the producers run
    /// on the worker thread.
    /// </summary>
    private Queue<AccountPeer_EventArgs> mEvents = new Queue<AccountPeer_EventArgs>();
    /// <summary>
    /// Amount passed to PayFor as the cost (request key 2) when a PAYFOR action is sent.
    /// </summary>
    public int nPayfor = 10;
    /// <summary>
    /// Sent as the key-1 credential in place of the password for the publish versions listed in
    /// AuthByPlatform.
    /// </summary>
    public string Elmero_Jeson = string.Empty;

    public delegate void OnAccountPeerEventHandler(AccountPeer_EventArgs args);

    public event OnAccountPeerEventHandler onAccountPeereEvent;

    public bool PlatConnected { get; private set; }

    public string GameServerIP { get; set; }

    public string Account { get; set; }

    public string Passwod { get; set; }

    /// <summary>
    /// Called from the worker-thread callbacks; args is stored as given and may be null, as it is
    /// for disconnect events.
    /// </summary>
    public void AddNewEvent(AccountPeer_TYPES nTypes, object[] arg = null)
    {
        AccountPeer_EventArgs item = new AccountPeer_EventArgs();
        item.Type = nTypes;
        item.args = arg;
        Monitor.Enter(mEvents);
        mEvents.Enqueue(item);
        Monitor.Exit(mEvents);
    }

    /// <summary>
    /// Delivers at most one queued event per call, so three waiting results need three calls to
    /// empty the queue. With no subscriber the event is still dequeued and dropped, and a handler
    /// exception is logged by its message without the event being retried.
    /// </summary>
    public void UpdatePlatAccountPeer_Event()
    {
        int nCount = 0;
        Monitor.Enter(mEvents);
        nCount = mEvents.Count;
        Monitor.Exit(mEvents);
        if (m_ResetGuestUserId)
        {
            m_ResetGuestUserId = false;
            PlayerPrefs.SetInt("UserId", 0);
        }
        if (nCount > 0)
        {
            AccountPeer_EventArgs _Event;
            Monitor.Enter(mEvents);
            _Event = mEvents.Dequeue();
            Monitor.Exit(mEvents);
            try
            {
                if (onAccountPeereEvent != null && (_Event != null))
                {
                    onAccountPeereEvent(_Event);
                }
            }
            catch (Exception e)
            {
                UTools.__LogError(e.Message);
            }
        }
    }

    public void OnEvent(EventData eventData)
    {
        UTools.__LogInfo(" Robot_logic ... OnEvent .........");
        int num = (int) eventData[0xfe];
    }

    /// <summary>
    /// Returns true only when a new peer was created and a connect was started; the request itself
    /// is sent later from OnStatusChanged. An existing peer means a session is still open: the user
    /// gets a wait tip and, if that session began 30 seconds or more ago, it is torn down so the
    /// next Connect can succeed. A status other than NONE, or a pending worker stop, also refuses
    /// the call.
    /// </summary>
    public bool Connect(GameAccountStatus accountStatus)
    {
        Debug.Log(" ^^^^^^^^^^^^^ 111111111111111111111111111111111111111111 ^^^^^^^^^^^^");
        GameServerIP = LoginInfo.Instance.Get("RIP");
        // Refreshed here and in both callbacks, so it tracks the last activity on this connection.
        Game.Instance.connectTimeOutTimes = DateTime.Now;
        if (peer != null)
        {
            MessageBox.Show("tip", "wait_for_amount", null, null, null, null, true, MessageBox.MESSAGE_BOX_TYPE.OK, MessageBox.MESSAGE_TYPE.TIP, 6);
            this.CanAutoDisconnect();
            return false;
        }
        if ((Instance.m_GameCurStatus != GameStatus.GAME_STATUS_NONE) || PlatexitUpdate)
        {
            return false;
        }
        if (peer == null)
        {
            Debug.Log(" ^^^^^^^^^^^^^ 2 ^^^^^^^^^^^^");
            // Marked connected before the handshake finishes, so PlatDisconnect and DisconnectAll
            // will also tear down a peer that is still connecting.
            PlatConnected = true;
            peer = new LitePeer(this, ConnectionProtocol.Udp);
            peer.TrafficStatsEnabled = true;
            peer.DebugOut = DebugLevel.ERROR;
            UTools.__LogInfo("init Connect");
            // peer.Connect only starts the handshake; its result is logged, and the outcome
            // arrives through OnStatusChanged once Update starts servicing the peer.
            bool connectResult = peer.Connect(GameServerIP, "LoginServer");
            Debug.Log("GameServerIP:--------------" + connectResult);
            Instance.m_GameCurStatus = GameStatus.GAME_STATUS_CONNECT_SERVER;
			// Stored for OnStatusChanged, which reads it on connect to choose which request to
			// send.
			Game.Instance.m_GameAccountStatus = accountStatus;
            // The value 1 is passed as the state object, and Update ignores it.
            m_UpdateRunning = true;
            ThreadPool.QueueUserWorkItem(Update, 1);

            // Stamped with the adjusted clock for the 30-second check in CanAutoDisconnect.
            dt = new DateTime?(Localtimeadjustment.Now);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Raises the stop flag before taking the lock, so a worker waiting on TestLock leaves its loop
    /// at the next check. The peer is disconnected only if PlatConnected is set, but it is always
    /// dropped. Exceptions are swallowed, and the status returns to NONE in finally even if
    /// Disconnect throws.
    /// </summary>
    public void PlatDisconnect()
    {
        PlatexitUpdate = true;
        try
        {
            Monitor.Enter(TestLock);
            if (peer != null)
            {
                if (PlatConnected)
                {
                    peer.Disconnect();
                    PlatConnected = false;
                }
                peer = null;
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (!m_UpdateRunning)
            {
                PlatexitUpdate = false;
            }
            Monitor.Exit(TestLock);
            Instance.m_GameCurStatus = GameStatus.GAME_STATUS_NONE;
        }
    }

    /// <summary>
    /// Worker loop started by Connect. Each pass services the peer under TestLock, then sleeps 1 ms
    /// while connected or 100 ms otherwise, still holding the lock. It ends when the stop flag is
    /// seen, when the peer is found null, or when Service throws; every exit clears PlatexitUpdate,
    /// and the last two also set resetEvent.
    /// </summary>
    public void Update(object st)
    {
        while (!PlatexitUpdate)
        {
            try
            {
                Monitor.Enter(TestLock);
                if (peer != null)
                {
                    peer.Service();
                }
                else
                {
                    resetEvent.Set();
                    m_UpdateRunning = false;
                    PlatexitUpdate = false;
                    return;
                }
                // The peer is checked again because a callback raised inside Service may have
                // called DisconnectAll and nulled it.
                PeerStateValue peerStateValue = PeerStateValue.Disconnected;
                if (peer != null)
                {
                    peerStateValue = peer.PeerState;
                }
                if (peerStateValue == PeerStateValue.Connected)
                {
                    Thread.Sleep(1);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception exception)
            {
                UTools.__LogError("error  " + exception.Message);
                resetEvent.Set();
                m_UpdateRunning = false;
                PlatexitUpdate = false;
                return;
            }
            finally
            {
                Monitor.Exit(TestLock);
            }
        }
        UTools.__LogInfo("exit =======================");
        m_UpdateRunning = false;
        PlatexitUpdate = false;
    }

    /// <summary>
    /// Does nothing when dt is null, that is, before any Connect or after DisconnectAll. Example:
    /// with dt at 12:00:00 and now 12:00:31 the span is 31 seconds, so the session is torn down; at
    /// 12:00:20 it is kept.
    /// </summary>
    public void CanAutoDisconnect()
    {
        if (this.dt.HasValue)
        {
            TimeSpan span = (TimeSpan) (Localtimeadjustment.Now - this.dt.Value);
            if (span.TotalSeconds >= 30.0)
            {
                this.DisconnectAll();
            }
        }
    }

    /// <summary>
    /// Called from inside peer.Service on the worker thread. On connect it sends exactly one
    /// request chosen by the stored account status, as EntryPlatform does, except that a PAYFOR
    /// with paymentState 1 asks for a reference id instead of submitting a purchase. Warnings are
    /// only logged. Connection failures and server disconnects queue a DISSCONNECT event for the
    /// game, and this method does not drop the peer itself.
    /// </summary>
    public void OnStatusChanged(StatusCode statusCode)
    {
        UTools.__LogInfo("statusCode = " + statusCode);
        Game.Instance.connectTimeOutTimes = DateTime.Now;
        switch (statusCode)
        {
            case StatusCode.Connect:
                
                if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_LOGIN)
                {
                    this.AuthByPlatform();
                }
                else if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_CREATING)
                {
                    this.CreateAccountByPlatform(Game.Instance.Account, Game.Instance.Passwod);
                }
                else if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_MODIFY)
                {
                    this.ModifyAccountPwd(Game.Instance.Account, Game.Instance.Passwod, Game.Instance.NewPasswod);
                }

                else if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR)
                {
                      if (Game.Instance.paymentState == 1)
                      {
                          Debug.Log("---------------------3---------------------");
                          this.ApplyReferenceID();
                      }
                      else
                      {
                          this.PayFor(this.nPayfor, Game.Instance.AppSerialNo);
                      }
                
                }
                else if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_EXCHANGE)
                {
                    ExchangeGift(Game.Instance.ExchangeCode);
                }
                // Set even when no account status matched and nothing was sent.
                PlatAccountPeer.Instance.m_GameCurStatus = GameStatus.GAME_STATUS_CONNECTED_SERVER;
                break;

            case StatusCode.QueueOutgoingReliableWarning:
            case StatusCode.SendError:
            case StatusCode.QueueIncomingReliableWarning:
                UTools.__LogInfo("OnStatusChanged: " + statusCode);
                break;
            case StatusCode.ExceptionOnConnect:
            case StatusCode.Exception:
            case StatusCode.InternalReceiveException:
            case StatusCode.TimeoutDisconnect:
            case StatusCode.DisconnectByServer:
            case StatusCode.DisconnectByServerUserLimit:
            case StatusCode.DisconnectByServerLogic:
                PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccontPeer_TYPE_DISSCONNECT, null);
                UTools.__LogInfo("OnStatusChanged: " + statusCode);
                return;

            default:
                UTools.__LogInfo("OnStatusChanged: " + statusCode);
                return;
        }
    }

    /// <summary>
    /// Dispatches on the operation code, which matches the code of the request that was sent: 179
    /// auth, 233 create, 0xb1 (177) password change, 6 payment and reference id, 175 gift exchange.
    /// Unknown codes are ignored. Results either go on the event queue for the game or, for gift
    /// codes and reference ids, straight into Game state followed by a disconnect.
    /// </summary>
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        Game.Instance.connectTimeOutTimes = DateTime.Now;
        switch (operationResponse.OperationCode)
        {
            case 179:
            {
                if (operationResponse.ReturnCode == 0)
                {
                    UTools.__LogInfo("Platform auth OK");
                    // On success, parameters 0 to 2 must be present with exactly these types, or
                    // the unboxing casts throw.
                    PlatAccountPeer.Instance.straliUserId = (string)operationResponse.Parameters[0];
                    PlatAccountPeer.Instance.accountId = (int)operationResponse.Parameters[1];
                    PlatAccountPeer.Instance.nType = (byte)operationResponse.Parameters[2];
                    if (operationResponse.Parameters.ContainsKey(3))
                    {
                        string additional = (string)operationResponse.Parameters[3];
                    }
                    // A successful login while a bind is pending has the stored guest UserId
                    // preference reset to 0 when the queue is next drained, and clears the flag,
                    // so this happens once per bind.
                    if (Game.Instance.GoogleAccountBindFlag == true)
                    {
                        PlatAccountPeer.Instance.m_ResetGuestUserId = true;
                        Game.Instance.GoogleAccountBindFlag = false;
                        UnityEngine.Debug.Log("----Ret_Ok,delete guest userid-----:");
                    }
                }
                // Reached for every return code. The game always gets an Auth event holding the
                // return code and the server text from key 4, or "error" when that key is absent;
                // on failure accountId keeps whatever value it had before.
                string strErrOx = "error";
                if (operationResponse.Parameters.ContainsKey(4))
                {
                    strErrOx = (string)operationResponse.Parameters[4];
                }
                UnityEngine.Debug.Log("----userid-----:" + PlatAccountPeer.Instance.accountId);
                object[] p_arg = new object[] { operationResponse.ReturnCode, strErrOx };

                PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccontPeer_TYPE_Auth, p_arg);
                return;
            }

            case 0xe9: //233
            {
                // Only the return code is forwarded; the account name and password stay in Game.
                object[] objArray2 = new object[] { operationResponse.ReturnCode };
                PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccontPeer_TYPE_Create, objArray2);
                return;
            }

            case 0xb1:
            {
                object[] objArray3 = new object[] { operationResponse.ReturnCode };
                PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccontPeer_TYPE_Modify, objArray3);
                return;
            }

            case 6://CL_Plat_Payfor
            {
                UnityEngine.Debug.Log("============CL_Plat_Payfor============");
                // All eight keys are read before costType is inspected, so each must be present
                // with the cast type even for cost types that use only two of them.
                int realgoodNum = (int)operationResponse.Parameters[0];
                int mallId = (int)operationResponse.Parameters[1];
                string perSerailNo = (string)operationResponse.Parameters[2];
                byte costType = (byte)operationResponse.Parameters[3];
                string cost = (string)operationResponse.Parameters[4];
                string costResult = (string)operationResponse.Parameters[5];
                string goodName = (string)operationResponse.Parameters[6];
                string costReason = (string)operationResponse.Parameters[7];
                // For these three cost types the event carries only the return code and costType.
                if (((costType == 40) || (costType == 0x38)) || (costType == 0x37))
                {
                    object[] objArray4 = new object[] { operationResponse.ReturnCode, costType };
                    PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccontPeer_TYPE_Payfor, objArray4);
                    return;
                }
                if (costType == 0x33)
                {
                    // An empty cost is treated as 0, and a null cost also converts to 0 through
                    // Convert.ToInt32. Any other non-numeric text throws FormatException.
                    if (cost != null && cost.Equals(string.Empty))
                    {
                        cost = "0";
                    }
                    int hfbCost = System.Convert.ToInt32(cost);
                    object[] obj5 = new object[] { operationResponse.ReturnCode, costType, hfbCost };
                    PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccontPeer_TYPE_Payfor, obj5);
                    return;
                }
                // A cost of "2" stores perSerailNo as Game.applyReferenceId, raises done, and
                // resets paymentState to 0, so the next PAYFOR connect goes through PayFor instead
                // of asking again. The connection is then closed and no event is queued. Any other
                // cost goes to the game as an eight-item ReturnSeri event, with the cost converted
                // to int at index 4.
                if (costType == 0x32)
                {
                    if(cost != null && cost.Equals("2"))
                    {
                        Game.Instance.applyReferenceId = perSerailNo;
                        Game.Instance.done = true;
                        Game.Instance.paymentState = 0;
						PlatAccountPeer.Instance.DisconnectAll();
                        Debug.Log("get the reference id..." + Game.Instance.applyReferenceId);
                    }
                    else
                    {
                         if (cost != null && cost.Equals(string.Empty))
                            {
                                cost = "0";
                            }
                         int hfbCost = Convert.ToInt32(cost);
                         object[] objArray10 = new object[] { operationResponse.ReturnCode, costType, realgoodNum, perSerailNo, hfbCost, costResult, goodName, costReason };
                         PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccoutPeer_TYPE_ReturnSeri, objArray10);
                     }                
                }
                
                else if (costType == 0x35)
                {
                    Debug.Log("============CL_Plat_Payfor============"+(string)operationResponse.Parameters[4]);
                    if(cost != null && cost.Equals("2"))
                    {
                        Game.Instance.applyReferenceId = perSerailNo;
                        Game.Instance.done = true;
                        Game.Instance.paymentState = 0;
                        PlatAccountPeer.Instance.DisconnectAll();
                        Debug.Log("get the reference id..." + Game.Instance.applyReferenceId);
                    }
                    else
                    {

                        if (cost != null && cost.Equals(string.Empty))
                        {
                            cost = "0";
                        }
                        int hfbCost = Convert.ToInt32(cost);
                        object[] objArray14 = new object[] { operationResponse.ReturnCode, costType, realgoodNum, perSerailNo, hfbCost, costResult, goodName, costReason };
                        PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccoutPeer_TYPE_ReturnSeri, objArray14);
                    }                    
                }
                else
               {
                    // Other cost types send the same eight items, the cost converted to int too.
                    object[] objArray7 = new object[] { operationResponse.ReturnCode, costType, realgoodNum, perSerailNo, string.IsNullOrEmpty(cost) ? 0 : Convert.ToInt32(cost), costResult, goodName, costReason };
                    PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccoutPeer_TYPE_ReturnSeri, objArray7);
                }
                return;
            }
            case 175:
            {
                UTools.__LogInfo("accountexchangegift = " + operationResponse.ReturnCode);
                // Cleared first, so a later EXCHANGE connect does not resend the same code.
                Game.Instance.ExchangeCode = string.Empty;
                // Arguments for the floating text: index 0 is the message key, index 1 is null and
                // index 2 is true. A return code outside 0 to 5 leaves the key null.
                object[] objArray12 = new object[3];
                objArray12[1] = null;
                objArray12[2] = true;
                switch (operationResponse.ReturnCode)
                {
                    case 0: //成功是0
                        objArray12[0] = "exchange_success";
                        break;

                    case 1:	//全局礼包码不存在
                        objArray12[0] = "exchange_noexist";
                        break;

                    case 2:	//全局礼包码已被领取
                        objArray12[0] = "exchange_used";
                        break;

                    case 3:	//玩家已经领取同类型礼包
                        objArray12[0] = "exchange_used_other";
                        break;
                    case 4:
                    case 5:
                        objArray12[0] = "exchange_error";
                        break;
                }
                object[] p_args = new object[1];
                p_args[0] = false;
                // OnShalou_Effect with false is posted before the text, and the connection is then
                // closed whatever the result.
                Game.Instance.AddNewEvent(GameETypes.OnShalou_Effect, p_args);
                Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, objArray12);
                PlatAccountPeer.Instance.DisconnectAll();
                return;
            }
            default:
                return;

        }
    }


    /// <summary>
    /// Tears down only when PlatConnected is set, but always clears dt, so CanAutoDisconnect stays
    /// idle until the next Connect. The method always returns true.
    /// </summary>
    public bool DisconnectAll()
    {
        if (this.PlatConnected)
        {
            this.PlatDisconnect();
        }
        this.dt = null;
        return true;
    }

    public void DebugReturn(DebugLevel level, string debug)
    {

    }

    #region 内部方法
    private void ConnectError(string resone)
    {
        UTools.__LogInfo(resone);
        this.PlatConnected = false;
    }

    /// <summary>
    /// Hashes the a9ng761jal0 result followed by the signature stored at DigitalSignature.dic[1],
    /// upper-cases the 32-character hex digest, and sends it as operation 163 together with the
    /// publish version as a byte. Requires an existing peer.
    /// </summary>
    public bool SendDigitalSignature()
    {
        Dictionary<byte, object> code = new Dictionary<byte, object>();
        string signature;
        signature = this.GetMd5Hex(GlobalTools.mInstance.a9ng761jal0() + DigitalSignature.dic[1].signature).ToUpper();
        UTools.__LogInfo("DigitalSignature is " + signature);
        if (signature == null)
        {
            UTools.__LogInfo("DigitalSignature is null");
            signature = " ";
        }

        code.Add((byte)0, signature);
        code.Add((byte)1, (byte)Game.Instance.m_Publish);

        return this.peer.OpCustom((byte)163, code, true);
    }
    #endregion

    #region 组织协议

    /// <summary>
    /// Each of the 16 digest bytes becomes two lowercase hex digits, giving 32 characters; for
    /// example, byte 0x0a is written as "0a". Encoding.Default depends on the platform, so
    /// non-ASCII input may hash differently on different devices.
    /// </summary>
    public string GetMd5Hex(string input)
    {
        System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create();
        byte[] data = md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }
    #region Login
    /// <summary>
    /// Sends the request for the current account status over an already connected peer, as
    /// OnStatusChanged does on connect, except that a PAYFOR always goes to PayFor here. The
    /// request methods need a live peer.
    /// </summary>
    public void EntryPlatform()
    {
        if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_LOGIN)
        {
            this.AuthByPlatform();
        }
        else if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_CREATING)
        {
            this.CreateAccountByPlatform(Game.Instance.Account, Game.Instance.Passwod);
        }
        else if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_MODIFY)
        {
            this.ModifyAccountPwd(Game.Instance.Account, Game.Instance.Passwod, Game.Instance.NewPasswod);
        }
        else if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR)
        {
            this.PayFor(this.nPayfor, Game.Instance.AppSerialNo);
        }
        else if (Game.Instance.m_GameAccountStatus == GameAccountStatus.GAME_ACCOUNT_STATUS_EXCHANGE)
        {
            ExchangeGift(Game.Instance.ExchangeCode);
        }
            PlatAccountPeer.Instance.m_GameCurStatus = GameStatus.GAME_STATUS_CONNECTED_SERVER;
    }

    /// <summary>
    ///登陆请求
    /// </summary>
    /// <returns></returns>
    public bool AuthByPlatform()
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        // Except for SOUTH_AMERICA_ANDROID, p_StrOther in Game is overwritten with the client type
        // text before it is sent as key 2.
        if (Game.Instance.m_Publish != PUBLISH_VERSION.SOUTH_AMERICA_ANDROID)
        {
            Game.Instance.p_StrOther = Game.Instance.ClientType.ToString();
        }
		op.Add((byte)0, Game.Instance.Account);
        op.Add((byte)2, Game.Instance.p_StrOther);
        op.Add((byte)3, (byte)Game.Instance.m_Publish);
		Debug.Log("AuthByPlatform ..." + Game.Instance.m_Publish + "   " + Game.Instance.p_StrOther + "  " + Game.Instance.Account);
        // For these publish versions the key-1 credential is Elmero_Jeson rather than the
        // password.
        if (Game.Instance.m_Publish == PUBLISH_VERSION.ELMERO_ANDROID || Game.Instance.m_Publish == PUBLISH_VERSION.ELMERO_ZB || Game.Instance.m_Publish == PUBLISH_VERSION.ELMERO_JB || Game.Instance.m_Publish == PUBLISH_VERSION.ELMERO_APP ||Game.Instance.m_Publish == PUBLISH_VERSION.AIYX_ANDROID 
		|| Game.Instance.m_Publish == PUBLISH_VERSION.CHINAUNICOM_ANDROID||Game.Instance.m_Publish == PUBLISH_VERSION.MMBILLING_ANDROID )
        {
            op.Add((byte)1, Instance.Elmero_Jeson);
        }
        else
        {
            op.Add((byte)1, Game.Instance.Passwod);
        }
        // GameServerID is sent uncast here, while the payment requests cast the server id to byte.
        op.Add((byte)4, Game.Instance.GameServerID);
        Debug.Log("AuthByPlatform..." + op);
        // Returns OpCustom's result, which only says whether the request could be queued; the
        // login outcome comes later as response 179.
        return this.peer.OpCustom((byte)179, op, true);
    }

    /// <summary>
    /// 创建账号请求
    /// </summary>
    /// <param name="account"></param>
    /// <param name="pwd"></param>
    /// <returns></returns>
    public bool CreateAccountByPlatform(string account, string pwd)
    {
        // The reply arrives as operation 233. Unlike the other requests, the publish version in
        // key 4 is added without a byte cast.
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, account);
        op.Add((byte)1, pwd);
        op.Add((byte)2, Game.Instance.ClientType);
        op.Add((byte)3, Game.strUID);
        op.Add((byte)4, Game.Instance.m_Publish);
        return this.peer.OpCustom((byte)233, op, true);
    }

    /// <summary>
    /// 修改账户密码
    /// </summary>
    /// <param name="accountid"></param>
    /// <param name="oldpwd"></param>
    /// <param name="newpwd"></param>
    /// <returns></returns>
    public bool ModifyAccountPwd(string accountid, string oldpwd, string newpwd)
    {
        // The reply arrives as operation 0xb1 (177), and only its return code reaches the game.
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, accountid);
        op.Add((byte)1, oldpwd);
        op.Add((byte)2, newpwd);
        op.Add((byte)3, (byte)Game.Instance.m_Publish);
        return this.peer.OpCustom((byte)177, op, true);
    }

    /// <summary>
    /// 充值
    /// </summary>
    private bool PayFor(int nCost, string strCon = "")
    {

        Debug.Log("---------------------44---------------------");
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        // RoleID carries the server id in its upper 32 bits, and its low 24 bits are taken as the
        // player number. Example: RoleID 0x0000000300000123 gives server 3 and UUID 0x123 (291);
        // bits 24 to 31 are dropped.
        int GameServerId = (int)(Hero.MyHero.myRoleData.RoleID >> 32);
        int UUID = (int)(Hero.MyHero.myRoleData.RoleID & 0xffffff);
        // Any failed check returns false before anything is sent, so no response and no event
        // follow.
        if (GameServerId <= 0 || UUID <= 0)
        {
            return false;
        }
        if (GameServerId != Game.Instance.GameServerID)
        {
            return false;
        }
        op.Add((byte)0, UUID);
        // The server id is sent as a byte, so only values up to 255 arrive intact.
        op.Add((byte)1, (byte)GameServerId);
        op.Add((byte)2, nCost);
        op.Add((byte)3, (byte)Game.Instance.m_Publish);
        Debug.Log("---------------------33---------------------");
        string originalJson = string.Empty;
        string signature = string.Empty;
        // For BoaCompra the receipt and signature are still empty at this point, so the payload is
        // "||1".
        if (PaymentManager.MyPayManager.curPaymentType == SouthAmericanPayType.Type_BoaCompra)
        {
            Debug.Log("************** BoaCompra *********** 1 ");
            strCon = originalJson + "|" + signature + "|1";
        }
        else
        {
           
            // If several purchases are stored, the last non-null one supplies the receipt and
            // signature.
            foreach (GooglePurchase purchase1 in Game.Instance.googlePurchase)
            {
                if (purchase1 != null)
                {
                    originalJson = purchase1.originalJson;
                    signature = purchase1.signature;
                }
            }
            Debug.Log("~~~~~~~~~~ return GAME_ACCOUNT_STATUS_PAYFOR~~~~~~~~~~~~~~~~~");
            // The trailing flag is 0 when a store receipt was found and 1 when it was not; the
            // strCon argument is replaced on every path.
            if (!string.IsNullOrEmpty(originalJson))
            {
                Debug.Log("************** originalJson is not null *********** 0 ");
                strCon = originalJson + "|" + signature + "|0";
            }
            else
            {
                Debug.Log("************** originalJson is null *********** 1 ");
                strCon = originalJson + "|" + signature + "|1";
            }
        }
       
        
        op.Add((byte)4, strCon);
        Debug.Log("*********pay00000*****  ");
        Debug.Log("---------------------4---------------------");
        Debug.Log("*********pay222222*****  ");
        return this.peer.OpCustom((byte)6, op, true);
    }

	/// <summary>
	/// 请求生成充值对应的参考Id
	/// </summary>
	/// <returns></returns>
	public bool ApplyReferenceID()
	{
        // Uses the same role checks and request code 6 as PayFor, with cost 0 and the payload
        // "||2"; the reply is handled under operation 6 in OnOperationResponse.
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        int GameServerId = (int)(Hero.MyHero.myRoleData.RoleID >> 32);
        int UUID = (int)(Hero.MyHero.myRoleData.RoleID & 0xffffff);
        if (GameServerId <= 0 || UUID <= 0)
        {
            return false;
        }
        if (GameServerId != Game.Instance.GameServerID)
        {
            return false;
        }
        op.Add((byte)0, UUID);
        op.Add((byte)1, (byte)GameServerId);
        op.Add((byte)2, 0);
        op.Add((byte)3, (byte)Game.Instance.m_Publish);
		
		string strCon = "" + "|" + "" + "|2";
		op.Add((byte)4, strCon);
		
        Debug.Log("call CL_Plat_Payfor...");
		return this.peer.OpCustom((byte)6, op, true);
	}

    /// <summary>
    /// Sends the full 64-bit RoleID rather than the split fields used by PayFor, along with the
    /// server id as a byte and the code text; the reply is handled as operation 175.
    /// </summary>
    public bool ExchangeGift(string strCode)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, Hero.MyHero.myRoleData.RoleID);
        op.Add((byte)1, (byte)Game.Instance.GameServerID);
        op.Add((byte)2,strCode);
        return this.peer.OpCustom((byte)175, op, true);

    }

    #endregion

    #endregion

}
