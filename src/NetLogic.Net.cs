/*
 * The connection's requests (login, role list, entering the game, rooms, server time, saves,
 * missions, copies and the room entries that Game offers) and the handlers of their replies.
 * The login chain: Game's connect sends LOGIN; its reply asks for the role list; the role list
 * fills the hero and enters the game with that role; the ENTER_GAME reply ends a reconnect. The
 * JOIN reply's room members are read as the robot reads them (Robot_logic.OnOperationResponse).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using LocalTimeAdjustment;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static partial class NetOpCode
{
    public const byte GET_SERVER_TIME = 100;
    public const byte SUBMIT_MISSION = 101;
    public const byte UPDATE_COPY_INFO_STATUS = 102;
    public const byte GET_DAY_GAME_POINT = 103;
    public const byte GET_ACTIVE_COUNT = 104;
    public const byte GET_ACTIVE_SOUL_CIRCLE = 105;
    public const byte ENTER_BOSS_ROOM = 106;
    public const byte ENTER_GUILD_GUARD = 107;
}

public partial class NetLogic
{
    /// <summary>A room join: the robot logic reads the room's members.</summary>
    private static void OnJoinReply(OperationResponse response)
    {
        new Robot_logic(null).OnOperationResponse(response);
    }

    /// <summary>
    /// Logs in to the game server as the robot does: account (key 0), password (1), client
    /// type text (2, the extra text for SOUTH_AMERICA_ANDROID) and publish version (3).
    /// </summary>
    public bool Login()
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        if (Game.Instance.m_Publish != PUBLISH_VERSION.SOUTH_AMERICA_ANDROID)
        {
            Game.Instance.p_StrOther = Game.Instance.ClientType.ToString();
        }
        op.Add((byte)0, Game.Instance.Account);
        op.Add((byte)2, Game.Instance.p_StrOther);
        op.Add((byte)3, (byte)Game.Instance.m_Publish);
        op.Add((byte)1, Game.Instance.Passwod);
        return Send(NetOpCode.LOGIN, op);
    }

    public bool GetRoleList()
    {
        return Send(NetOpCode.GET_ROLE_LIST, null);
    }

    /// <summary>
    /// Enters the main scene with the hero's role, in the robot's layout: scene name (0),
    /// scene type (1), the role table (249) with the dress models (35), and -1 at 224.
    /// </summary>
    public bool EnterGame()
    {
        Hero hero = Hero.MyHero;
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, Application.loadedLevelName);
        op.Add((byte)1, SCENETYPE.SCENETYPE_MAIN);
        op.Add((byte)2, true);
        Hashtable htData = new Hashtable();
        htData.Add((byte)2, hero.RoleType);
        htData.Add((byte)1, hero.myRoleData.RoleName);
        htData.Add((byte)3, hero.myRoleData.Sex);
        htData.Add((byte)0, hero.myRoleData.RoleID);
        htData.Add((byte)31, hero.myRoleData.mHeroPeerage.m_nLevel);
        htData.Add((byte)10, hero.myRoleData.mVIPLevel);
        htData.Add((byte)4, hero.myRoleData.Level);
        Hashtable htModel = new Hashtable();
        htModel.Add((byte)N_DressLogin.DressPants, hero.DressingModels[(int)EPOS.EPOS_PANTS]);
        htModel.Add((byte)N_DressLogin.DressClothes, hero.DressingModels[(int)EPOS.EPOS_COAT]);
        htModel.Add((byte)N_DressLogin.DressWeapon, hero.DressingModels[(int)EPOS.EPOS_WEAPON]);
        htModel.Add((byte)N_DressLogin.DressGlove, hero.DressingModels[(int)EPOS.EPOS_GLOVES]);
        htModel.Add((byte)N_DressLogin.DressBoots, hero.DressingModels[(int)EPOS.EPOS_SHOES]);
        htModel.Add((byte)N_DressLogin.DressHat, hero.DressingModels[(int)EPOS.EPOS_HAT]);
        htData.Add((byte)35, htModel);
        htData.Add("T", (byte)2);
        op.Add((byte)249, htData);
        op.Add((byte)250, true);
        op.Add((byte)224, -1);
        return Send(NetOpCode.ENTER_GAME, op);
    }

    /// <summary>Joins a room by its id (key 255); the reply lists its members.</summary>
    public bool JoinRoom(string roomID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)255, roomID);
        return Send(NetOpCode.JOIN, op);
    }

    /// <summary>Has the server store the hero's role (role id at key 0).</summary>
    public bool SaveRoleInfo()
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, Hero.MyHero.myRoleData.RoleID);
        return Send(NetOpCode.SAVE_ROLE_INFO, op);
    }

    /// <summary>
    /// Asks for the server's time; type (key 0) comes back with it: 1 the half-hourly clock
    /// correction, 2 the main screen's time label.
    /// </summary>
    public bool Getservertime(int type)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)type);
        return Send(NetOpCode.GET_SERVER_TIME, op);
    }

    /// <summary>Reports a mission's new status (mission id at key 0, status at key 1).</summary>
    public bool SubmitMission(int missionId, int status)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, missionId);
        op.Add((byte)1, (byte)status);
        return Send(NetOpCode.SUBMIT_MISSION, op);
    }

    /// <summary>Reports a copy's status (copy id at key 0, status at key 1, value at key 2).</summary>
    public bool UpdateCopyInfoStatus(int copyId, int status, int value)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, copyId);
        op.Add((byte)1, (byte)status);
        op.Add((byte)2, value);
        return Send(NetOpCode.UPDATE_COPY_INFO_STATUS, op);
    }

    /// <summary>Claims the day's free stamina.</summary>
    public bool GetDayGamePoint()
    {
        return Send(NetOpCode.GET_DAY_GAME_POINT, null);
    }

    public bool GetActiveCount()
    {
        return Send(NetOpCode.GET_ACTIVE_COUNT, null);
    }

    public bool GetActiveSoulCircle()
    {
        return Send(NetOpCode.GET_ACTIVE_SOUL_CIRCLE, null);
    }

    /// <summary>Enters the world boss room; key 0: whether the other players are shown.</summary>
    public bool EnterBossRoom(bool showOtherPlayer)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, showOtherPlayer);
        return Send(NetOpCode.ENTER_BOSS_ROOM, op);
    }

    public bool EnterGuildGuard()
    {
        return Send(NetOpCode.ENTER_GUILD_GUARD, null);
    }

    /// <summary>Return code 0: logged in, the role list is asked for. Otherwise the session ends with a dialog.</summary>
    private static void OnLoginReply(OperationResponse response)
    {
        if (response.ReturnCode == 0)
        {
            Game.Instance.m_GameCurStatus = GameStatus.GAME_STATUS_AUTH_LOGIN;
            Instance.GetRoleList();
            return;
        }
        UTools.__LogInfo("game login refused rc=" + response.ReturnCode + " " + response.DebugMessage);
        Game.Instance.Disconnect();
        if (Game.Instance.bReconnecting)
        {
            return;
        }
        MessageBox.Show("error", "GameLoginFail", new string[] { response.ReturnCode.ToString() }, null, null, null, true, MessageBox.MESSAGE_BOX_TYPE.OK);
    }

    /// <summary>
    /// The role table at key 0 (as the robot reads it; numbers in any boxed type) becomes the
    /// hero's role, and the game is entered with it. No table, or an empty one: nothing to enter.
    /// The keys are those of the role data sent on entering: 0 id, 1 name, 2 class, 3 sex, 4 level,
    /// 10 VIP level, 31 peerage level, 35 dress models (by N_DressLogin); and, each optional, the
    /// hero's values: 5 HP, 6 max HP, 7 gold, 8 gems, 9 fight power, 11 icon, 12 guild id (-1:
    /// none), 13 int[] the two stamina maxima, 14 int[] the stamina by kind, 15 a table of base
    /// attributes (AttrForUI number: value), 16 int[] the day's uses of each VIP action, 22 the
    /// spirit, 23 MP, 24 max MP, 25 the current mission. The hero's skills are then set up for its
    /// class.
    /// </summary>
    private static void OnRoleListReply(OperationResponse response)
    {
        Hashtable role = response[(byte)0] as Hashtable;
        if (role == null || role.Count == 0)
        {
            UTools.__LogInfo("role list empty rc=" + response.ReturnCode);
            return;
        }
        Hero hero = Hero.MyHero;
        hero.RoleId = long.Parse(role[(byte)0].ToString());
        hero.Name = role[(byte)1].ToString();
        hero.RoleType = int.Parse(role[(byte)2].ToString());
        hero.Sex = int.Parse(role[(byte)3].ToString());
        hero.Level = int.Parse(role[(byte)4].ToString());
        hero.MaxHP = IntOf(role[(byte)6], hero.MaxHP);
        hero.HP = IntOf(role[(byte)5], hero.HP);
        hero.MaxMP = IntOf(role[(byte)24], hero.MaxMP);
        hero.MP = IntOf(role[(byte)23], hero.MP);
        hero.myRoleData.currMission = IntOf(role[(byte)25], hero.myRoleData.currMission);
        hero.Gold = IntOf(role[(byte)7], hero.Gold);
        hero.Gem = IntOf(role[(byte)8], hero.Gem);
        hero.mFightPower = IntOf(role[(byte)9], hero.mFightPower);
        hero.Spirit = IntOf(role[(byte)22], hero.Spirit);
        hero.myRoleData.mVIPLevel = IntOf(role[(byte)10], 0);
        hero.RoleLoginData.viplevel = hero.myRoleData.mVIPLevel;
        if (role[(byte)11] != null)
        {
            hero.IconName = role[(byte)11].ToString();
        }
        hero.RoleLoginData.guildID = IntOf(role[(byte)12], -1);
        int[] maxima = role[(byte)13] as int[];
        if (maxima != null && maxima.Length > 1)
        {
            hero.MaxGamePoint01 = maxima[0];
            hero.MaxGamePoint02 = maxima[1];
        }
        int[] stamina = role[(byte)14] as int[];
        for (int i = 0; stamina != null && i < stamina.Length && i < hero.AttrData.gamePoint.Length; i++)
        {
            hero.AttrData.gamePoint[i] = stamina[i];
        }
        Hashtable attrs = role[(byte)15] as Hashtable;
        if (attrs != null)
        {
            foreach (DictionaryEntry attr in attrs)
            {
                hero.AttrData.baseAttr[(AttrForUI)Convert.ToInt32(attr.Key)] = Convert.ToInt32(attr.Value);
            }
        }
        hero.myRoleData.m_VIPActionTimes = role[(byte)16] as int[];
        hero.myRoleData.mHeroPeerage.m_nLevel = IntOf(role[(byte)31], hero.myRoleData.mHeroPeerage.m_nLevel);
        ReadModels(role[(byte)35] as Hashtable, hero.DressingModels);
        hero.RefreshPlayerModel();
        SkillManager.MySkill.InitHeroSkill();
        hero.UpdateAttrData();
        Game.Instance.m_GameCurStatus = GameStatus.GAME_STATUS_LOADED_LOGIN;
        MultiplayManager.Instance.AddNewEvent(MPETypes.GET_ROLE_INFOR, null);
        Instance.EnterGame();
    }

    /// <summary>The dress models of a role table (by N_DressLogin) into models, by EPOS; absent ones stay.</summary>
    private static void ReadModels(Hashtable table, int[] models)
    {
        if (table == null)
        {
            return;
        }
        ReadModel(table, N_DressLogin.DressWeapon, EPOS.EPOS_WEAPON, models);
        ReadModel(table, N_DressLogin.DressClothes, EPOS.EPOS_COAT, models);
        ReadModel(table, N_DressLogin.DressPants, EPOS.EPOS_PANTS, models);
        ReadModel(table, N_DressLogin.DressGlove, EPOS.EPOS_GLOVES, models);
        ReadModel(table, N_DressLogin.DressBoots, EPOS.EPOS_SHOES, models);
        ReadModel(table, N_DressLogin.DressHat, EPOS.EPOS_HAT, models);
    }

    private static void ReadModel(Hashtable table, N_DressLogin key, EPOS pos, int[] models)
    {
        object value = table[(byte)key];
        if (value != null)
        {
            models[(int)pos] = int.Parse(value.ToString());
        }
    }

    /// <summary>
    /// Return code 1: entered as master player, above 1: entered; the local player (actor number
    /// at key 254, role name at key 0) is queued for the scene. 0 or less: not entered.
    /// </summary>
    private static void OnEnterGameReply(OperationResponse response)
    {
        if (response.ReturnCode < 1)
        {
            UTools.__LogInfo(" please enter again .... rc=" + response.ReturnCode);
            return;
        }
        object pid = response[(byte)254];
        string roleName = GetString(response.Parameters, 0, Hero.MyHero.Name);
        Player pLocalPlayer = new Player(pid is int ? (int)pid : 0);
        pLocalPlayer.IsMasterPlayer = response.ReturnCode == 1;
        pLocalPlayer.PlayerName = roleName;
        PlayerDataQueue.Instance.EnPlayerData(pLocalPlayer);
        MultiplayManager.Instance.AddNewEvent(MPETypes.ENTER_GAME, new object[] { roleName });
        Game.Instance.OnEnteredGame();
    }

    private static void OnSaveRoleReply(OperationResponse response)
    {
        UTools.__LogInfo("SAVE_ROLE_INFO rc=" + response.ReturnCode);
    }

    /// <summary>
    /// The server's time (key 1, seconds since 1970 UTC) sets the game's clock; for type 2 (key 0)
    /// the main screen's time label shows it.
    /// </summary>
    private static void OnServerTimeReply(OperationResponse response)
    {
        object seconds = response[(byte)1];
        if (response.ReturnCode != 0 || seconds == null)
        {
            return;
        }
        DateTime serverTime = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(seconds)).LocalDateTime;
        Localtimeadjustment.SetServerTime(serverTime);
        MainFrame.timeServer = serverTime;
        object type = response[(byte)0];
        if (type != null && Convert.ToInt32(type) == 2 && MainFrame.MyFrame != null && MainFrame.MyFrame.mShowTime != null)
        {
            MainFrame.MyFrame.mShowTime.text = serverTime.ToString("HH:mm:ss");
        }
    }
}
