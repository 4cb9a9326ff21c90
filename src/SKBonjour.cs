/*
 * Platform layer for the Android build. InitPublishSDK attaches SKCameraController and the billing
 * listener to the main camera, activates Play Games, starts Adjust and GoogleIAB, then loads the
 * login level. Login goes through ApplyLogin, which picks a password source from
 * Game.Instance.m_Publish, records the chosen server in a three-slot recent list through Save,
 * resolves the server address and opens an account connection whose events SKCameraController then
 * handles. The Get methods are thin bridges that return strings from static methods of native Java
 * helper classes.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;
using System.Linq;
using Prime31;
using Facebook;
using Facebook.MiniJSON;
using Email;
using AccountSystemSdk;
using com.adjust.sdk;

/// <summary>
/// Distribution channel ids; Game.Instance.m_Publish holds one, and ProcessLoginBtn and ApplyLogin
/// branch on it. Members with no initializer count up from the member before them, so inserting or
/// reordering members changes their numbers, while the blocks that start at 7001, 8001, 9001 and
/// above keep fixed values.
/// </summary>
public enum PUBLISH_VERSION
{
	INTERNAL_VERSION = 0,

	SN_VERSION_APPSTORE,
	SN_VERSION_PP,
	SN_VERSION_I4,
	SN_VERSION_GOOGLE,
	SN_VERSION_91,
	SN_VERSION_WDJ,

	SN_ANDROID,

	APPCHINA_ANDROID,
	WAN_ANDROID,
	UC_ANDROID,
	AIYX_ANDROID,
	CHINAUNICOM_ANDROID,
	MZW_ANDROID,
	OPPO_ANDROID,
	ELMERO_ANDROID,
	ELMERO_ZB,
	ELMERO_JB,
	
	QIHU_ANDROID,
	DUOKU_ANDROID,
	ANZHI_ANDROID,
	WANDOUJIA_ANDROID,
	XIAOMI_ANDROID,
	YJ4399_ANDROID,

	YYB_ANDROID,

	WOODANT_ANDROID,

	HUAWEI_ANDROID,

	LENOVO_ANDROID,
	GIONEE_ANDROID,
	PIPAW_ANDROID,
	YOU49_ANDROID,
	WUGWAN_ANDROID,
	MMBILLING_ANDROID,
	MOBILEBASE_ANDROID,
	MUMAYI_ANDROID,
	UNIONSDK_ANDROID,
	VEXAGON_ANDROID,
	ILYCHINA_ANDROID,
	LIFETIME_ANDROID,

	SN_IPHONE_PP = 8001,
	SN_IPHONE_AISI,
	SN_IPHONE_KY,

	ACCOUNT_SN_ANDROID = 9001,

	VD_ANDROID = 9003,

	LITTLE_WEALTHGOD_ANDROID = 9004,

	ELMERO_APP = 7001,
	
	SOUTH_AMERICA_ANDROID = 10001,
	VIETNAM_ANDROID = 20001,
	VIETNAM_IOS = 20002,
	NORTHERN_AMERICA_ANDROID = 30001,
	NORTHERN_AMERICA_IOS = 30002,
	THAILAND_ANDROID = 40004,
	THAILAND_IOS = 40005,
	THAILAND_IOS_NOEVENT = 40006,


	SELTENOR_ANDROID = 201,
	SELTENOR_KORA,
	SELTENOR_KORA_ANDROID,

	ELMERO_IOS = 60001
}


public class SKBonjour
{
	public static string s_IPAddress;
	public static string s_IMEI;
	public static string s_MacAddress = null;
	static UIEventListener.VoidDelegate onClick00;
	static UIEventListener.VoidDelegate onClick10;
	static UIEventListener.VoidDelegate onClick20;
	/// <summary>
	/// Passes the current Unity Android activity and the given url to the static InitDirct method
	/// of a native crash handler class.
	/// </summary>
	public static void StartCrashHander(string url)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass cc = new AndroidJavaClass("com.BraleRio.application.CrashHander");
		cc.CallStatic("InitDirct", new object[] { jo, url });
	}
	public static void StartRecord()
	{
	}
	public static void StopRecord()
	{
	}
	public static void ShareVideo()
	{
	}
	
	/// <summary>
	/// Shows an OK/cancel tip box with OnQuit as its callback, so the game quits only through that
	/// callback and not when the box opens.
	/// </summary>
	public static void ProcessEscape()
	{
		MessageBox.Show("tip", "AskQuitTip", null, null, OnQuit, null,
			true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP, 6, null, null, null, null, null, null, null, false);
	}
	private static void OnQuit(object[] args)
	{
		QuitGameProcess();
	}
	/// <summary>
	/// Order matters here: the camera object is named and given its components before any service
	/// starts, and the login level loads last, once GoogleIAB has been initialised.
	/// </summary>
	public static void InitPublishSDK()
	{
		Debug.Log("enter init publishSDK....");
		Camera.main.gameObject.name = "Main Camera";
		// SKCameraController subscribes to account peer events in Start and pumps them every
		// frame, so login and payment results depend on this component being attached.
		Camera.main.gameObject.AddComponent<SKCameraController>();

		Camera.main.gameObject.AddComponent<GoogleIABEventListener>();
		GooglePlayGames.PlayGamesPlatform.Activate();
		//Advert Init

		Debug.Log ( "------初始化-----------" );
		//Init Setting for the system
		AdjustConfig config = new AdjustConfig ( "YOUR_ADJUST_APP_TOKEN", com.adjust.sdk.AdjustEnvironment.Sandbox);
		config.setLogLevel( com.adjust.sdk.AdjustLogLevel.Verbose);
		config.setAttributionChangedDelegate( attributionChangedDelegate );
		config.setLogDelegate( (String msg) => {
			Debug.Log( msg);
		});
		// Adjust is started disabled and in offline mode, so the config, log delegate and
		// attribution delegate are registered but tracking stays off until these flags are
		// changed.
		Adjust.setEnabled( false);
		Adjust.setOfflineMode( true);
		Adjust.start( config);

		// The argument is the store's public key that GoogleIAB takes at init.
		GoogleIAB.init(
			"MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAk29srBee92pAE/UuXBdKhiZGTNVmA/hzrZYvEJjvTrFq5a3tRj28TB7RM7FRRx2VZlNidPRBSCn8j9S9Mub/IEVBaY/ldLIDM9mwcNQYZJR5NydSMBJ6ZHgEm4xo/ozVgYkXE6axCAuE+WEmwfqG1sEpUXH1HauM5+MBVCf2OHKNQ6Hwfrl+KKTJ7OzWdrOcxSsLfV+dKy5aRdFsU703LhJNugXjj88b5KqGi94VEQqCVhBlffUJ2LmQ/IGawhnPS1RqpiicLrQ5z1tpbgTQgZ09gfrw004u7ok2G8MG3OhOhjmqvbV50CG2BbQFmGpQ87S3EP4r/AA7bi1asvC7twIDAQAB");
		BundlesController.m_Instance.LoadLevel("LoginGUI");
	}
	
	public static void ProcessBackToLogin()
	{
	}
	
	public static void ProcessHome()
	{}
	
	public static void QuitGameProcess()
	{
		Application.Quit();
	}
	
	
	public static void InitHero(RoleDataRaw role)
	{
		return;
	}
	
	/// <summary>
	/// Sets up the login screen's account, bind-mobile and forum buttons for the current channel.
	/// The switch sets the account button's localization key or hides it, and the channels in the
	/// long list hide it entirely. UNIONSDK_ANDROID leaves everything as it is, and any channel not
	/// listed falls to the default key.
	/// </summary>
	public static void ProcessLoginBtn(UIEventListener btn_AccountManger, UILocalize loc_AmountManager, UIEventListener btn_BindMobile, UIEventListener btn_Forum, UIEventListener btn_New)
	{
		switch (Game.Instance.m_Publish)
		{
			case PUBLISH_VERSION.SN_ANDROID:
			case PUBLISH_VERSION.APPCHINA_ANDROID:
			case PUBLISH_VERSION.WAN_ANDROID:
				{
					loc_AmountManager.Key = "MemberCenter";
					btn_New.gameObject.SetActive(false);
				}
				break;
			case PUBLISH_VERSION.UC_ANDROID:
			case PUBLISH_VERSION.OPPO_ANDROID:
			case PUBLISH_VERSION.WOODANT_ANDROID:
				{
					loc_AmountManager.Key = "MemberCenter";
				}
				break;
			case PUBLISH_VERSION.MZW_ANDROID:
			case PUBLISH_VERSION.HUAWEI_ANDROID:
				{
					loc_AmountManager.Key = "LoginOut";
				}
				break;
			case PUBLISH_VERSION.ELMERO_ANDROID:
			case PUBLISH_VERSION.QIHU_ANDROID:
			case PUBLISH_VERSION.DUOKU_ANDROID:
			case PUBLISH_VERSION.ANZHI_ANDROID:
			case PUBLISH_VERSION.WANDOUJIA_ANDROID:
			case PUBLISH_VERSION.XIAOMI_ANDROID:
			case PUBLISH_VERSION.YJ4399_ANDROID:
			case PUBLISH_VERSION.YYB_ANDROID:
			case PUBLISH_VERSION.LENOVO_ANDROID:
			case PUBLISH_VERSION.GIONEE_ANDROID:
			case PUBLISH_VERSION.PIPAW_ANDROID:
			case PUBLISH_VERSION.YOU49_ANDROID:
			case PUBLISH_VERSION.WUGWAN_ANDROID:
			case PUBLISH_VERSION.ELMERO_ZB:
			case PUBLISH_VERSION.ELMERO_JB:
			case PUBLISH_VERSION.MMBILLING_ANDROID:
			case PUBLISH_VERSION.VIETNAM_ANDROID:
			case PUBLISH_VERSION.VIETNAM_IOS:
			case PUBLISH_VERSION.NORTHERN_AMERICA_ANDROID:
			case PUBLISH_VERSION.NORTHERN_AMERICA_IOS:
			case PUBLISH_VERSION.THAILAND_ANDROID:
			case PUBLISH_VERSION.THAILAND_IOS:
			case PUBLISH_VERSION.LITTLE_WEALTHGOD_ANDROID:
			case PUBLISH_VERSION.SOUTH_AMERICA_ANDROID:
			case PUBLISH_VERSION.VD_ANDROID:
				{
					btn_AccountManger.gameObject.SetActive(false);
				}
				break;
			case PUBLISH_VERSION.MOBILEBASE_ANDROID:
				{
					loc_AmountManager.Key = "MoreGame";
				}
				break;
			case PUBLISH_VERSION.UNIONSDK_ANDROID:
				{
				}
				break;
			default:
				loc_AmountManager.Key = "btn_Account";
				break;
		}

		// Only these three channels show both the bind-mobile and forum buttons. Among all other
		// channels, only OPPO_ANDROID keeps the forum button.
		if (Game.Instance.m_Publish == PUBLISH_VERSION.ELMERO_APP
			|| Game.Instance.m_Publish == PUBLISH_VERSION.AIYX_ANDROID
			|| Game.Instance.m_Publish == PUBLISH_VERSION.CHINAUNICOM_ANDROID)
		{
			btn_BindMobile.gameObject.SetActive(true);
			btn_BindMobile.onClick += delegate(GameObject go)
			{
			};

			btn_Forum.gameObject.SetActive(true);
			btn_Forum.onClick += delegate(GameObject go)
			{
			};
		}
		else
		{
			btn_BindMobile.gameObject.SetActive(false);
		
			if (Game.Instance.m_Publish == PUBLISH_VERSION.OPPO_ANDROID)
			{
				btn_Forum.gameObject.SetActive(true);
				btn_Forum.onClick += delegate (GameObject go)
				{
				};
			}
			else
				btn_Forum.gameObject.SetActive(false);
		}
	}
	public static void RKCallUserCenter()
	{

	}

	public static void OpenLogin()
	{
		CommonUIManager.Instance.ShowUI(AccountSystemSdk.ID_FRAME.ID_SOUTH_AMERICAN_LOGIN_FRAME, null, false);
	}

	public static void AmoutManagerClick()
	{
		CommonUIManager.Instance.ShowUI(AccountSystemSdk.ID_FRAME.ID_USER_AUTHOR_FRAME, null, false);
	}
	public static void ProcessResume()
	{
		
	}
	
	public static string GetAndroidMac()
	{
		AndroidJavaClass java = new AndroidJavaClass("com.BraleRio.Eden.PlatFormUtility");
		return java.CallStatic<string>("GetMac");
	}
	public static string GetIMEI()
	{
		AndroidJavaClass java = new AndroidJavaClass("com.BraleRio.Eden.PlatFormUtility");
		return java.CallStatic<string>("GetIMEI");
	}
	public static string GetLocalIpAddress()
	{
		AndroidJavaClass java = new AndroidJavaClass("com.BraleRio.Eden.PlatFormUtility");
		return java.CallStatic<string>("GetLocalIpAddress");
	}
	
	public static string GetLocalMacAddressFromIp()
	{
		AndroidJavaClass java = new AndroidJavaClass("com.BraleRio.Eden.PlatFormUtility");
		return java.CallStatic<string>("GetLocalMacAddressFromIp");
	}
	
	public static string GetProcess()
	{
		AndroidJavaClass java = new AndroidJavaClass("com.BraleRio.BI.BIManager");
		return java.CallStatic<string>("getProcess");
	}
	public static string getService()
	{
		AndroidJavaClass java = new AndroidJavaClass("com.BraleRio.BI.BIManager");
		return java.CallStatic<string>("getService");
	}
	public static string getTasks()
	{
		AndroidJavaClass java = new AndroidJavaClass("com.BraleRio.BI.BIManager");
		return java.CallStatic<string>("getTasks");
	}
	
	public static void ShowAlert( string title, string content, string ok, string cancel,string functionOk,string functionCancel,string messageObject)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("runOnUiThread", new AndroidJavaRunnable(delegate(){
			AndroidJavaClass cc = new AndroidJavaClass("com.BraleRio.Eden.AlertBox");
			cc.CallStatic("Show", new object[] { title, content,ok,cancel,functionOk,functionCancel, messageObject });
		}));
	}

	/// <summary>
	/// Keeps a most-recent-first list of three servers in PlayerPrefs. The chosen server goes
	/// first, then the old first, second and third entries in that order, skipping any already in
	/// the list; at most three are written back. Example: chosen "S5" with stored S2, S5, S7 builds
	/// S5, S2, S7. GetString returns an empty string for missing keys, so empty entries can be
	/// kept, though only one of them, because duplicates are skipped.
	/// </summary>
	public static void Save()
	{
		string first = PlayerPrefs.GetString("FirstServer");
		string second = PlayerPrefs.GetString("SecondServer");
		string third = PlayerPrefs.GetString("ThirdServer");
		List<string> strList = new List<string>();
		// RecentSever holds only the latest choice, apart from the three-slot list.
		PlayerPrefs.SetString("RecentSever", UIServer.ChooseServer);
		strList.Add(UIServer.ChooseServer);
		if (!strList.Contains(first))
		{
			strList.Add(first);
		}
		if (!strList.Contains(second))
		{
			strList.Add(second);
		}
		if (!strList.Contains(third))
		{
			strList.Add(third);
		}

		int nCounte = 0;
		foreach (var item in strList)
		{
			switch (nCounte)
			{
				case 0:
					PlayerPrefs.SetString("FirstServer", item);
					break;
				case 1:
					PlayerPrefs.SetString("SecondServer", item);
					break;
				case 2:
					PlayerPrefs.SetString("ThirdServer", item);
					break;
			}
			nCounte++;
			if (nCounte > 2)
				break;
		}
	}

	static public string s_KamcordOpen;
	static public float logintime;

	static System.Action<string> s_LoginCallback;


	/// <summary>
	/// Starts the network login. The password comes from Game.Instance, or from the account peer's
	/// stored Elmero_Jeson for the listed channels. With no password it opens the login frame
	/// instead. Otherwise it shows the loading indicator, saves the server choice, sets
	/// GameServerIP and GameServerID from ServerConfig, switches to network mode and reconnects the
	/// account peer.
	/// </summary>
	public static void ApplyLogin()
	{
		string passwod = Game.Instance.Passwod;
		// Records when the login began, in Time.time seconds.
		logintime = Time.time;
		switch (Game.Instance.m_Publish)
		{
			case PUBLISH_VERSION.AIYX_ANDROID:
			case PUBLISH_VERSION.CHINAUNICOM_ANDROID:
			case PUBLISH_VERSION.ELMERO_ZB:
			case PUBLISH_VERSION.ELMERO_JB:
			case PUBLISH_VERSION.MMBILLING_ANDROID:
			case PUBLISH_VERSION.ELMERO_APP:
			case PUBLISH_VERSION.ELMERO_ANDROID:
				{
					passwod = PlatAccountPeer.Instance.Elmero_Jeson;
				}
				break;
		}

		UTools.__LogInfo("ApplyLogin");
		if (string.IsNullOrEmpty(passwod))
		{
			UTools.__LogInfo("ApplyLogin = null");
			OpenLogin();
			return;
		}
		
		// The indicator is turned on here; SKCameraController.OnShaLou turns it off again by
		// passing false.
		if (GlobalTools.Instance.onShaLou != null)
			GlobalTools.Instance.onShaLou(true);
		
		UTools.__LogInfo("dsdfsdfs = " + Time.time.ToString());

		if (string.IsNullOrEmpty(UIServer.ChooseServer))
		{
			if (GlobalTools.Instance.onShaLou != null)
				GlobalTools.Instance.onShaLou(false);
			return;
		}
		else
		{
			Save();

			
			// When m_IsDns is 0, the configured IP field is used as it is; otherwise it is treated
			// as a host name and resolved first.
			int isDns = ServerConfig.dic[UIServer.ChooseServer].m_IsDns;
			if (isDns == 0)
			{
				Game.Instance.GameServerIP = ServerConfig.dic[UIServer.ChooseServer].IP + ":" + ServerConfig.dic[UIServer.ChooseServer].port;
				Game.Instance.GameServerID = ServerConfig.dic[UIServer.ChooseServer].m_serverid;
			}
			else
			{
				// Dns.GetHostEntry blocks the calling thread until resolution finishes. Only the
				// first returned address is used: a host resolving to address A with port 5055
				// gives "A:5055". If resolution fails or returns nothing, login stops here with
				// the indicator off, and GameServerIP keeps its previous value.
				IPHostEntry en = null;
				try
				{
					en = Dns.GetHostEntry(ServerConfig.dic[UIServer.ChooseServer].IP);
				}
				catch (Exception)
				{
					en = null;
				}
				if (en != null && en.AddressList.Length > 0)
				{
					Game.Instance.GameServerIP = en.AddressList[0].ToString() + ":" + ServerConfig.dic[UIServer.ChooseServer].port;
					Game.Instance.GameServerID = ServerConfig.dic[UIServer.ChooseServer].m_serverid;
				}
				else
				{
					if (GlobalTools.Instance.onShaLou != null)
						GlobalTools.Instance.onShaLou(false);
					return;
				}
			}
			Game.Instance.m_GameMode = GameMode.MODE_NET;
			// Existing connections are dropped first, so the new connection starts in the login
			// state and not on top of an old session.
			PlatAccountPeer.Instance.DisconnectAll();
			PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_LOGIN);
		}
	}
	
	/// <summary>
	/// Adjust calls this when the install's attribution changes. It only logs the fields that are
	/// not null.
	/// </summary>
	public static void attributionChangedDelegate( com.adjust.sdk.AdjustAttribution attribution)
	{
		Debug.Log( "Attribution changed");
		
		if ( attribution.trackerName != null)
			Debug.Log( "trackerName " + attribution.trackerName);
		if ( attribution.trackerToken != null)
			Debug.Log( "trackerToken " + attribution.trackerToken);
		if ( attribution.network != null)
			Debug.Log( "network " + attribution.network);
		if ( attribution.campaign != null)
			Debug.Log( "campaign " + attribution.campaign);
		if ( attribution.adgroup != null)
			Debug.Log( "adgroup " + attribution.adgroup);
		if ( attribution.creative != null)
			Debug.Log( "creative " + attribution.creative);
	}
};
