/*
 * Keeps one queue of pending dialogs and always displays its head. The static Show builds an
 * entry, queues it and redraws; the ok, cancel, close and Escape paths drop the head, draw the
 * next entry and only then run the dropped entry's callback. Each entry chooses a tip layout or
 * one of two input layouts, and separately chooses which buttons appear. Opening and hiding also
 * step the shared Android back-key flag one level up or down, so other screens can tell that a
 * dialog is covering them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBox : MonoBehaviour 
{
	public enum MESSAGE_BOX_TYPE
	{
		NONE,//没有按钮
		OK_CANEL,//两个按钮:ok到按钮+取消按钮
		ONLY_OK,//只有单个ok按钮
		OK,//只有确定按钮
	}
	
	public enum MESSAGE_TYPE
	{
		TIP,//提示内容  此为默认类型
		INPUT,//输入框 需要输入
		INPUTBUY,//购买体力 带钻石 输入
	};
	
	public UIEventListener btn_ok;
	public UIEventListener btn_cancel;	
	public UIEventListener btn_close;
	public UIEventListener btn_SingleOk;
	public UILocalize localize;
	public UILocalize title;
	public GameObject baseGo;
	
	public GameObject inputGo;

	public UIInput input;
	public UILocalize inputTitle;
	public UILocalize inputChangeText;

	public UISprite inputHeadIcon;
	public UISprite inputMoneyType;

	public UIEventListener btn_Max;
	

	public delegate void MessageBoxCallBack(System.Object[] args);
	
	public class MessageBoxPoolEle
	{
		public string title;
		public string key;
		public string[] replaceTexts;
			
		public System.Object[] args;
		public MessageBoxCallBack onOk;
		public MessageBoxCallBack onCancel;	
		public MessageBoxCallBack onInputChange;
		public MessageBoxCallBack onMax;
		
		public MESSAGE_BOX_TYPE type;
		public MESSAGE_TYPE mType;
		public int inputCharNum;
		
		public string inputTitle;
		public string[] inputTitleReplaceText;
		public string inputChangeText;
		public string[] inputChangeTextReplaceText;
		
		public string inputStringHeadIcon;
		
		public bool DigitalOnly;
	}
	
	/// <summary>
	/// Index 0 is the dialog on screen; later entries wait until the earlier ones are dismissed.
	/// </summary>
	private List<MessageBoxPoolEle> pool=new List<MessageBoxPoolEle> ();
	
	/// <summary>
	/// Set in Awake; the static entry points act on this single live box.
	/// </summary>
	private static MessageBox instance=null;
	
	public static string InputText
	{
		get
		{
			return instance.input.text;
		}
		set
		{
			instance.input.text =value;
		}
	}

	public static string InputChangeTextKey
	{
		set
		{
			instance.inputChangeText.Key=value;
		}
	}
	
	public static string[] InputChangeTextReplaceText
	{
		set
		{
			instance.inputChangeText.RepacleText=value;
		}
	}

		
	// Use this for initialization
	void Start () 
	{
		// Cancel and the close button share one handler, as do both ok buttons, so the layout
		// chosen in Show decides which of them the player can reach.
		if(null!=btn_ok)
		{
			btn_ok.onClick+=OnOkClick;
		}
		
		if(null!=btn_cancel)
		{
			btn_cancel.onClick+=OnCancelClick;
		}
		
		if(null!=btn_close)
		{
			btn_close.onClick+=OnCancelClick;
		}
		if(null!=btn_SingleOk)
		{
			btn_SingleOk.onClick+=OnOkClick;
		}

		btn_Max.onClick+=OnMax;
		
		// Entries queued between Awake and Start stay visible; an empty box starts hidden.
		if(pool.Count<=0)
		{
			HIde ();
		}
	}
	
	void Update()
	{
		// Escape counts as cancel only while the close button is shown, so ONLY_OK and NONE
		// dialogs ignore it.
		if(null!=btn_close&&btn_close.gameObject.activeSelf&&Input.GetKeyDown(KeyCode.Escape))
		{
			OnCancelClick(this.gameObject);
		}
	}
	
	void Awake()
	{
		instance=this;
	}
	
	
	
	/// <summary>
	/// Hides before clearing, so the back-key flag is stepped down once while the box is still
	/// active.
	/// </summary>
	public static void ClearAll()
	{
		if(null!=instance)
		{
			instance.HIde ();
			instance.pool.Clear ();	
		}
	}
	
	public static void Show(string title,string key, string[] replaceText, System.Object[] args, MessageBoxCallBack onOk, MessageBoxCallBack onCancel,bool showImm,MESSAGE_BOX_TYPE type=MESSAGE_BOX_TYPE.OK_CANEL,MESSAGE_TYPE mType=MESSAGE_TYPE.TIP,int inputCharNum=6,string inputTitle=null,string inputChangeTet=null,string[] inpuTitleReplaceText=null,string[] InputChangeTextRelaceText=null,MessageBoxCallBack OnMax=null,string inputHeadIcon=null,MessageBoxCallBack onInput=null,bool DigitalOnly=false)
	{
		// Without a live box the request is silently dropped.
		if(instance==null)
		{
			return ;
		}
		
		MessageBoxPoolEle ele=new MessageBoxPoolEle();
		
		ele.key=key;
		ele.replaceTexts=replaceText;
		
		ele.args=args;
		
		ele.onOk=onOk;
		ele.onCancel=onCancel;
		
		ele.title=title;
		ele.type=type;
		
		ele.mType=mType;
		
		ele.inputCharNum=inputCharNum;
		
		ele.inputTitle=inputTitle;
		
		ele.inputTitleReplaceText=inpuTitleReplaceText;
		
		ele.inputChangeText=inputChangeTet;
		
		ele.inputChangeTextReplaceText=InputChangeTextRelaceText;
		
		ele.onMax=OnMax;
		
		ele.inputStringHeadIcon=inputHeadIcon;
		
		ele.onInputChange=onInput;
		
		ele.DigitalOnly=DigitalOnly;
		
		bool wasShown=instance.gameObject.activeSelf;
		
		// Showing immediately discards every waiting dialog, including the one on screen, whose
		// callbacks then never run.
		if(showImm)
		{
			//如果立即显示，则去掉队列中的所有提示
			instance.pool.Clear();
			
			instance.pool.Insert (0,ele);
		}else
		{
			instance.pool.Add (ele);
		}
		
		instance.Show ();
		
		if(showImm&&wasShown)
		{
			return;
		}
		
		// Raises the back-key level one step: CLOSE_UI becomes RETURN_UPPER_LEVEL, and anything
		// else becomes CLOSE_UI; HIde steps it back the other way.
		switch(CommonUIManager.Instance.UIBackEventFlag)
		{
		case AndroidBackKeyFlag.CLOSE_UI:
			CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.RETURN_UPPER_LEVEL;
			break;
		case AndroidBackKeyFlag.QUIT_GAME:
			CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
			break;
		default:
			CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
			break;
		}
	}
	
	void Show()
	{
		if (instance.pool.Count <= 0) 
		{
			HIde ();
			return;	
		}
		
		if(null!=ToolTipManager.instance)
		{
			ToolTipManager.instance.HideTooltip ();	
		}
		
		gameObject.SetActive(true);
		
		MessageBoxPoolEle ele=pool[0];
		
		// Content layout and button layout are chosen independently, so an input dialog can use
		// any button set.
		switch(ele.mType)
		{
		case MESSAGE_TYPE.TIP:
			ShowTip(ele);
			break;
		case MESSAGE_TYPE.INPUT:
			ShowInput(ele);
			break;
		case MESSAGE_TYPE.INPUTBUY:
			ShowInputBuy(ele);
			break;
		}
		
		
		switch (ele.type)
		{
		case MESSAGE_BOX_TYPE.OK:				
			btn_ok.gameObject.SetActive(false);
			btn_cancel.gameObject.SetActive(false);	
			btn_SingleOk.gameObject.SetActive (true);
			btn_close.gameObject.SetActive (true);
			break;
		case MESSAGE_BOX_TYPE.OK_CANEL:
			btn_ok.gameObject.SetActive(true);
			btn_cancel.gameObject.SetActive(true);	
			btn_SingleOk.gameObject.SetActive (false);
			btn_close.gameObject.SetActive (true);
			break;
		// NONE shows no buttons at all, so this dialog goes away only through ClearAll or an
		// immediate Show that replaces it.
		case MESSAGE_BOX_TYPE.NONE:
			btn_ok.gameObject.SetActive(false);
			btn_cancel.gameObject.SetActive(false);	
			btn_SingleOk.gameObject.SetActive (false);
			btn_close.gameObject.SetActive (false);
			break;
		case MESSAGE_BOX_TYPE.ONLY_OK:
			btn_ok.gameObject.SetActive(false);
			btn_cancel.gameObject.SetActive(false);
			btn_SingleOk.gameObject.SetActive (true);
			btn_close.gameObject.SetActive (false);
			break;
		}
	}
	
	/// <summary>
	/// Both this and OnMax act on the head entry and leave the queue unchanged.
	/// </summary>
	void OnInputChange()
	{
		if(instance.pool.Count<=0)
		{
			return;
		}

		MessageBoxPoolEle ele=pool[0];
		
		if(null!=ele.onInputChange)
		{
			ele.onInputChange(ele.args);
		}

	}

	void OnMax(GameObject go)
	{
		if(instance.pool.Count<=0)
		{
			return;
		}
		
		MessageBoxPoolEle ele=pool[0];
				
		if(null!=ele.onMax)
		{
			ele.onMax(ele.args);
		}

	}
	private void OninputHeadIcon(UIAtlas atlas,string spName)
	{
		inputHeadIcon.atlas=atlas;
		
		inputHeadIcon.spriteName=spName;
	}

	/// <summary>
	/// The input and buy layouts differ only in which sprite receives the loaded icon: here the
	/// head icon is filled and shown and the money-type sprite is hidden; the text box is emptied
	/// and capped at inputCharNum characters, 6 by default.
	/// </summary>
	void ShowInput(MessageBoxPoolEle elem)
	{
		baseGo.SetActive (false);
		inputGo.SetActive (true);

		inputTitle.RepacleText=elem.inputTitleReplaceText;
		inputTitle.Key=elem.inputTitle;

		inputChangeText.RepacleText=elem.inputChangeTextReplaceText;
		inputChangeText.Key=elem.inputChangeText;
		
		GameConfig.Instance.IconSet.FindAtlasBySpriteName(elem.inputStringHeadIcon,OninputHeadIcon);

		input.maxChars=elem.inputCharNum;

		input.text=string.Empty;

		inputHeadIcon.enabled=true;

		inputMoneyType.enabled=false;
	}
	
	void onInputMoneyTypeLoaded(UIAtlas atlas,string spName)
	{
		inputMoneyType.atlas=atlas;
		
		inputMoneyType.spriteName=spName;
	}
	
	/// <summary>
	/// Loads the same inputStringHeadIcon sprite name, but into the money-type sprite, which is
	/// shown while the head icon is hidden.
	/// </summary>
	void ShowInputBuy(MessageBoxPoolEle elem)
	{
		baseGo.SetActive (false);
		inputGo.SetActive (true);
		
		inputTitle.RepacleText=elem.inputTitleReplaceText;
		inputTitle.Key=elem.inputTitle;
		
		inputChangeText.RepacleText=elem.inputChangeTextReplaceText;
		inputChangeText.Key=elem.inputChangeText;
		
		GameConfig.Instance.IconSet.FindAtlasBySpriteName(elem.inputStringHeadIcon,onInputMoneyTypeLoaded);
		
		input.maxChars=elem.inputCharNum;
		
		input.text=string.Empty;

		inputHeadIcon.enabled=false;

		inputMoneyType.enabled=true;
	}
	
	void ShowTip(MessageBoxPoolEle elem)
	{
		baseGo.SetActive (true);
		inputGo.SetActive (false);				
		
		localize.RepacleText=elem.replaceTexts;
		localize.Key=elem.key;
		
		title.Key=elem.title;
	}
	
	void HIde()
	{
		// The active check makes a second HIde harmless: the flag is stepped down only when the
		// box was really visible.
		if (gameObject.activeSelf) 
		{
			gameObject.SetActive(false);
			
			switch (CommonUIManager.Instance.UIBackEventFlag) {
			case AndroidBackKeyFlag.RETURN_UPPER_LEVEL:
				CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
				break;
			case AndroidBackKeyFlag.CLOSE_UI:
				CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
				break;
			default:
				CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Hides before dequeuing, so the next Show raises the flag again from its restored level; the
	/// callback runs last, so a dialog it queues without showImm lands behind any entries still
	/// waiting.
	/// </summary>
	private void OnOkClick(GameObject go) 
	{		
		HIde ();
		
		if(instance.pool.Count<=0)
		{
			return;
		}
		
		MessageBoxPoolEle ele=pool[0];
		
		pool.RemoveAt (0);
		
		Show ();
		
		if (null != ele.onOk) 
		{
			ele.onOk(ele.args);
		}
	}
	
	/// <summary>
	/// Mirrors OnOkClick but runs onCancel; it also serves the close button and Escape.
	/// </summary>
	private void OnCancelClick(GameObject go) 
	{
		HIde ();
		
		
		if(instance.pool.Count<=0)
		{
			return;
		}
		
		
		MessageBoxPoolEle ele=pool[0];
		
		pool.RemoveAt (0);
				
		Show ();
		
		if (null != ele.onCancel) 
		{
			ele.onCancel(ele.args);
		}
	}
}
