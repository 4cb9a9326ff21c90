/*
 * Keeps the payment button's highlight effects in line with the pay-gift manager. The effects
 * refresh once at Start and again each time the manager raises its first-pay or pay-gift event.
 */
using UnityEngine;

public class UIPaymentBtn : MonoBehaviour
{
	public GameObject go_Fx;
	public GameObject go_Fx_first;
	void Start () 
	{
		PayGiftManager.MyPayGiftManager.onUpdateFirstPayState += UpdateBtn;
		PayGiftManager.MyPayGiftManager.onUpdatePayGift += UpdateBtn;
		UpdateBtn();
	}
	void OnDestroy()
	{
		PayGiftManager.MyPayGiftManager.onUpdateFirstPayState -= UpdateBtn;
		PayGiftManager.MyPayGiftManager.onUpdatePayGift -= UpdateBtn;
	}

	void UpdateBtn()
	{
		if(GlobalTools.Instance.onShaLou != null)
		{
			// Each refresh also invokes onShaLou with false, the opposite of the call made when
			// accepting a stamina gift.
			GlobalTools.Instance.onShaLou(false);
		}

		if(null != go_Fx_first)
		{
			// The first-pay effect shows only while that gift has the status Gift_CanGet.
			if(PayGiftManager.MyPayGiftManager.m_FirstPayState == GiftStatus.Gift_CanGet)
			{
				go_Fx_first.SetActive(true);
			}
			else
			{
				go_Fx_first.SetActive(false);
			}
		}
		if(null != go_Fx)
		{
			if(PayGiftManager.MyPayGiftManager.m_bShine)
			{
				go_Fx.SetActive(true);
			}
			else
			{
				go_Fx.SetActive(false);
			}
		}
	}

}
