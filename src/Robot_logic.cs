/*
 * Drives one scripted game client over a Photon LitePeer. Connect opens a UDP peer and starts a
 * background thread whose Update loop calls peer.Service, and that call delivers status changes,
 * operation responses and events to this object's listener methods on the same thread. Requests
 * leave in two ways: OpCustom operations are sent at once, while RaiseEventData messages built by
 * the helper methods are put on EventDataQueue.Instance and later sent in batches by Update. A
 * successful connect triggers AuthAccount, and the response handlers chain later steps, such as
 * refreshing the role list after role creation or playing a whole copy after a 197 reply. Along
 * the way they record progress codes in robotSt.status and role data in Robot_PlayerManager. The
 * public action methods only send or enqueue messages and never wait for a reply, so robotSt must
 * be assigned before Connect is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using System.Timers;
using Hashtable = ExitGames.Client.Photon.Hashtable;
////////////////////////////////////////////////////////////////////////////////////////////////
//
//消息机器人，模拟玩家异常的协议顺序
//

public class Robot_logic: IPhotonPeerListener
{
    public const string LobbyName = "Horizon_lobby";
    /// <summary>
    /// Application name passed to peer.Connect together with GameServerIP.
    /// </summary>
    public const string AppName = "LiteLobby";
    #region
    /// <summary>
    /// Created in Connect and set to null by Update once the peer reports Disconnected, or by
    /// Disconnect; most methods call it without a null check and need a live connection.
    /// </summary>
    public LitePeer peer;
    /// <summary>
    /// Set true only in the Connect status callback, and only after the status was
    /// GAME_STATUS_CONNECT_SERVER; cleared on disconnect, on connection errors and by Disconnect.
    /// Several request methods send nothing while it is false.
    /// </summary>
    public bool Connected { get; private set; }
    /// <summary>
    /// Connect sets GAME_STATUS_CONNECT_SERVER only when it builds a new peer; the Connect callback
    /// advances it to CONNECTED_SERVER, a non-empty role list sets LOADED_LOGIN, and errors or
    /// unlisted status codes reset it to NONE.
    /// </summary>
    public GameStatus m_GameCurStatus { get; set; }
    public GameAccountStatus m_GameAccountStatus { get; set; }
    public string GameServerIP { get; set; }
    public string Account { get; set; }
    public string Passwod { get; set; }
    public GameMode m_GameMode { get; set; }
    public ArrayList m_PeerList;
    /// <summary>
    /// Thread running Update; every Connect starts a new one and Disconnect aborts it.
    /// </summary>
    private Thread oThread;
    private System.Timers.Timer m_ConnectTimer;
    public bool useTcp = false;
    /// <summary>
    /// Counts the events sent in the current Update pass; it both caps the batch and picks how long
    /// the loop sleeps.
    /// </summary>
    private int m_SendCount;
    /// <summary>
    /// Shared progress record: the callbacks write codes 1, 5, 7, 9, 12, 13 and -1 to
    /// robotSt.status, and LoadItemData fills its bag. Any callback that reaches it throws if it is
    /// still null.
    /// </summary>
    public RobotST robotSt;
    /// <summary>
    /// Filled from key 2 of event 170's payload; no other code in this class reads it.
    /// </summary>
    public long nReadyId;
    /// <summary>
    /// Set in the 197 response through ChooseCopy, then read by EnterCopy and CleanCopy in that
    /// same handler.
    /// </summary>
    private int m_CopyId;

    /// <summary>
    /// Called from peer.Service on the Update thread for each incoming event; the payload table
    /// sits under parameter 245, and each case answers by queueing further events.
    /// </summary>
    public void OnEvent(EventData eventData) {
        UTools.__LogInfo(" Robot_logic ... OnEvent .........");
    	// The sender number under key 254 is cast without a check, so an event that lacks it
    	// throws out of this method before the switch is reached.
    	int actorNr = (int)eventData[(byte)254]; 
      switch (eventData.Code)
        {
            case 170:
                {
                    UTools.__LogInfo("  match ok   " + Account);
                    Hashtable htData = (Hashtable)eventData[(byte)245];
                    nReadyId = (long)htData[(byte)2];
                    break;
                }
            case 134:
                {
                    Hashtable htData = (Hashtable)eventData[(byte)245];
                    Hashtable htMonstrInfo = (Hashtable)htData[(byte)100];
                    // Every monster entry under key 100 is answered with a pickup of type 248 for
                    // the id at its key 1, so a table of three monsters queues three 135 events.
                    foreach (DictionaryEntry item in htMonstrInfo)
                    {
                        Hashtable htMonItem = (Hashtable)item.Value;

                        int MonsID = (int)htMonItem[(byte)1];

                        GetDropItem(248, MonsID);
                    }
                    int StoryItemType = (int)htData[(byte)101];
                    int ItemID = (int)htData[(byte)102];
                    // A story item is requested with type 250 only when key 101 is positive,
                    // although keys 101 and 102 are cast in either case.
                    if (StoryItemType > 0)
                    {
                        GetDropItem(250, ItemID);
                    }
                    break;
                }
            case 200:
                {
                    // Any cast failure while reading the player list is swallowed by the catch
                    // below, which only logs a fixed string.
                    try
                    {
                        Hashtable htData = (Hashtable)eventData[(byte)245];
                        Hashtable htList = (Hashtable)htData[(byte)2];
                        if (htList == null)
                        {
                            break;
                        }
                        // The local actor number is read from key 1 of the same table that is then
                        // walked, and entries whose key 6 equals it are skipped.
                        int LocalPID = (int)htList[(byte)1];

                        foreach (DictionaryEntry item in htList)
                        {
                            Hashtable htUinfo = (Hashtable)item.Value;
                            int pID = (int)htUinfo[(byte)6];

                            if (pID == LocalPID)
                            {
                                continue;
                            }
                            long nRoleID = (long)htUinfo[(byte)3];
                            String nRoleName = (String)htUinfo[(byte)4];
                            int nLevel = (int)htUinfo[(byte)5];
                            int nX = (int)htUinfo[(byte)8];
                            int nY = (int)htUinfo[(byte)9];
                            int nZ = (int)htUinfo[(byte)10];
                     

                            // Only the first other player is used: the fight is started, the
                            // scene-change events are queued, and the end is reported with that
                            // player as winner and this robot's nId as loser, all without waiting
                            // for any reply.
                            NetWork_PkStart(nRoleID, 1);
                            OnChangeScene();
                            NetWork_PkEnd(nRoleID, robotSt.nId, 1);

                            break;
                        }
                    }
                    catch
                     { 
                        UTools.__LogInfo("sdfsdfsdfsdfsdfsdfsdf");
                    }
                    break;
                }
              default:
                    break;
		}
    }

    /// <summary>
    /// Only stores the address used later by Connect; nothing is sent until Connect runs.
    /// </summary>
    public Robot_logic(string ipStrPort)
	{
		GameServerIP = ipStrPort;        
		m_PeerList = new ArrayList();
	}

    /// <summary>
    /// Reuses an existing peer only when it is fully disconnected; a connected or connecting peer
    /// makes this return false without starting anything. Otherwise it starts the connect and a
    /// fresh Update thread and returns true at once, and the outcome arrives later in
    /// OnStatusChanged.
    /// </summary>
    public bool Connect(RobotST st)
	{
        if (peer == null)
        {
            peer = new LitePeer(this,ConnectionProtocol.Udp); 
            // The status moves to CONNECT_SERVER only when a new peer is built, and
            // OnStatusChanged starts the login only from that status.
            m_GameCurStatus = GameStatus.GAME_STATUS_CONNECT_SERVER;
        }
        else if (peer.PeerState != PeerStateValue.Disconnected)
        {
            UTools.__LogInfo("already connected! disconnect first.");
            return false;
        }
        UTools.__LogInfo("IP " + GameServerIP + " AppName " + AppName);
        peer.DebugOut = DebugLevel.ERROR;
        bool ret = peer.Connect(GameServerIP, AppName);

        // A new thread is started on every call; an earlier one ends only through Disconnect or
        // when Update sees the peer disconnected.
        oThread = new Thread(Update);
        oThread.Start();

        return true;
    }

    /// <summary>
    /// The Update thread is stopped (the peer is disconnected, so the loop drops it and ends) and
    /// joined first, so peer.Service is no longer running while
    /// the peer is torn down. The peer is disconnected and dropped only if Connected is still true;
    /// otherwise the field keeps its value.
    /// </summary>
    internal void Disconnect()
    {
        UTools.__LogInfo("Disconnect ....");

        if (oThread != null)
        {
            if (peer != null)
            {
                peer.Disconnect();
            }
            oThread.Join();
        }

        Thread.Sleep(10);

        if (peer != null && Connected)
        {
            peer.Disconnect();
            peer = null;
            Connected = false;
        }
    }

    /// <summary>
    /// Runs on oThread until the peer is null or disconnected. Every listener callback of this
    /// class runs inside peer.Service here, so a slow callback holds up both sending and receiving.
    /// </summary>
    public void Update()
    {
        while (true)
		{
            if (peer == null)
            {
                return;
            }

            peer.Service();
            if (peer.PeerState == PeerStateValue.Disconnected)
			{
                peer = null;
                UTools.__LogInfo(" this connect Disconnect");
                return;
			}
			else if (peer.PeerState == PeerStateValue.Connecting)
			{
				// While connecting it loops again at once, without sleeping.
				continue;
			}
            else
            {
                RaiseEventData pEventData;
                pEventData = null;

                EventDataQueue.Instance.DeRaiseData(out pEventData);
                m_SendCount = 0;
                while (pEventData != null)
                {
                    peer.OpRaiseEvent(pEventData.ID, pEventData.HashData, false, 0, EventCaching.DoNotCache, pEventData.sendGroup);
                    // The counter is compared before it is incremented, so the break comes after
                    // the 51st send; anything still queued waits for the next pass.
                    if (m_SendCount++ >= 50)
                    {
                        break;
                    }
                    EventDataQueue.Instance.DeRaiseData(out pEventData);
                }

                // An idle pass sleeps 15 ms, while a pass that sent anything sleeps only 1 ms so a
                // backlog drains quickly.
                if (m_SendCount == 0)
                {
                    Thread.Sleep(15);
                }
                else
                {
                    Thread.Sleep(1);
                }
            }
        }
    }

    /// <summary>
    /// Runs on the Update thread through peer.Service.
    /// </summary>
    public void OnStatusChanged(StatusCode statusCode)
    {       
        UTools.__LogInfo("statusCode = " + statusCode.ToString());
        if ((int)statusCode == ((int)StatusCode.Disconnect))
        {
            Connected = false;
        }

		switch (statusCode)
		{
			case StatusCode.Connect:
                {
                    {
                        m_GameMode = GameMode.MODE_NET;
                    }

                    // A connect that did not start from CONNECT_SERVER still switches to network
                    // mode but neither sets Connected nor logs in.
                    if (m_GameCurStatus == GameStatus.GAME_STATUS_CONNECT_SERVER)
                    {
                        m_GameCurStatus = GameStatus.GAME_STATUS_CONNECTED_SERVER;
                        //login  
                        Connected = true;
                        // Progress code 1 is written before the login request goes out, so it
                        // marks the connection and not a completed login.
                        robotSt.status = 1;
                        AuthAccount();
                    }
                    break;
                }
            case StatusCode.Disconnect:
                {
                    m_GameCurStatus = GameStatus.GAME_STATUS_NONE;

                    // The disconnect is passed on to MultiplayManager only when the game is in
                    // multiplayer mode.
                    if (Game.Instance.IsMultiPlayer())
                    {
                        MultiplayManager.Instance.AddNewEvent(MPETypes.DISCONNECT, null);
                    }

                    Connected = false;
                    break;
                }
            case StatusCode.ExceptionOnConnect:
                {
                    // Exceptions reset the state and go through ConnectError, which also clears
                    // Connected; a SendError does the same but leaves m_GameCurStatus unchanged.
                    m_GameCurStatus = GameStatus.GAME_STATUS_NONE;

                    ConnectError("Exception_Connect(ed) peer.state: " + peer.PeerState);
                    break;
                }
            case StatusCode.Exception:
                {
                    m_GameCurStatus = GameStatus.GAME_STATUS_NONE;
                    ConnectError("Exception peer.state: " + peer.PeerState);
                    break;
                }
            case StatusCode.SendError:
                {
                    ConnectError("SendError! peer.state: " + peer.PeerState);
                    break;
                }
            default:
                {
                    // Any other status code resets m_GameCurStatus to NONE while leaving Connected
                    // as it is.
                    m_GameCurStatus = GameStatus.GAME_STATUS_NONE;
                    UTools.__LogInfo("PeerStatusCallback: " + statusCode);
                    break;
                }
		}
    }

    ///////////////////////////////////////////////////////////////////////////////////////////////
	/// 类型：AuthAccount
	/// 说明：角色机器人登录
	public bool AuthAccount()
	{ 
        // Sends operation 179 only while connected. The account, password and client details come
        // from Game.Instance, not from this object's Account and Passwod.
        if (!Connected)
        {
             return false;
        }

        Dictionary<byte, object> htParams = new Dictionary<byte, object>();
        // For every publish target except SOUTH_AMERICA_ANDROID the extra field is overwritten
        // with the client type's name before it goes out under key 2; key 3 carries the publish
        // target as a byte.
        if (Game.Instance.m_Publish != PUBLISH_VERSION.SOUTH_AMERICA_ANDROID)
        {
            Game.Instance.p_StrOther = Game.Instance.ClientType.ToString();
        }
        htParams.Add((byte)0, Game.Instance.Account);
        htParams.Add((byte)2, Game.Instance.p_StrOther);
        htParams.Add((byte)3, (byte)Game.Instance.m_Publish);
        htParams.Add((byte)1, Game.Instance.Passwod);
        return peer.OpCustom((byte)179, htParams, true);
    }

    /// <summary>
    /// Sends this object's own Account and Passwod as operation 233 without checking Connected; the
    /// 233 response sets status 12 on success or clears both fields on failure.
    /// </summary>
    public bool CreateAccount()
	{ 
        UTools.__LogInfo("CreateAccount");
        Dictionary<byte, object> htParams = new Dictionary<byte, object>();
        htParams.Add((byte)0, Account);
        htParams.Add((byte)1, Passwod);
        return peer.OpCustom((byte)233, htParams, true);
    }

    /// <summary>
    /// Requests the role list with operation 247, but only once the status is
    /// GAME_STATUS_AUTH_LOGIN and the peer is connected; otherwise it sends nothing and returns
    /// false.
    /// </summary>
    public bool GetRoleListInfo()
    {
        if (m_GameCurStatus != GameStatus.GAME_STATUS_AUTH_LOGIN || !Connected)
        {
            return false;
        }

        return peer.OpCustom((byte)247, null, true);
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    public bool CreateRole(string strRoleName, int nType, int nSex)
    {
        // The 246 response does not check its return code and simply requests the role list again.
        UTools.__LogInfo("CreateRole");
        Dictionary<byte, object> htParams = new Dictionary<byte, object>();
        htParams.Add((byte)1, strRoleName);
        htParams.Add((byte)2, nType);
        htParams.Add((byte)3, nSex);
        return peer.OpCustom((byte)246, htParams, true);
    }

    /// <summary>
    /// Builds operation 231 for the main scene and refuses in local mode or while disconnected. The
    /// role table under key 249 comes from the caller's data when Hero.MyHero has no heroObj, and
    /// from Hero.MyHero otherwise.
    /// </summary>
    public bool EnterGame(RoleData_N data)
    {
        if (m_GameMode == GameMode.MODE_LOCAL || !Connected)
        {
            return false;
        }

        Dictionary<byte, object> htParams = new Dictionary<byte, object>();
        htParams.Add((byte)0, data.scene);
        htParams.Add((byte)1, SCENETYPE.SCENETYPE_MAIN);
        htParams.Add((byte)2, true);
        Hashtable htData = new Hashtable();
        if (Hero.MyHero.heroObj == null)
        {
            htData.Add((byte)2, data.type);
            htData.Add((byte)1, data.Rolename);
            htData.Add((byte)3, data.sex);
            htData.Add((byte)0, data.roleId);
            htData.Add((byte)31, data.peerlevel);
            htData.Add((byte)10, data.viplevel);
            htData.Add((byte)4, data.nLevel);

            // The indexer throws if no role list has been stored for Account, so a 247 response
            // must have arrived first. If no stored role matches data.roleId, the dress table
            // under key 35 is left out.
            List<RoleLoginData> role = Robot_PlayerManager.Instance.m_UserData[Account];
            foreach (RoleLoginData item in role)
            {
                if (item.RoleID == data.roleId)
                {
                    Hashtable htModel = new Hashtable();
                    htModel.Add((byte)N_DressLogin.DressPants, item.LoginModelIDs[(int)EPOS.EPOS_PANTS]);
                    htModel.Add((byte)N_DressLogin.DressClothes, item.LoginModelIDs[(int)EPOS.EPOS_COAT]);
                    htModel.Add((byte)N_DressLogin.DressWeapon, item.LoginModelIDs[(int)EPOS.EPOS_WEAPON]);
                    htModel.Add((byte)N_DressLogin.DressGlove, item.LoginModelIDs[(int)EPOS.EPOS_GLOVES]);
                    htModel.Add((byte)N_DressLogin.DressBoots, item.LoginModelIDs[(int)EPOS.EPOS_SHOES]);
                    htModel.Add((byte)N_DressLogin.DressHat, item.LoginModelIDs[(int)EPOS.EPOS_HAT]);
                    htData.Add((byte)35, htModel);
                    break;
                }
            }
        }
        else
        {
            htData.Add((byte)2, Hero.MyHero.RoleType);
            htData.Add((byte)1, Hero.MyHero.myRoleData.RoleName);
            htData.Add((byte)3, Hero.MyHero.myRoleData.Sex);
            htData.Add((byte)0, Hero.MyHero.myRoleData.RoleID);
            htData.Add((byte)31, Hero.MyHero.myRoleData.mHeroPeerage.m_nLevel);
            htData.Add((byte)10, Hero.MyHero.myRoleData.mVIPLevel);
            htData.Add((byte)4, Hero.MyHero.myRoleData.Level);

            Hashtable htModel = new Hashtable();
            htModel.Add((byte)N_DressLogin.DressPants, Hero.MyHero.DressingModels[(int)EPOS.EPOS_PANTS]);
            htModel.Add((byte)N_DressLogin.DressClothes, Hero.MyHero.DressingModels[(int)EPOS.EPOS_COAT]);
            htModel.Add((byte)N_DressLogin.DressWeapon, Hero.MyHero.DressingModels[(int)EPOS.EPOS_WEAPON]);
            htModel.Add((byte)N_DressLogin.DressGlove, Hero.MyHero.DressingModels[(int)EPOS.EPOS_GLOVES]);
            htModel.Add((byte)N_DressLogin.DressBoots, Hero.MyHero.DressingModels[(int)EPOS.EPOS_SHOES]);
            htModel.Add((byte)N_DressLogin.DressHat, Hero.MyHero.DressingModels[(int)EPOS.EPOS_HAT]);
            htData.Add((byte)35, htModel);
        }
        htData.Add("T", (byte)2);

        htParams.Add((byte)249, htData);
        htParams.Add((byte)250, true);
        htParams.Add((byte)224, -1);	

        return peer.OpCustom((byte)231, htParams, true);
    }

    /// <summary>
    /// Runs on the Update thread. Each case reads parameters by fixed byte keys and casts them
    /// directly, so an unexpected type throws unless that case has its own try.
    /// </summary>
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        UTools.__LogInfo(" Robot logic Op rt = " + operationResponse.ReturnCode + " code = " + operationResponse.OperationCode);
 
        foreach (var Parameter in operationResponse.Parameters)
        {
            UTools.__LogInfo("Parameter = " + Parameter.ToString());
        }

		switch(operationResponse.OperationCode)
		{
            case 255:
            {
                    try
                    {
                        if (operationResponse.Parameters == null)
                        {
                            UTools.__LogInfo("Join failed");
                            break;
                        }
                        // Members are cleared before the list is rebuilt, so a repeated join
                        // replaces the earlier room members.
                        MultiplayManager.Instance.MembersInRoom.Clear();
                        int pID = (int)operationResponse[(byte)254];
                        Player localplayer = new Player(pID);
                        localplayer.IsMasterPlayer = true;

                        UTools.__LogInfo("IS OK");
                        UTools.__LogInfo("Operation:::JoinOKOKOK..... LocalPID = " + pID);

                        Hashtable htList = (Hashtable)operationResponse[(byte)249];
                        if (htList != null)
                        {
                            UTools.__LogInfo("Actor Loading ... ..................");
                            foreach (DictionaryEntry item in htList)
                            {
                                int nKey = (int)item.Key;
                                if (nKey == pID)
                                {
                                    continue;
                                }
                                Hashtable htUinfo = (Hashtable)item.Value;

                                Player remoteP = new Player(nKey);
                                long nRoleID = (long)htUinfo[(byte)0];

                                remoteP.myRoleData.RoleType = (int)htUinfo[(byte)2];
                                remoteP.PlayerName = htUinfo[(byte)1].ToString();
                                remoteP.myRoleData.Sex = (int)htUinfo[(byte)3];

                                // Dress slots are stored by index (0 weapon, 1 clothes, 2 pants, 3
                                // gloves, 4 boots, 5 hat), the same order the 247 handler uses for
                                // LoginModelIDs.
                                Hashtable htModel = (Hashtable)htUinfo[(byte)35];
                                remoteP.myRoleData.DressingModels[1] = (int)htModel[(byte)N_DressLogin.DressClothes];
                                remoteP.myRoleData.DressingModels[2] = (int)htModel[(byte)N_DressLogin.DressPants];
                                remoteP.myRoleData.DressingModels[0] = (int)htModel[(byte)N_DressLogin.DressWeapon];
                                remoteP.myRoleData.DressingModels[3] = (int)htModel[(byte)N_DressLogin.DressGlove];
                                remoteP.myRoleData.DressingModels[4] = (int)htModel[(byte)N_DressLogin.DressBoots];
                                remoteP.myRoleData.DressingModels[5] = (int)htModel[(byte)N_DressLogin.DressHat];

                                // A remote player is marked room master when key 224 holds its own
                                // role id from key 0.
                                long nMasterId = (long)htUinfo[(byte)224];
                                if (nMasterId == nRoleID)
                                {
                                    remoteP.IsRoomMaster = true;
                                }
                                UTools.__LogInfo("roleid=" + nRoleID + ",isMasterID=" + nMasterId);
                                MultiplayManager.Instance.AddPlayer(remoteP);
                            }
                        }

                        MultiplayManager.Instance.AddNewEvent(MPETypes.JOIN_ROOM_OK, null);   
                        UTools.__LogInfo("Join Success");
                    }
                    catch (Exception ex)
                    {
                        UTools.__LogInfo("LiteOpCode.Join Error :" + ex.Message);
                    }   
                    break;
            }
		    case 233:
            {
                if (operationResponse.ReturnCode == (int)RET_CODE.RET_CODE_CREATE_ACCOUNT_SUCESS)
                {
                    UTools.__LogInfo("Create Account OK");
                    robotSt.status = 12;
                }
                else
                {
                    UTools.__LogInfo("Create Account Failed");
                    // A failed creation clears Account and Passwod and leaves robotSt.status
                    // unchanged.
                    Account = string.Empty;
                    Passwod = string.Empty;
                }						
                break;
            }
            case 179:
            {
                // Every response to operation 179 disconnects the peer and sets status -1,
                // whatever its return code. The one-second sleep runs on the Update thread, so no
                // other message is serviced meanwhile.
                peer.Disconnect();
                robotSt.status = -1;
                System.Threading.Thread.Sleep(1000);
					break;
            }
			case 247:
				{
					try
					{								
						// Parameter 0 is read as a single role's table, not as a list of roles, so
						// at most one role is stored per account.
						Hashtable htList = (Hashtable)operationResponse.Parameters[(byte)0];
                        if (Robot_PlayerManager.Instance.m_UserData.ContainsKey(Account))
                        {
                            // The old entry is removed before parsing, so if parsing throws the
                            // account is left with no stored list and an unchanged status, and
                            // EnterGame's lookup would then fail.
                            Robot_PlayerManager.Instance.m_UserData.Remove(Account);
                        }
                        List<RoleLoginData> tmplist = new List<RoleLoginData>();
						if(htList.Count <= 0)
						{
                            // With no roles an empty list is stored and status 5 is set, but
                            // m_GameCurStatus does not move to LOADED_LOGIN.
                            Robot_PlayerManager.Instance.m_UserData[Account] = tmplist;
                            robotSt.status = 5;
							break;
						}
                        RoleLoginData data = new RoleLoginData();
                        // Values pass through ToString and Parse, so any boxed numeric type the
                        // server sends is accepted.
                        data.RoleID = long.Parse(htList[(byte)0].ToString());
                        data.Name = htList[(byte)1].ToString();
                        data.RoleType = int.Parse(htList[(byte)2].ToString());
                        data.Level = int.Parse(htList[(byte)4].ToString());
                        data.Sex = int.Parse(htList[(byte)3].ToString());
                        Hashtable DressingModels = (Hashtable)htList[(byte)35];
                        data.LoginModelIDs[1] = int.Parse(DressingModels[(byte)N_DressLogin.DressClothes].ToString());
                        data.LoginModelIDs[2] = int.Parse(DressingModels[(byte)N_DressLogin.DressPants].ToString());
                        data.LoginModelIDs[0] = int.Parse(DressingModels[(byte)N_DressLogin.DressWeapon].ToString());
                        data.LoginModelIDs[3] = int.Parse(DressingModels[(byte)N_DressLogin.DressGlove].ToString());
                        data.LoginModelIDs[4] = int.Parse(DressingModels[(byte)N_DressLogin.DressBoots].ToString());
                        data.LoginModelIDs[5] = int.Parse(DressingModels[(byte)N_DressLogin.DressHat].ToString());

                        tmplist.Add(data);
                        Robot_PlayerManager.Instance.m_UserData[Account] = tmplist;
                        m_GameCurStatus = GameStatus.GAME_STATUS_LOADED_LOGIN;
                        MultiplayManager.Instance.AddNewEvent(MPETypes.GET_ROLE_INFOR, null);
                        robotSt.status = 5;
					}
                    catch (Exception ex)
                    {
                        UTools.__LogInfo("SetLoginData " + ex.Message);
                    }
					break;
					
				}
		    case 246:
                // GetRoleListInfo sends only while the status is AUTH_LOGIN, so this refresh can
                // silently do nothing.
                GetRoleListInfo();
				break;
			case 232:
				{
					if (operationResponse.ReturnCode == (int)RET_CODE.RET_CODE_SUCCESS)
					{
						string roleName = (string)operationResponse.Parameters[(byte)1];
						// The hero's stored login role is cleared only when the deleted role's
						// name matches it exactly.
						if (Hero.MyHero.RoleLoginData.Name.CompareTo(roleName) == 0)
						{
							Hero.MyHero.RoleLoginData.Clear();
						}
					}
                    break;
				}
			case 231:
			{
					// Return code 1 marks this robot as master player, a higher code counts as
					// entered but not master, and 0 or less only logs.
					if (operationResponse.ReturnCode >= 1)
					{
						int nPID = (int)operationResponse[(byte)254];
						string roleName = (string)operationResponse.Parameters[(byte)0];
						Player pLocalPlayer = new Player(nPID);
						pLocalPlayer.IsMasterPlayer = (operationResponse.ReturnCode == 1 ? true : false);
						PlayerDataQueue.Instance.EnPlayerData(pLocalPlayer);
						object[] arg = new object[]{roleName};
						MultiplayManager.Instance.AddNewEvent(MPETypes.ENTER_GAME, arg);
                        robotSt.status = 9;
					}
					else
					{
                        UTools.__LogInfo(" please enter again ....");
					}
                    break;
			}
			case 244:
                {
                    UTools.__LogInfo("CREATE ROOM OK ");
                    // Room id, name and the integer at key 3 are stored as a single-copy room, and
                    // this client is flagged as master.
                    MultiplayManager.Instance.IsMaster = true;
                    MultiplayManager.Instance.SetRoomInfo(int.Parse(operationResponse.Parameters[(byte)0].ToString()),
                         operationResponse.Parameters[(byte)2].ToString(),
                         (int)operationResponse.Parameters[(byte)3],
                        SCENETYPE.SCENETYPE_SINGLE_COPY);

                    if (Game.Instance.IsMultiPlayer())
                    {
                        UTools.__LogInfo("CREATE OKOKOK..... LocalPID = ");
                    }
                    MultiplayManager.Instance.AddNewEvent(MPETypes.CREATE_ROOM_OK, null);
                    break;
                }
			case 243:
			{
					
					break;
			}
			case 240:
			{
					UTools.__LogInfo("SAVE_ITEM_INFO is OK");

					break;
			}
			case 242:
			{
					UTools.__LogInfo("SAVE_ROLE_INFO is OK");
					break;
			}

            case 238:
                {
                    Hashtable htList = (Hashtable)operationResponse.Parameters[(byte)0];
                    // The server's item list replaces the robot's bag.
                    LoadItemData(htList);
                    break;
                }
            case 193:
				{
					// Only a successful reply forwards the room id, master option and timeout to
					// Game.Instance.IntoMatchRoom; the 194 reply below forwards its values without
					// checking the return code.
					if(operationResponse.ReturnCode == (int)RET_CODE.RET_CODE_SUCCESS)
					{						
						string nRoomID = (string)operationResponse.Parameters[(byte)0];
						string strPVP_master_opt = (string)operationResponse.Parameters[(byte)2];
						int	nCTimeoutMs = (int)operationResponse.Parameters[(byte)3];
						Game.Instance.IntoMatchRoom(nRoomID, strPVP_master_opt, nCTimeoutMs);
					}
					break;
				}

            case 194:
                {
                    string strPVP_master_opt = (string)operationResponse.Parameters[(byte)2];
                    int nCTimeoutMs = (int)operationResponse.Parameters[(byte)3];
                    object[] args = new object[] { strPVP_master_opt, nCTimeoutMs };
                    MultiplayManager.Instance.AddNewEvent(MPETypes.ENTER_MUTI_COPY, args);
                    break;
                }

            case 197:
                {
                    Hashtable htRoomList = (Hashtable)operationResponse.Parameters[(byte)6];

                    // A 197 reply runs a whole copy in one pass: choose it, play it through, then
                    // clean it out three times, without waiting for any reply in between.
                    m_CopyId = ChooseCopy(htRoomList);
                    EnterCopy(robotSt);
                    CleanCopy();

                    break;
                }
			default:
			{
	
					break;
			}
		}     
    }
    #endregion


    /// <summary>
    /// Clears Connected and posts a NETWORKERROR event, leaving the peer object in place.
    /// </summary>
    private void ConnectError(string resone)
    {
        UTools.__LogInfo(resone);
        Connected = false;

        MultiplayManager.Instance.AddNewEvent(MPETypes.NETWORKERROR, null);
	}

    /// <summary>
    /// The bag is emptied first. Entries that LoadFromNetItem rejects are skipped, and an exception
    /// stops the walk, leaving only the items loaded before it.
    /// </summary>
    public void LoadItemData(Hashtable list)
    {
        robotSt.m_RobotBag.Clear();
        try
        {

            foreach (DictionaryEntry item in list)
            {
                Hashtable ht = (Hashtable)item.Value;
                InvGameItem tmpItem = new InvGameItem();
                if (!tmpItem.LoadFromNetItem(ht))
                {
                    UTools.__LogInfo("Error Item!!!");
                    continue;
                }
                robotSt.m_RobotBag.Add(tmpItem);
            }
            
        }
        catch (System.Exception ex)
        {
            UTools.__LogInfo("Load Item Data Error : " + ex.Message);
        }
    }

    public void DebugReturn(DebugLevel level, string debug)
    {
    }

    /// <summary>
    /// Requests fresh item and gem data but buys without waiting for them. Unity's integer
    /// Random.Range excludes its upper bound, so the store key falls between 1 and
    /// NpcStore.dic.Count - 1: with 5 entries it picks 1 to 4. A key missing from the table buys
    /// nothing.
    /// </summary>
    public void BuyItem(RobotST st)
    {
        GetItemData();
        GetGemInfo();
        int rand = UnityEngine.Random.Range(0, NpcStore.dic.Count - 1) + 1;
        if (NpcStore.dic.ContainsKey(rand))
        {
            NpcStore Config = NpcStore.dic[rand];
            CostMoneyAndOther(1, Config.ItemId, 1);
        }
    }

    /// <summary>
    /// Queues one type-18 event per bag item, carrying its ItemUID and its base uid cast to int;
    /// the bag itself is not changed here.
    /// </summary>
    public void DoSellItem()
    {
        foreach (InvGameItem baseItem in robotSt.m_RobotBag)
        {
            CostMoneyAndOther(18, baseItem.ItemUID, (int)baseItem.baseItem.uid);
        }
    }

    /// <summary>
    /// The 238 reply is handled in OnOperationResponse by LoadItemData.
    /// </summary>
    private bool GetItemData()
    {
        if (!Connected)
        {
            return false;
        }

        return peer.OpCustom((byte)238, null, true);
    }
    
    /// <summary>
    /// Unlike GetItemData this sends without checking Connected, and the 226 reply falls into the
    /// default case.
    /// </summary>
    private bool GetGemInfo()
    {
        return peer.OpCustom((byte)226, null, true);      
    }

    private int ChooseCopy(Hashtable list)
    {
        int MAX = 0;
        int cur = 0;
        int CopyID = 0;
        foreach (Hashtable item in list.Values)
        {
            if (cur >= MAX)
            {
                CopyID = (int)item[(byte)1];
                break;
            }
        }
        return CopyID;
    }

    /// <summary>
    /// Starts a copy run; the rest happens in the 197 response handler.
    /// </summary>
    public bool DoCopy()
    {
        return peer.OpCustom((byte)197, null, true); 
    }


    /// <summary>
    /// Does nothing when m_CopyId has no CopyConfig entry. Otherwise it leaves the main scene,
    /// enters the copy, clears its monsters unless it is a boss copy, then queues the scene-change
    /// events, leaves the room and sets status 7.
    /// </summary>
    private void EnterCopy(RobotST st)
    {
        if (!CopyConfig.dic.ContainsKey(m_CopyId))
        {
            return;
        }
        CopyConfig sft = CopyConfig.dic[m_CopyId];
        LeaveMainScene();
        EnterSingleScence(CreateRoleData_N(st, sft.m_SceneName));
        if (sft.m_nCopyType != (int)CopyType.BossCopy)
        {
            if (!CopyMonsterConfig.dic.ContainsKey(m_CopyId))
            {
                // A non-boss copy with no monster list returns here, after entering but before
                // leaving, so status 7 is not set.
                return;
            }
            CopyMonsterInfo monsterInfo = CopyMonsterConfig.dic[m_CopyId];
            int currentIndex = 0;
            int MonsterID = 1;
            // Monster ids and counts are paired by position, and the walk stops at the first id
            // without a MonsterConfig entry or when the counts run out. The running number counts
            // up from 1 across the whole copy: ids [a, b] with counts [2, 3] give KillMonster 1
            // and 2 for a, then 3, 4 and 5 for b.
            foreach (int item in monsterInfo.m_MonsterID)
            {
                if (currentIndex >= monsterInfo.m_MonsterNum.Count)
                {
                    break;
                }
                if (!MonsterConfig.dic.ContainsKey(item))
                {
                    break;
                }
                MonsterConfig monster = MonsterConfig.dic[item];
                int count = monsterInfo.m_MonsterNum[currentIndex++];
                for (int i = 0; i < count; i++)
                {        
                    KillMonster(monster, MonsterID++);
                }
            }
            // Status 4 is reported for the copy once every listed monster has been handled.
            NetLogic.Instance.UpdateCopyInfoStatus(m_CopyId, 4, 0);
        }
        OnChangeScene();
        LeaveRoom();
        st.status = 7;
    }

    private bool LeaveMainScene()
    {

       return peer.OpCustom((byte)223, null, true);
    }

    /// <summary>
    /// Only data.nCopyId goes out, under key 0 of operation 224.
    /// </summary>
    private bool EnterSingleScence(RoleData_N data)
    {
        Dictionary<byte, object> htParams = new Dictionary<byte, object>();
        htParams.Add((byte)0, data.nCopyId);
        return peer.OpCustom((byte)224, htParams, true);
   }

    private bool LeaveRoom()
    {
        return peer.OpCustom((byte)237, null, true);
    }

    /// <summary>
    /// Queues three clean-outs of type 1 for m_CopyId, each followed by the events of
    /// OnChangeScene; it runs after EnterCopy even when EnterCopy returned early.
    /// </summary>
    private void CleanCopy()
    {
        for (int i = 0; i < 3; i++)
        {
            CopyCleanOut(m_CopyId, 1);
            OnChangeScene();
        }
    }

    RoleData_N CreateRoleData_N(RobotST st, string sceneName)
    {
        return new RoleData_N()
        {
            Rolename = st.name,
            scene = sceneName,
            type = st.type,
            sex = st.sex,
            roleId = st.nId
        };
    }

    void KillMonster(MonsterConfig monster, int nId)
    {
        // A kill is reported as two events: a task-item pickup for the monster id, then a drop
        // request for its DROPID at the origin.
        Net_GetItem((byte)E_ItemType.COMPOSE_ITEM_TASK, monster.id);
        AskDropItem(monster.DROPID, monster.id, new UnityEngine.Vector3());
    }

    void GetDropItem(int itemtype, int itemId)
    {
        Net_GetItem((byte)itemtype, itemId);
    }

    public void DoGameble()
    {
        CostMoneyAndOther(19, 10, 1001);
    }

    /// <summary>
    /// Passing -1 as nparam2 leaves key 3 out, so this event carries only type 17 and -1 under key
    /// 4.
    /// </summary>
    public void DoExchange()
    {
        CostMoneyAndOther(17, -1, -1);
    }

    public void GetDayGamePoint()
    { 
     
        NetLogic.Instance.GetDayGamePoint();
    }

    /// <summary>
    /// Moves the robot one step along its mission chain: the current mission is submitted with
    /// status 2, the id moves to nNextMission, and the new mission is accepted and submitted with
    /// the status AddMission gives it. An unknown mission or one with nNextMission of 0 or less
    /// changes nothing.
    /// </summary>
    public void DoMission(RobotST st)
    {
        MissionInfo nextTask = MissionInfoTable.GetMissionInfo(st.m_MissionId);
        if (nextTask != null && nextTask.nNextMission > 0)
        {
            NetLogic.Instance.SubmitMission(st.m_MissionId, 2);
            st.m_MissionId = nextTask.nNextMission;
            MissionLogic logic = MissionLogic_Agent.instance.getLogicByMission(st.m_MissionId);
            if (logic == null)
            {
                // The mission id has already moved on here, so the next call starts from the new
                // mission even though it was never accepted.
                return;
            }
            //领取任务
            MissionData newdata = logic.AddMission(st.m_MissionId);
            NetLogic.Instance.SubmitMission(st.m_MissionId, newdata.nStatus);
        }
    }

    public void DoPK()
    {
        // Only requests the PK list; the fight itself is played out when event 200 arrives in
        // OnEvent.
        NetWork_GetPkInfo();
    }

    #region 
    /// <summary>
    /// Queues a skill save followed by a power update of 1; called after fights, copies and
    /// clean-outs.
    /// </summary>
    private void OnChangeScene()
    {   
        SaveSkill();
        NetWork_UpdatePow(1);
    }

    private void SaveSkill()
    {
        RaiseEventData pData = new RaiseEventData(193);
        // Like every event helper below, this only enqueues; the Update loop sends the event
        // later, to the master client only.
        pData.sendGroup = ReceiverGroup.MasterClient;

        Hashtable htdata = new Hashtable();
        int[] skillID = new int[] { 30400, 30500, 30600, 30700, 30800, 30900, 31000, 31100, 31200, 31300 };
        // One entry per hero type, taking skill ids from the fixed array by position, so
        // IHERO_TYPE_COUNT must not exceed its 10 entries.
        for (byte nPlace = 0; nPlace < (byte)IHERO_TYPE.IHERO_TYPE_COUNT; nPlace++)
        {

            Hashtable htSkillInfo = new Hashtable();
            htSkillInfo[(byte)1] = skillID[nPlace];
            htSkillInfo[(byte)N_Skill.SKILLPLACE] = nPlace;

            htdata.Add((byte)nPlace, htSkillInfo);
        }

        pData.HashData.Add((byte)1, htdata);
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    void AskDropItem(int DropID, int MonsterType, UnityEngine.Vector3 position)
    {
        RaiseEventData pData = new RaiseEventData(134);
        pData.sendGroup = ReceiverGroup.MasterClient;
        pData.HashData.Add((byte)100, DropID);
        pData.HashData.Add((byte)85, MonsterType);
        // Only x and z of the position are sent; KillMonster always passes the zero vector.
        pData.HashData.Add((byte)82, new float[] { position.x, position.z });
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    void Net_GetItem(byte getType, int itemId)
    {
        RaiseEventData pData = new RaiseEventData(135);
        pData.sendGroup = ReceiverGroup.MasterClient;
        pData.HashData.Add((byte)2, getType);
        pData.HashData.Add((byte)1, itemId);
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    /// <summary>
    /// Sent as event 138 with the type at key 2 and nParam at key 4. Key 3 is added only when
    /// nparam2 is not -1 and key 5 only for a non-null table, so -1 itself can never be sent as the
    /// second value.
    /// </summary>
    public void CostMoneyAndOther(byte type, int nParam, int nparam2 = -1, Hashtable htList = null)
    {
        RaiseEventData pData = new RaiseEventData(138);
        pData.sendGroup = ReceiverGroup.MasterClient;
        pData.HashData.Add((byte)2, type);
        pData.HashData.Add((byte)4, nParam);
        if (nparam2 != -1)
        {
            pData.HashData.Add((byte)3, nparam2);
        }
        if (htList != null)
        {
            pData.HashData.Add((byte)5, htList);
        }
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    void NetWork_UpdatePow(int nPow)
    {
        RaiseEventData pData = new RaiseEventData(204);
        pData.sendGroup = ReceiverGroup.MasterClient;
        pData.HashData.Add((byte)1, nPow);
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    void CopyCleanOut(int nCopyID,byte nType)
    {
        // The copy id goes under key 1 and the clean-out type under key 3.
        RaiseEventData pData = new RaiseEventData(166);
        pData.sendGroup = ReceiverGroup.MasterClient;
        pData.HashData.Add((byte)1, nCopyID);
        pData.HashData.Add((byte)3, nType);
        EventDataQueue.Instance.EnRaiseData(pData);
    }


    private void NetWork_GetPkInfo()
    {
        RaiseEventData pData = new RaiseEventData(200);
        pData.sendGroup = ReceiverGroup.MasterClient;
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    /// <summary>
    /// The fight type goes under key 0 and the target role id under key 1.
    /// </summary>
    private void NetWork_PkStart(long nTargetId, byte nType)
    {
        RaiseEventData pData = new RaiseEventData(201);
        pData.sendGroup = ReceiverGroup.MasterClient;
        pData.HashData.Add((byte)0, nType);
        pData.HashData.Add((byte)1, nTargetId);
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    /// <summary>
    /// Key 2 holds the winner's role id and key 3 the loser's.
    /// </summary>
    private void NetWork_PkEnd(long WinerId, long LossId, byte nType)
    {
        RaiseEventData pData = new RaiseEventData(202);
        pData.sendGroup = ReceiverGroup.MasterClient;
        pData.HashData.Add((byte)0, nType);
        pData.HashData.Add((byte)2, WinerId);
        pData.HashData.Add((byte)3, LossId);
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    #endregion

    /// <summary>
    /// When connected it sends operation 235 and then stops the thread and peer straight away.
    /// Status 13 is set and true is returned in every case.
    /// </summary>
    public bool ReturnToLoginScreen()
    {
        if (Connected)
        {
            peer.OpCustom((byte)235, null, true);
            Disconnect();
        }
        robotSt.status = 13;
        return true;
    }
}
