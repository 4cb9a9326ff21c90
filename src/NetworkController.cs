/*
 * Drives client work from one MonoBehaviour on each physics tick. FixedUpdate updates the UI
 * managers, pet AIs and resource loading, then hands a bounded batch of queued server events to
 * MultiplayManager before MultiplayManager and Game update. Registered headers and pet AIs sit in
 * static lists shared by every caller and are updated again in LateUpdate. While Game is
 * reconnecting, a 15-second watchdog opens a dialog whose buttons retry or return to login. Two
 * invoke timers tick the adjusted clock each second and request server time every half hour.
 */
using System;
using ExitGames.Client.Photon;
using LocalTimeAdjustment;
using UnityEngine;
public class NetworkController : singleDontDestroy<NetworkController>
{
	/// <summary>
	/// Start of the current reconnect wait; null means the watchdog has not begun timing it.
	/// </summary>
	public static DateTime? m_CheckTime = null;
	/// <summary>
	/// Set once the reconnect dialog is shown, so it is not shown again every tick until
	/// OnReconnect clears it.
	/// </summary>
	public static bool bBreak = false;

	private int m_EventDealCount = 0;

	private static bool m_sendToken = false;
	private static bool m_RecievedToken = false;

	/// <summary>
	/// Event handling time in milliseconds above which a slow event is logged; Start sets it to
	/// 100.
	/// </summary>
	public float showCost;

	private WWWForm m_tokenForm;
	private WWW m_tokenWWW;

	/// <summary>
	/// Fight power recorded on pause and compared on resume.
	/// </summary>
	private int fightpower;

	private static BetterList<UIHeaderInfor> mHeaderInfos = new BetterList<UIHeaderInfor>();
	private static BetterList<PetAI> m_PetAis = new BetterList<PetAI>();

	/// <summary>
	/// Skips duplicates so one pet is not added twice and updated twice per tick.
	/// </summary>
	public static void AddPetAi(PetAI pet)
	{
		if (!m_PetAis.Contains(pet))
		{
			m_PetAis.Add(pet);
		}
	}

	public static void RemovePetAi(PetAI pet)
	{
		if (m_PetAis.Contains(pet))
		{
			m_PetAis.Remove(pet);
		}
	}

	public static void AddHeaderInfo(UIHeaderInfor header)
	{
		if (!mHeaderInfos.Contains(header))
		{
			mHeaderInfos.Add(header);
		}
	}

	public static void RemoveHeaderInfo(UIHeaderInfor header)
	{
		if (mHeaderInfos.Contains(header))
		{
			mHeaderInfos.Remove(header);
		}
	}

	private void LateUpdate()
	{
		foreach (var infor in mHeaderInfos)
		{
			if (null != infor)
			{
				infor.LateUpdateHeader();
			}
		}

		foreach (var ai in m_PetAis)
		{
			ai.LateUpdatePetAi();
		}
	}

	private void Start()
	{
		Game.GetSystemInfo();
		showCost = 100f;
	}

	private void Update()
	{
		if (Application.loadedLevelName == "Switch")
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Home))
		{
			SKBonjour.ProcessHome();
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.QUIT_GAME)
			{
				SKBonjour.ProcessEscape();
			}
		}
	}

	private void OnReconnect(object[] arg)
	{
		// Clearing bBreak lets the watchdog time this new attempt and show the dialog again if it
		// also stalls.
		bBreak = false;
		Game.Instance.bReconnecting = true;
		Game.Instance.GoLogin(true);
	}

	private void OnReturnLogin(object[] arg)
	{
		Game.Instance.bIngameOutLine = false;
		Game.Instance.bReconnecting = false;
		Time.timeScale = 1f;
		Game.Instance.GoLogin(false);
	}

	public static void ResetCheckTime()
	{
		// Backdating by 30 seconds already exceeds the 15-second limit, so if a reconnect is in
		// progress the dialog opens on the next FixedUpdate.
		m_CheckTime = Localtimeadjustment.Now.AddSeconds(-30);
	}

	private void FixedUpdate()
	{
		if (Application.loadedLevelName == "Switch")
		{
			return;
		}

		if (null != CommonUIManager.Instance)
		{
			CommonUIManager.Instance.UpdateUIMager();
		}

		if (null != UIHintManager.instance)
		{
			UIHintManager.instance.FixedUpdateHint();
		}

		if (null != DropFunction.instance)
		{
			DropFunction.instance.FixedUpdateDropFunction();
		}

		foreach (var pet in m_PetAis)
		{
			pet.FixedUpdatePetAi();
		}

		ResourceLoadingManager.Runtime_Update();

		// While a scene loads, queued events stay queued and MultiplayManager and Game are not
		// updated this tick.
		if (GameSceneManager.s_LoadScene)
			return;

		{
			// Batch size is 40 events, or 20 when the frame delta exceeds half a second.
			int dealCount = 40;
			if (Time.deltaTime > 0.5)
				dealCount = 20;
			if (Game.Instance.bReconnecting && bBreak == false)
			{
				if (m_CheckTime == null)
					m_CheckTime = Localtimeadjustment.Now;
				if ((Localtimeadjustment.Now - m_CheckTime.Value).TotalSeconds >= 15)
				{
					if (GlobalTools.Instance.OnGameReconnect != null)
					{
						GlobalTools.Instance.OnGameReconnect(false);
					}
					// bBreak stops further checks, and clearing m_CheckTime makes the next attempt
					// start timing from zero.
					bBreak = true;
					m_CheckTime = null;
					string content = Localization.instance.Get("ContinueonLine");
					MessageBox.Show("error", content, null, null, OnReconnect, OnReturnLogin, true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL);
				}
			}

			EventData evt;
			// One event is taken before counting, so evtCount is what remains behind it.
			EventDataQueue.Instance.DeEventData(out evt);
			m_EventDealCount = 0;
			int evtCount = EventDataQueue.Instance.GetEventCount();
			bool unlimit = false;
			// With 50 queued, the first is taken, evtCount is 49 and unlimit is true; the
			// post-incremented counter first reaches 40 after the 41st event, so 41 run. With 10
			// queued, evtCount is 9 and all 10 run.
			if (evtCount >= dealCount)
				unlimit = true;
			DateTime timeBefore = Localtimeadjustment.Now;
			while (evt != null)
			{
				try
				{
					DateTime start = Localtimeadjustment.Now;
					MultiplayManager.Instance.BoardcastSyncEvent(evt);
					TimeSpan used = Localtimeadjustment.Now - start;
					if (used.TotalMilliseconds >= showCost)
					{
						UTools.__LogWarning("2 UpdateNetworkcon event toologn code = " + evt.Code.ToString() + ";cost=" + used.TotalMilliseconds.ToString());
					}
				}
				catch (Exception ex)
				{
					// A failing event is logged with all its parameters and reported, then the
					// loop moves on to the next event.
					string param = string.Empty;
					foreach (System.Collections.Generic.KeyValuePair<byte, System.Object> entry in evt.Parameters)
					{
						param += string.Format("Key={0},Value={1};", entry.Key, entry.Value);
					}
					string message = string.Format("2 netcon={0} {1} {2}", evt.Code, ex.Message, param);
					UTools.__LogError(message);
					GlobalTools.Instance.ClientMessageCommit(message);
				}
				finally
				{
				}
				if (unlimit)
				{
					if (m_EventDealCount++ >= dealCount)
						break;
				}
				else
				{
					if (m_EventDealCount++ >= evtCount)
						break;
				}
				EventDataQueue.Instance.DeEventData(out evt);
			}
			TimeSpan totalUsedTime = Localtimeadjustment.Now - timeBefore;
			if (totalUsedTime.TotalMilliseconds >= 500)
			{
				UTools.__LogWarning("NetCost toolong =" + evtCount.ToString());
			}
		}
		// Runs on every tick that is not loading a scene, even when the queue was empty.
		MultiplayManager.Instance.UpdateEvent();
		Game.Instance.UpdateGameEvent();
	}

	void OnApplicationQuit()
	{
		Game.Instance.Disconnect();
	}

	private void OnLogBack(string param)
	{
	}

	void OnApplicationPause(bool pause)
	{
		try
		{
			if (!pause)
			{
				PushManager.myPushMgr.ClearLoca();
				SKBonjour.ProcessResume();

				if (Game.Instance.m_GameMode == GameMode.MODE_NET && Hero.MyHero.myRoleData != null)
				{
					// If fight power changed while paused, the game logs in again and saves.
					if (fightpower != Hero.MyHero.mFightPower)
					{
						Game.Instance.GoLogin(true);
						Game.Instance.Save();
					}
				}
			}
			else
			{
				if (Hero.MyHero.myRoleData != null)
				{
					fightpower = Hero.MyHero.mFightPower;
				}
				PushManager.myPushMgr.PushAndroid();
			}
		}
		catch (Exception)
		{

		}
	}

	void OnApplicationFocus(bool focus)
	{
		if (focus == true)
		{
			if (Application.loadedLevelName == "RealLogin")
			{

				if (ResourceLoadingManager.InTime != null)
				{
					TimeSpan elapsed = (LocalTimeAdjustment.Localtimeadjustment.Now - ResourceLoadingManager.InTime).Value;
					// Days and Hours are checked because Minutes holds only the minute part: 1
					// hour 5 minutes has Minutes 5, but Hours is 1, so it still times out.
					if (elapsed.Days > 0 || elapsed.Hours > 0 || elapsed.Minutes >= ResourceLoadingManager.nTimeOut)
					{
						MessageBox.Show("tip", "LoginTimeOut", null, null, OnOkCallBack, null, true, MessageBox.MESSAGE_BOX_TYPE.OK);
					}
				}
			}
		}
	}

	void OnOkCallBack(object[] args)
	{
		ResourceLoadingManager.ReSetResourceLoading();
	}

	public void CancelUpdatetime()
	{
		// The string must match the Updatetime method, since CancelInvoke finds it by name.
		this.CancelInvoke("Updatetime");
	}

	public void CancelRepeattime()
	{
		this.CancelInvoke("RepeatTime");
	}

	void Updatetime()
	{
		// Called every second by StartUpdatetime, it advances the adjusted clock by one second
		// each call.
		LocalTimeAdjustment.Localtimeadjustment.AddSeconds(1);
	}

	public void StartUpdatetime()
	{
		this.InvokeRepeating("Updatetime", 0f, 1f);
	}

	public void RepeatVerifyTime()
	{
		//定时30分钟向服务器发起请求 矫正时间
		this.InvokeRepeating("RepeatTime", 1800f, 1800f);
	}

	/// <summary>
	/// Runs 30 minutes after RepeatVerifyTime, then every 30 minutes until CancelRepeattime.
	/// </summary>
	void RepeatTime()
	{
		NetLogic.Instance.Getservertime(1);
		Debug.Log("i am request server time");
	}

}
