/*
 * Runs the collection-exchange screen, where each of two gifts is bought with a set of collected
 * items. On activation it takes the selected activity, looks up its ActivityConfig, and FreshFrame
 * scans Collect.dic for entries of that sub-type: CostType 1 fills slot 0 (the _btniphone button,
 * exchange type 1) and CostType 2 fills slot 1 (the _btnipad button, exchange type 2). FreshFrame
 * sets the can-exchange flags from the backpack, the buttons read those flags before sending
 * Exchange, and RfreshExchange recomputes them after an exchange.
 */
using System;
using UnityEngine;

public class WordExchangeFrame : IFrame
{
	public static WordExchangeFrame Instance;
	public UILabel _lbtitle;
	public UIEventListener _btnclose;
	public UIEventListener _btniphone;
	public UIEventListener _btnipad;
	
	private SingleActivity _wordexchangeSingleActivity;
	private ActivityConfig _activityConfig;
	
	public UISprite _sp0;
	public UISprite _sp1;
	public UILabel _lb0;
	public UILabel _lb1;
	
	public UIEventListener _gift0;
	public UIEventListener _gift1;
	
	/// <summary>
	/// True only when every item id that the CostType 2 entry requires is in the backpack at least
	/// once.
	/// </summary>
	private bool _canipad;
	private bool _caniphone;
	
	private string _des0;
	private string _des1;
	
	void Awake()
	{
		Instance = this;
	}
	
	public override void OnLoad ()
	{
		base.OnLoad ();
		
		if( _btniphone )
		{
			// Handlers are assigned with =, so each replaces any earlier listener on that button.
			_btniphone.onClick = OnExchangeIphone;
		}
		
		if( _btnipad )
		{
			_btnipad.onClick = OnExchangeIpad;
		}
		
		if( _btnclose )
		{
			_btnclose.onClick = OnCloseFrame;
		}
		
		if(_gift0)
		{
			_gift0.onClick = OnShowTip0;
		}
		
		if(_gift1)
		{
			_gift1.onClick = OnShowTip1;
		}
	}

	protected override void Update ()
	{
		base.Update ();

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
			{
				OnCloseFrame(gameObject);
			}
		}
	}
	
	void OnShowTip1(GameObject go)
	{
		ToolTipManager.instance.ShowToolTip(UICamera.currentTouch.pos, _des1);
	}
	
	void OnShowTip0(GameObject go)
	{
		ToolTipManager.instance.ShowToolTip(UICamera.currentTouch.pos, _des0);
	}
	
	void OnCloseFrame(GameObject go)
	{
		ActivityManager.MyActivityManager.ApplyActivitiesInfo();
		if (GlobalTools.Instance.onShaLou != null) {
			GlobalTools.Instance.onShaLou (true);
		}
	}
	
	protected override void OnActive (bool active)
	{
		base.OnActive (active);
		
		if(active)
		{
			_wordexchangeSingleActivity = ActivityManager.MyActivityManager.m_SelectAc;
			
			// When the activity has no config, nothing is refreshed and the previous labels and
			// flags stay.
			if(ActivityConfig.dic.ContainsKey(_wordexchangeSingleActivity.m_nID))
			{
				_activityConfig = ActivityConfig.dic[_wordexchangeSingleActivity.m_nID];
				
				_lbtitle.text = Localization.Localize(_activityConfig.namekey);
				
				FreshFrame();
			}
		}
	}
	
	void OnExchangeIpad(GameObject go)
	{
		if(_canipad)
		{
			Exchange(2);
		}else
		{
			UIFontEffectManager.AddFontEffect("NotEnoughItem",null,true,3.0f,0.2f,0.0f,0.3f,0.0f,false,false,0,20.0f,20.0f);
		}
	}
	
	void FreshFrame()
	{
		foreach(var c in Collect.dic)
		{
			// When several entries match the same sub-type and cost type, the last one enumerated
			// wins.
			if(c.Value.Type == _activityConfig.nSubType && c.Value.CostType == 1)
			{
				_lb0.text = Localization.Localize(c.Value.ItemDes);
				_des0 = Localization.Localize(c.Value.GiftDesc);
				string spritename = c.Value.GiftIcon;
				
				// Starts the asynchronous atlas lookup only when the sprite name changes; the
				// OnGift0Loased callback then sets both atlas and name.
				if(_sp0.spriteName != spritename)
				{
					GameConfig.Instance.IconSet.FindAtlasBySpriteName(spritename,OnGift0Loased);
				}
				
				int[] args = c.Value.ItemID;
				int count = args.Length;
				// Stops at the first item with a count of 0 or less and clears the flag. The flag
				// is set only after the last id passes, so an empty ItemID array leaves it
				// unchanged.
				for(int i=0;i<count;i++)
				{
					int num = Hero.MyHero.HeroBackpack.CountItemNum(args[i]);
					
					if(num <= 0)
					{
						_caniphone = false;
						break;
					}
					if(i + 1 == count)
					{
						_caniphone = true;
					}
				}
				
			}else if(c.Value.Type == _activityConfig.nSubType && c.Value.CostType == 2)
			{
				_lb1.text = Localization.Localize(c.Value.ItemDes);
				_des1 = Localization.Localize(c.Value.GiftDesc);
				string spritename = c.Value.GiftIcon;
				
				if(_sp1.spriteName != spritename)
				{
					GameConfig.Instance.IconSet.FindAtlasBySpriteName(spritename,OnGift1Loased);
				}
				
				int[] args = c.Value.ItemID;
				int count = args.Length;
				for(int i=0;i<count;i++)
				{
					int num = Hero.MyHero.HeroBackpack.CountItemNum(args[i]);
					
					if(num <= 0)
					{
						_canipad = false;
						break;
					}
					
					if(i + 1 == count)
					{
						_canipad = true;
					}
				}
				
			}
		}
	}
	
	void OnGift0Loased(UIAtlas atlas,string spritename)
	{
		_sp0.atlas = atlas;
		_sp0.spriteName = spritename;
	}
	
	void OnGift1Loased(UIAtlas atlas,string spritename)
	{
		_sp1.atlas = atlas;
		_sp1.spriteName = spritename;
	}
	
	void OnExchangeIphone(GameObject go)
	{
		if(_caniphone)
		{
			Exchange(1);
		}else
		{
			UIFontEffectManager.AddFontEffect("NotEnoughItem",null,true,3.0f,0.2f,0.0f,0.3f,0.0f,false,false,0,20.0f,20.0f);
		}
	}
	
	void Exchange(int exchangetype)
	{
		if(Game.Instance.NetWorkOk())
		{
			if(_activityConfig != null)
			{
				// Sends the config's nDActiveID, not the activity's m_nID.
				NetLogic.Instance.ZimucollentActive(exchangetype,_activityConfig.nDActiveID);
			}
			if (GlobalTools.Instance.onShaLou != null) {
				GlobalTools.Instance.onShaLou (true);
			}
		}
	}
	
	/// <summary>
	/// Recomputes only the can-exchange flags, not labels or icons, 0.3 seconds later through
	/// InvokeDelay.
	/// </summary>
	public void RfreshExchange()
	{
		Invoke("InvokeDelay",0.3f);
	}
	
	void InvokeDelay()
	{
		foreach(var c in Collect.dic)
		{
			if(c.Value.Type == _activityConfig.nSubType && c.Value.CostType == 1)
			{
				int[] args = c.Value.ItemID;
				int count = args.Length;
				for(int i=0;i<count;i++)
				{
					int num = Hero.MyHero.HeroBackpack.CountItemNum(args[i]);
					
					if(num <= 0)
					{
						_caniphone = false;
						break;
					}
					if(i + 1 == count)
					{
						_caniphone = true;
					}
				}
				
			}else if(c.Value.Type == _activityConfig.nSubType && c.Value.CostType == 2)
			{
				int[] args = c.Value.ItemID;
				int count = args.Length;
				for(int i=0;i<count;i++)
				{
					int num = Hero.MyHero.HeroBackpack.CountItemNum(args[i]);
					
					if(num <= 0)
					{
						_canipad = false;
						break;
					}
					
					if(i + 1 == count)
					{
						_canipad = true;
					}
				}
				
			}
		}
	}
}
