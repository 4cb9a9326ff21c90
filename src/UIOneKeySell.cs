/*
 * Presents a panel of four quality checkboxes and sells the matching items in one action. When the
 * network is up, the ticks go to the server as one bit mask. Otherwise each ticked quality
 * triggers a local sell call. Show and Hide also switch the back-key flag, which Update reads to
 * close the panel on Escape.
 */
using UnityEngine;

public class UIOneKeySell : MonoBehaviour
{
	public static UIOneKeySell instance = null;
	
	void Awake()
	{
		// Set before Start hides the panel, so other code can reach it through instance and call
		// Show.
		instance = this;
	}
	
	public UIEventListener btn_ok;
	public UIEventListener btn_cancel;
	public UIEventListener btn_exit;	
	public UICheckbox eq1;	
	public UICheckbox eq2;	
	public UICheckbox eq3;	
	public UICheckbox eq4;	
	
	void Start()
	{
		if(btn_ok != null)
		{
			btn_ok.onClick += OnSell;
		}
		
		if(btn_cancel != null)
		{
			btn_cancel.onClick += Hide;
		}
		
		if(btn_exit != null)
		{
			btn_exit.onClick += Hide;
		}
	
		// The panel hides itself after wiring its buttons, so it starts closed until Show is
		// called.
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(null != btn_exit)
		{
			if(btn_exit.gameObject.activeSelf && Input.GetKeyDown(KeyCode.Escape))
			{
				if(CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
				{
					Hide(this.gameObject);
				}
			}
		}
	}

	void OnSell(GameObject go)
	{
		if (Game.Instance.NetWorkOk())
		{
			// Each checkbox sets one bit: for example eq1 and eq3 ticked gives 1 | 4 = 5.
			int RankFlags = 0;
			if(eq1.isChecked)	
			{
				RankFlags |= (1 << 0);
			}
			
			if(eq2.isChecked)			
			{
				RankFlags |= (1 << 1);
			}
			
			if(eq3.isChecked)			
			{
				RankFlags |= (1 << 2);
			}
			
			if(eq4.isChecked)			
			{
				RankFlags |= (1 << 3);
			}
			
			Hero.MyHero.NetOnceSell(RankFlags);
			gameObject.SetActive(false);
		}
		else
		{
			if(eq1.isChecked)	
			{
				Hero.MyHero.OneKeySell(1);
			}
			
			if(eq2.isChecked)			
			{
				Hero.MyHero.OneKeySell(2);
			}
			
			if(eq3.isChecked)			
			{
				Hero.MyHero.OneKeySell(3);
			}
			
			if(eq4.isChecked)			
			{
				Hero.MyHero.OneKeySellOther();
			}
			gameObject.SetActive(false);
		}
	}

	void Hide(GameObject go)
	{
		gameObject.SetActive(false);
        CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
	}

	public void Show()
	{
		gameObject.SetActive(true);
        CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
	}

}
