/*
 * Fills a scrolling list with the languages listed under the login's language number, checks the
 * one saved in PlayerPrefs, and applies that saved choice on return. The list lives in static
 * fields and is built once per run, so every later opening reuses it. Start wires the buttons and
 * calls Refresh, which loads the list, creates one row per language and then syncs the checkboxes.
 * Update turns the arrow and handles the back key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class LanguageSetFrame : MonoBehaviour
{
	//是否已经找到可用语言的记录
	public static string existLanguage = null;
    //语言种类总数量
    public static List<string> languageSum = new List<string>();
    //动态界面
    public UIDynamicListDragPannel dyPannel;
	//关闭按钮
	public UIEventListener btn_Close;
	//返回按钮
	public UIEventListener btn_Return;
	//箭头
	public GameObject Arrow;
	public UIScrollBar scrollLength;
	//记录玩家选择的语言
	[HideInInspector]
	public string localSetLanguage=string.Empty;

	//用于判断滑块的移动方向
	private UIScrollBar scroll;
	void Start () 
	{
		btn_Close.onClick+=OnClose;
		btn_Return.onClick+=OnReturn;
		//控制箭头的显示隐藏
		if (languageSum.Count<4) 
		{
			// With fewer than 4 languages the arrow stays hidden; Update shows it once the list
			// reaches 4.
			Arrow.SetActive(false);
		}

		if (null!=scrollLength) 
		{
			scroll=scrollLength;		
		}
        Refresh();
	}
	void Update()
	{
		//语言超过4个时，箭头开始运动
		if (languageSum.Count>=4) 
		{
			Arrow.SetActive(true);
			// Past 0.9 the list is scrolled near its end, so the arrow turns to 90 degrees;
			// otherwise it sits at 270. scroll is set only when scrollLength was assigned.
			if (scroll.scrollValue>0.9f) 
			{
				Arrow.transform.localRotation=Quaternion.Euler(0,0,90);
			}
			else
			{
				Arrow.transform.localRotation=Quaternion.Euler(0,0,270);
			}
		}	
        // The back key closes the frame only while the shared back flag is RETURN_UPPER_LEVEL;
        // OnClose then sets it to CLOSE_UI.
        if (Input.GetKeyDown(KeyCode.Escape) && (CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.RETURN_UPPER_LEVEL)) 
		{
			OnClose(gameObject);
		}
	}
    void Refresh()
    {
        // LoadLanguage must run first, because the row count and keys below come from languageSum.
        this.LoadLanguage();
        dyPannel.Create(languageSum.Count);
        List<GameObject> chs = dyPannel.Childs;
        for (int i = 0; i < chs.Count; i++)
        {
            LanguageSetElement ele = chs[i].GetComponent<LanguageSetElement>();
            if(ele!=null)
            {
                // Rows are matched to languageSum by index; a row without LanguageSetElement keeps
                // its old text.
                ele.locLanguage.key = languageSum[i];
                ele.labLanguage.text = Localization.Localize(ele.locLanguage.key);
            }
        }
        // The checkbox sync compares against the keys just assigned.
        HoverCheckBox();
    }
    /// <summary>
    /// Records the key of each checked row in localSetLanguage, saves it under LanguageSet and
    /// sets the row's choiceCheck flag.
    /// </summary>
    void OnActivate()
    {
		List<GameObject> listLanguage = dyPannel.Childs;
        for (int i = 0; i < listLanguage.Count; i++)
        {
			UICheckbox checkBox=listLanguage[i].transform.GetComponent<UICheckbox>();
			if(null!=checkBox&&checkBox.isChecked)
			{
				LanguageSetElement ele=listLanguage[i].GetComponent<LanguageSetElement>();
				string key=ele.locLanguage.key;
				if(null!=key)
				{
					localSetLanguage=key;
					PlayerPrefs.SetString("LanguageSet",localSetLanguage);
					ele.choiceCheck=true;
				}			
			}
        }
    }
	void ChangeLanguage()
	{
	}
	void OnClose(GameObject go)
	{
		gameObject.SetActive(false);
		CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
	}
	/// <summary>
	/// Applies the saved language, falling back to the first listed one when nothing is saved; if
	/// no language is listed, language stays null and the current language is left unchanged.
	/// </summary>
	void OnReturn(GameObject go)
	{
		string language=null;
		if (languageSum.Count>0) 
		{
			language = PlayerPrefs.GetString("LanguageSet",languageSum[0]);
		}
		if (language != null)
		{
			Localization.instance.currentLanguage = language;
		}
		gameObject.SetActive(false);
		CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
	}
	//加载玩家已经使用过的语言
	void LoadLanguage()
	{
		//游戏语言
		string gameLanguage=LoginInfo.Instance.Get("Language");
		// 1 is the default when no login value exists; TryParse writes 0 for non-numeric text, so
		// such text selects key 0, not 1.
		int language = 1;
		if (gameLanguage != null)
		{
			int.TryParse(gameLanguage,out language);
		}

		// The static guard fills the list once per run. existLanguage is set even when no entry
		// matched, so a missing key leaves languageSum empty for the rest of the run.
		if(existLanguage==null)
		{
			//语言库不存在，玩家没有改变过游戏显示的语言文字，没有保存相应读取UILocalize下面的language.cs脚本记录玩家使用的语言
		    for (int i = 0; i < Language.dic.Count; i++)
		    {
				// This check does not depend on i, so the loop either breaks on its first pass or
				// repeats the same miss.
				if(Language.dic.ContainsKey(language))
				{
					for (int j=Language.dic[language].LanguageCount.Length,m=0; m<j;m++)
					{
						string lan=Language.dic[language].LanguageCount[m];
						// Blank entries are skipped, so indexes in languageSum need not match
						// those in LanguageCount.
						if(lan!=string.Empty)
						{
							languageSum.Add(lan);	
						}					
					}
					localSetLanguage=languageSum[0];
					break;
				}
		    }
			existLanguage="Find";
		}
	}
    //高亮CheckBox
    void HoverCheckBox()
    {
		List<GameObject> listLanguage = dyPannel.Childs;
		for (int i = 0; i < listLanguage.Count; i++)
        {
            UICheckbox checkBox = listLanguage[i].GetComponent<UICheckbox>();
            UILocalize locLanguage=listLanguage[i].GetComponent<LanguageSetElement>().locLanguage;
            // With no saved choice this falls back to the first language, so the first row starts
            // checked.
            string name = PlayerPrefs.GetString("LanguageSet", languageSum[0]);
            if (name != null && name == locLanguage.key)
            {
                checkBox.isChecked = true;
            }
            else
            {
                checkBox.isChecked = false;
            }
        }        
    }
}
