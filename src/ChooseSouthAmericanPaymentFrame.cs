/*
 * Lets the player pick BoaCompra or Google Play for a payment. Awake stores the one instance and
 * hides it, and the static Show reopens it with both choice marks cleared. Either button records
 * the pay type in PaymentManager, shows its mark and starts that provider's flow. Hide runs 0.2
 * seconds later, which gives the mark time to show. Show sets the back-key flag so Escape can hide
 * the panel, and Hide sets it to QUIT_GAME.
 */
using UnityEngine;
using Prime31;

public class ChooseSouthAmericanPaymentFrame : MonoBehaviour
{
    /// <summary>
    /// The last object to run Awake. Show uses it and does nothing while it is null.
    /// </summary>
    private static ChooseSouthAmericanPaymentFrame instance = null;

    public UIEventListener btn_BoaCompra;
    public UIEventListener btn_GooglePlay;

    public GameObject sp_chooseBosCompre;
    public GameObject sp_chooseGooglePlay;
    
    private void Awake()
    {
        instance = this;
        this.gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        if (null != btn_BoaCompra)
        {
            btn_BoaCompra.onClick += OnBoaCompraClick;
        }
        if (null != btn_GooglePlay)
        {
            btn_GooglePlay.onClick += OnGooglePlayClick;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            Hide();
        }
    }

    void OnBoaCompraClick(GameObject go)
    {
        PaymentManager.MyPayManager.curPaymentType = SouthAmericanPayType.Type_BoaCompra;
        GameObject go1 = new GameObject();
        sp_chooseBosCompre.SetActive(true);
        // Starts the provider flow through the account peer with the pay-for status.
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR);
        Invoke("Hide", 0.2f);
    }
    void OnGooglePlayClick(GameObject go)
    {
        PaymentManager.MyPayManager.curPaymentType = SouthAmericanPayType.Type_GooglePlay;
        sp_chooseGooglePlay.SetActive(true);
        // The product is looked up from the pay-for id the account peer holds, and its South
        // America product id is the only SKU queried through GoogleIAB.
        int payfor = PlatAccountPeer.Instance.nPayfor;
        string[] skus = { PayConfig.dic[payfor].SouthAmericaAndroidProductId };
        Debug.Log("===========南美支付OnClickBtnPay==========1===");
        Debug.Log("=======#skus#=====:" + PayConfig.dic[payfor].SouthAmericaAndroidProductId);
        GoogleIAB.queryInventory(skus);
        Invoke("Hide", 0.2f);
    }

    public static void Show()
    {
        if (instance == null)
            return;
        instance.gameObject.SetActive(true);
        instance.sp_chooseBosCompre.SetActive(false);
        instance.sp_chooseGooglePlay.SetActive(false);
        CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
    }

    private void Hide()
    {
        this.gameObject.SetActive(false);
        // The back key is left set to QUIT_GAME, not to the value it had before Show.
        CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;
    }

}
