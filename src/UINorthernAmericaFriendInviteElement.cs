/*
 * Drives one row of a friend list, filled from the friend at m_nIndex in the manager's friend
 * list. It shows a send-gift button unless that friend is already in the sent list, and an accept
 * button when a pending stamina-gift request from that friend exists. Clicking either button sends
 * the matching network request when the network is up.
 */
using UnityEngine;

public class UINorthernAmericaFriendInviteElement : MonoBehaviour {

	public UIEventListener btn_SendGift;
	public UIEventListener btn_AcceptGift;
	public UILabel lb_FacebookName;
	

	string facebookID;
	string requestID;
	[HideInInspector]
	public static bool IsAccepting = false;
	int nIndex;

	/// <summary>
	/// Setting the index immediately refreshes the row, so the friend list must already hold an
	/// entry at that index.
	/// </summary>
	public int m_nIndex
	{
		set
		{
			nIndex = value;
			UpdateUI();
		}
		get
		{
			return nIndex;
		}
	}

	// Use this for initialization
	void Start () 
	{
		btn_SendGift.onClick += SendFacebookGift;
		btn_AcceptGift.onClick += AcceptStaminaGift;
	}

	void UpdateUI()
	{
		FBFriend lfFriend = NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.friendList[nIndex];
		lb_FacebookName.text = NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.friendList[nIndex].FaceBookName;
		facebookID = lfFriend.FacebookId;
		btn_AcceptGift.gameObject.SetActive(IsAcceptBtnOpen());
		btn_SendGift.gameObject.SetActive(IsSendGiftBtnOpen());
	}

	void SendFacebookGift(GameObject go)
	{
		if (Game.Instance.NetWorkOk())
		{
			NetLogic.Instance.SendFacebookIDWhenSendGift (facebookID);
			// The button is hidden as soon as the request is sent, without waiting for a reply.
			btn_SendGift.gameObject.SetActive(false);
		}
	}
	void AcceptStaminaGift(GameObject go)
	{
		if (Game.Instance.NetWorkOk())
		{
			Debug.Log("AcceptStaminaGift === UINorthernAmericaFriendInviteElement.IsAccepting =====" + IsAccepting);
			if(IsAccepting)
				return;
			IsAccepting = true;

			NetLogic.Instance.GetFacebookStaminaGift ();
			// onShaLou is invoked with true only when something has subscribed to it.
			if(GlobalTools.Instance.onShaLou != null)
			{
				GlobalTools.Instance.onShaLou(true);
			}
		}
	}
	void OnDestroy()
	{

	}

	/// <summary>
	/// Scans every request, not just the first match. Each request from this friend whose
	/// DataPassed is "GiftOfStamina" is queued in s_RequestListToDel, and requestID ends up holding
	/// the last match. Requests with a null sender are skipped.
	/// </summary>
	bool IsAcceptBtnOpen()
	{
		int requestCount = NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.requestList.Count;
		if (requestCount <= 0)
			return false;
		
		bool shouldOpen = false;
		for (int i = 0; i < requestCount; i++ )
		{
			if (NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.requestList[i].FromId != null)
			{
				string fromID = NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.requestList[i].FromId;
				string dataPassed = NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.requestList[i].DataPassed;
				
				Debug.Log("IsAcceptBtnOpen()===  fromID == " + fromID + "dataPassed =="  + dataPassed);
				if(fromID == facebookID && "GiftOfStamina".Equals(dataPassed))
				{
					Debug.Log("AcceptBtn Open ======================================");
					requestID = NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.requestList[i].RequestId;
					NorthernAmericaFriendInviteFrame.s_RequestListToDel.Add(NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.requestList[i]);
					shouldOpen = true;
				}
			}
		}
		
		return shouldOpen;
	}
	
	/// <summary>
	/// The button stays open unless this friend's ID appears in the already-sent list; an empty
	/// list opens it at once.
	/// </summary>
	bool IsSendGiftBtnOpen()
	{
		int alreadySendGiftFBCount = NorthernAmericaFriendInviteFrame.alreadySentGiftFaceBookIDList.Count;
		if (alreadySendGiftFBCount <= 0)
			return true;
		
		bool shouldOpen = true;
		for (int i = 0; i <alreadySendGiftFBCount; i++ )
		{
			if(facebookID == NorthernAmericaFriendInviteFrame.alreadySentGiftFaceBookIDList[i])
			{
				shouldOpen = false;
			}
		}
		
		return shouldOpen;
	}


}
