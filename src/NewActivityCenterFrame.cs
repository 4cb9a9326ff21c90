/*
 * Lists the visible configured activities as a column of reusable entries, sorts them, and shows
 * the picked one's details in a bottom panel. RefreshFrame runs on Start and on each activation;
 * it fills, sorts, renumbers and positions the entries, then selects one. Selecting stores the
 * list's scroll position and the chosen index in statics, so when isOpen is set before reopening,
 * the frame restores that position and selection instead of starting at the top.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NewActivityCenterFrame : IFrame
{
	int ActivityType = 1;

	public UIEventListener btn_close;
	public UINewActivityCenterElement m_UIActivityCenterElement;
	public UINewAnounceActivityCenterElement m_UINewAnounceActivityCenterElement;

	public Transform offsetTrans;
	public Transform bottomTrans;
	
	public UIPanel m_offset;
	public UIPanel bottom_offset;
	
	public static Vector3 offsetNextPosition;
	public static int sum;
	
	public static bool isOpen = false;

	List<UINewActivityCenterElement> m_List = new List<UINewActivityCenterElement>();

	//新公告面板
	List<UINewAnounceActivityCenterElement> ano_List = new List<UINewAnounceActivityCenterElement>();

	
	public UINewActivityCenterBottomDetail bottomDetail1;
	public UINewActivityCenterBottomDetail bottomNews;
	public UINewActivityCenterBottomDetail bottomDetail;
	
	public GameObject announcementContentPanel;
	
	protected override void OnActive(bool active)
	{
		base.OnActive (active);

		if(active)
		{
			if(!isOpen)
			{
				// A fresh open remembers the list's resting position; a restoring open keeps the
				// saved one.
				offsetNextPosition=offsetTrans.localPosition;
			}
			
			RefreshFrame ();
		}
	
	}

	protected override void Update ()
	{
		base.Update ();
		
		if(UnityEngine.Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape closes the frame only at the CLOSE_UI back-key level, so it does nothing
			// while a message box has raised the level above it.
			if(CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI )
			this.OnClose();
		}
	}
	
	void OnClose()
	{
		CommonUIManager.Instance.HideAll(false);
		
		HideAnnouncementContentPanel(this.gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		btn_close.onClick+=delegate(GameObject go) {

			OnClose();
			
		};
		bottomDetail1.gameObject.SetActive(true);
		bottomNews.gameObject.SetActive(false);
		bottomDetail = bottomDetail1;
		RefreshFrame ();
	}

	public static int SortByName(Transform a, Transform b)
	{
		return string.Compare(a.name, b.name);
	}

	void RefreshFrame()
	{
		if (isOpen)
		{
			m_offset.transform.localPosition = offsetNextPosition;
			
			SpringPanel.Begin(m_offset.gameObject,offsetNextPosition,13);

			// The clip centre follows the restored offset: with offsetNextPosition.y = 100 the
			// centre y is -120, with width 120 and height 478.
			m_offset.clipRange= new Vector4(0,-20-offsetNextPosition.y,120,478);
		}else
		{
			SpringPanel.Begin(m_offset.gameObject,offsetTrans.localPosition,13);
		}
		
		SpringPanel.Begin(bottom_offset.gameObject,bottomTrans.localPosition,13);
		
		UINewActivityCenterElement ele = null;

		int t=0;

		List<Transform> items=new List<Transform>();

		foreach(SingleActivity act0 in ActivityManager.MyActivityManager.m_Activities)
		{
			if(ActivityConfig.dic.ContainsKey(act0.m_nID) && act0.m_bIsShow)
			{
				// Entries from earlier refreshes are reused by slot; only extra activities
				// instantiate a copy of the template under the template's parent, with unit scale
				// and a click handler added once.
				if(t<m_List.Count)
				{
					m_List[t].gameObject.SetActive (true);
					
					m_List[t].m_SingleActivity=act0;
					
					m_List[t].name=m_UIActivityCenterElement.name;
					
					m_List[t].RefreshSelf ();
				}else
				{
					ele=Instantiate(m_UIActivityCenterElement) as UINewActivityCenterElement;
					ele.name=m_UIActivityCenterElement.name;
					ele.transform.parent =  m_UIActivityCenterElement.transform.parent;
					ele.transform.localScale = new Vector3(1, 1, 1);
					
					ele.m_SingleActivity=act0;
					
					ele.RefreshSelf ();
					
					m_List.Add(ele);
					
					UIEventListener eventListener=ele.GetComponent<UIEventListener>();
					if(eventListener==null)
					{
						eventListener=ele.gameObject.AddComponent<UIEventListener>();	
					}
					
					eventListener.onClick+=OnSelectedItem;
				}
				
				t++;
			}
		}
		
		int lk=0;

		// 表排序
		List<UINewActivityCenterElement> shown = m_List.GetRange(0, t);
		SortActivitiesQue(shown);
		
		// After sorting, each entry's index is its new slot, and slot i is placed i*120 units
		// below the template, so slot 2 sits 240 lower.
		foreach(UINewActivityCenterElement act in shown)
		{
			act.index = lk;
			items.Add(act.transform);
			lk++;
		}
		for (int i = 0; i < items.Count; ++i)
		{
			items[i].localPosition = new Vector3(m_UIActivityCenterElement.transform.localPosition.x, m_UIActivityCenterElement.transform.localPosition.y - i * 120,m_UIActivityCenterElement.transform.localPosition.z);
		}
		if (items.Count > 0)
		{
			// Restores the stored selection once, then clears isOpen so later refreshes start at
			// the first entry.
			if (isOpen)
			{
				OnSelectedItem(items[sum].gameObject);
				isOpen = false;
			}
			else
			{
				OnSelectedItem(items[0].gameObject);
			}
		}
		
		// t counts the activities shown in this refresh; pooled slots from t onward are hidden.
		for (;t<m_List.Count;t++)
		{
			m_List[t].gameObject.SetActive(false);
		}

		RefreshAnnouncements();
	}

	// The announcements: a row per shown notice (type 13), in the list's order, copied from the
	// announcement template, which stays hidden.
	void RefreshAnnouncements()
	{
		int n = 0;
		m_UINewAnounceActivityCenterElement.gameObject.SetActive(false);
		foreach (SingleActivity act in ActivityManager.MyActivityManager.m_Activities)
		{
			if (act.m_bIsShow && act.ActivityType == 13)
			{
				if (n == ano_List.Count)
				{
					UINewAnounceActivityCenterElement ano = Instantiate(m_UINewAnounceActivityCenterElement) as UINewAnounceActivityCenterElement;
					ano.transform.parent = m_UINewAnounceActivityCenterElement.transform.parent;
					ano.transform.localScale = new Vector3(1, 1, 1);
					ano.transform.localPosition = m_UINewAnounceActivityCenterElement.transform.localPosition - new Vector3(0, n * 120, 0);
					ano_List.Add(ano);
				}
				ano_List[n].gameObject.SetActive(true);
				ano_List[n].index = n;
				ano_List[n].m_SingleActivity = act;
				ano_List[n].RefreshSelf();
				n++;
			}
		}
		for (; n < ano_List.Count; n++)
		{
			ano_List[n].gameObject.SetActive(false);
		}
	}
	
	void HideAnnouncementContentPanel(GameObject go)
	{
		announcementContentPanel.SetActive(false);
	}

	void OnSelectedItem(GameObject go)
	{
		HideAnnouncementContentPanel(go);
		
		UINewActivityCenterElement activityElement=go.GetComponent<UINewActivityCenterElement>();
		
		bottom_offset.transform.localPosition=bottomTrans.localPosition;
		
		SpringPanel.Begin(bottom_offset.gameObject,bottomTrans.localPosition,13);
		
        if (activityElement == null)
        {
            return;
        }
		
		bottom_offset.clipRange=new Vector4(0,-120,600,352);
		
		bottomDetail.UpdateBottom(activityElement.m_SingleActivity);
			
		// Saves the list scroll position and the selected slot for a later restoring open.
		offsetNextPosition=m_offset.transform.localPosition;
		
		sum = activityElement.index;
		
		foreach(Transform tmp in m_offset.transform)
		{
			UINewActivityCenterElement ele=tmp.GetComponent<UINewActivityCenterElement>();
			if(ele!=null&&ele.m_SingleActivity==activityElement.m_SingleActivity)
			{
				ele.OnSelectedSelf(true);	
			}else
			{
				ele.OnSelectedSelf(false);	
			}
		}
		
	}
	
	/// <summary>
	/// Orders entries in place: the entry with ActivityType -1 is moved to slot 0, then the entry
	/// with ActivityType 1046 is moved to slot 0, displacing whatever is there; index counts these
	/// pinned entries.
	/// </summary>
	public static void SortActivitiesQue(List<UINewActivityCenterElement> mlist)
	{
		int index = 0;
		UINewActivityCenterElement temple = null;
		for (int i = 0; i < mlist.Count; i++)
		{
			if (mlist[i].m_SingleActivity.ActivityType == -1)
			{
				index++;
				temple = mlist[i];
				mlist[i] = mlist[0];
				mlist[0] = temple;
				break;
			}
		}
		for (int i = 0; i < mlist.Count; i++)
		{
			if (mlist[i].m_SingleActivity.ActivityType == 1046)
			{
				index++;
				temple = mlist[i];
				mlist[i] = mlist[0];
				mlist[0] = temple;
				string strName = Localization.instance.Get(temple.m_SingleActivity.GetActivityDesc());
				break;
			}
		}
		// Pulls entries with GetTimeType -1 forward: if slot i already holds one it is counted,
		// otherwise the first later one is swapped into i; the count raises index so the next pass
		// starts after them.
		for (int i = index; i < mlist.Count;i++)
		{
			for (int j = i + 1; j < mlist.Count; j++)
			{
				if (mlist[i].m_SingleActivity.GetTimeType == - 1)
				{
					index++;
					break;
				}
				if (mlist[j].m_SingleActivity.GetTimeType == -1)
				{
					index++;
					temple = mlist[j];
					mlist[j] = mlist[i];
					mlist[i] = temple;
					break;
				}
			}
		}
		// Same grouping for GetTimeType 0, starting where the -1 group ended.
		for (int i = index; i < mlist.Count; i++)
		{
			for (int j = i + 1; j < mlist.Count; j++)
			{
				if (mlist[i].m_SingleActivity.GetTimeType == 0)
				{
					index++;
					break;
				}
				if (mlist[j].m_SingleActivity.GetTimeType == 0)
				{
					index++;
					temple = mlist[j];
					mlist[j] = mlist[i];
					mlist[i] = temple;
					break;
				}
			}
		}
		// Exchange sort of the rest by descending ActivityID: IDs 3, 7, 5 become 7, 3, 5 after
		// slot 0 and 7, 5, 3 after slot 1; changes to index here no longer affect the range.
		for (int i = index; i < mlist.Count; i++)
		{
			for (int j = i + 1; j < mlist.Count; j++)
			{
				index++;
				if (mlist[j].m_SingleActivity.ActivityID > mlist[i].m_SingleActivity.ActivityID)
				{
					temple = mlist[j];
					mlist[j] = mlist[i];
					mlist[i] = temple;
				}
			}
		}
	}
}
