/*
 * MonoBehaviour placed on the main camera that turns account peer events and native string
 * callbacks into login and payment actions. Start and OnDestroy add and remove the handler on
 * PlatAccountPeer, and Update pumps the peer's queued events, so handlers run from Unity's frame
 * loop. A pay event shows a failure message or records the role id. A serial-number event either
 * consumes a finished Google Play purchase and reports revenue to Adjust, or starts a new purchase
 * through GoogleIAB or a web checkout. The web path posts an order with SendRequest and then opens
 * the returned checkout page in a UniWebView.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using com.adjust.sdk;

using Prime31;
public class SKCameraController : MonoBehaviour
{
	/// <summary>
	/// Role id recorded after a successful payment; it is static, so it is shared across instances.
	/// </summary>
	static string s_RolId;
	string szOrder;
    public UniWebView m_pWebView;
	
	void Start( )
	{
		PlatAccountPeer.Instance.onAccountPeereEvent += new PlatAccountPeer.OnAccountPeerEventHandler(OnAccountPeerEventHandler);
	}

    void OnDestroy()
    {
        // Removal works with a new delegate instance because delegates compare equal when they
        // have the same target and method.
        PlatAccountPeer.Instance.onAccountPeereEvent -= new PlatAccountPeer.OnAccountPeerEventHandler(OnAccountPeerEventHandler);
    }

    void Update()
    {
        PlatAccountPeer.Instance.UpdatePlatAccountPeer_Event();
    }

	void OnAcount( string uid )
	{
        Game.Instance.Account = uid;
    }

	/// <summary>
	/// The password must be stored before ApplyLogin runs, because ApplyLogin reads
	/// Game.Instance.Passwod to decide whether to connect or open the login frame.
	/// </summary>
	void OnPassword( string password )
	{
        Game.Instance.Passwod = password;
        SKBonjour.ApplyLogin();
	}

	void OnPayResultOrder(string order)
	{
		szOrder = order;
	}

	void OnPayResultProduct(string productId)
	{
		foreach (var item in PayConfig.dic)
		{
			if (productId == item.Value.APPID)
			{
			}
		}
	}

	/// <summary>
	/// Clears the stored credentials, then returns to login unless the RealLogin level is already
	/// loaded.
	/// </summary>
	void OnLoginOut(string param)
	{
		Game.Instance.Passwod = string.Empty;
		Game.Instance.Account = string.Empty;
        if (Application.loadedLevelName != "RealLogin")
        {
            Game.Instance.GoLogin(false);
        }
    }
    /// <summary>
    /// Hides the loading indicator that ApplyLogin turned on; it runs through Invoke with a
    /// one-second delay.
    /// </summary>
    void OnShaLou()
    {
        if (GlobalTools.Instance.onShaLou != null)
            GlobalTools.Instance.onShaLou(false);
    }


    public void OnAccountPeerEventHandler(AccountPeer_EventArgs args)
    {
        switch (args.Type)
        {
            // args.args carries a short result code at index 0 and a command byte at index 1. Both
            // the normal pay command and the gem pay command are handled the same way as the
            // fast-pay command. Success stores the hero's role id, and any other result shows the
            // "buyApperror" floating text. The peer is disconnected whatever the outcome.
            case AccountPeer_TYPES.AccontPeer_TYPE_Payfor:
                {
                    if ( PaymentManager.IsPay == true )
                    {
                        PaymentManager.IsPay = false;
                    }
                    
                    if (null != args.args)
                    {
                        short nret = (short)args.args[0];
                        byte cmd = (byte)args.args[1];
                        if (cmd == (byte)ESceneRetCmd.ESRC_PayforState || cmd == (byte)ESceneRetCmd.ESRC_PayforGemState)
                        {
                            if (nret == (short)PAY_RESULT.R_SUCCESS)
                            {
                                s_RolId = Hero.MyHero.RoleId.ToString ();
                            }
                            else
                            {
                                object[] objs = { "buyApperror", null, true };
                                Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, objs);
                            }
                        }
                        else if (cmd == (byte)ESceneRetCmd.ESRC_FastPayResult)
                        {
                            if (nret == (short)PAY_RESULT.R_SUCCESS)
                            {
                                s_RolId = Hero.MyHero.RoleId.ToString();
                            }
                            else
                            {
                                object[] objs = { "buyApperror", null, true };
                                Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, objs);
                            }
                        }
                    }
                    PlatAccountPeer.Instance.DisconnectAll();
                }
                break;
            // The server has issued a serial number for a purchase. The args are the result code,
            // command, PayConfig id and serial, plus an amount at index 4 when the result is 9.
            // Result 9 means a purchase to consume, 0 means start a new purchase, and any other
            // code returns without starting one.
            case AccountPeer_TYPES.AccoutPeer_TYPE_ReturnSeri:
                {
                    PaymentManager.IsPay = false;
                    this.Invoke("OnShaLou", 1.0f);
                    //初始化流水账号
				    if ( null != args.args )
				    {
                        Debug.Log("%%%%%%%%%%%   strNo -------------------------");
                        short nret = (short)args.args[0];

                        byte cmd = (byte)args.args[1];
                        int pid = (int)args.args[2];
                        string strNo = (string)args.args[3];

                        Debug.Log( "%%%%%%%%%%%  nret :"+ nret + "    %%%%%%%%%%%%%%    strNo :" + strNo );
						// An empty serial is an error only when a new purchase is being started;
						// for result 9 the serial is not needed.
						if (string.IsNullOrEmpty(strNo) && nret != 9)
						{
							MessageBox.Show("tip", "GetStrNoFail", null, null, null, null,
							true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP, 6, null, null, null, null, null, null, null, false);
							return;
						}
						
						string szLog = string.Format("###### {0} ###### {1} ###### {2} ###### {3}", nret, cmd, pid, strNo);
						UTools.__LogInfo(szLog);
                        
						PayConfig config = null;
                        PayConfig.dic.TryGetValue(pid, out config);
                        // MoneyCost is stored in hundredths: 499 gives 4.99.
                        float costPointMoney = (float)config.MoneyCost / 100f;

                        string title = Localization.instance.Get("BuyDimandTitle");
                        string content = Localization.instance.Get("BuyDimandDes");
                        title = string.Format(title, config.GemGet.ToString(), Game.Instance.ChannelName);
                        content = string.Format(content, config.GemGet.ToString(), Game.Instance.ChannelName);

                        string productId = config.APPID;
                        string nameId = ((config.GemGet).ToString()) + "钻石";
                        if (nret != 0 && nret != 9)
                        {
                            return;
                        }

                        if (nret == 9)
                        {
                            Debug.Log("---------------------55---------------------");
                            Debug.Log("---------------------1122334455666---------------------");
                            int nMoney = (int)args.args[4];
                            var adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
                            // The amount arrives in cents and is reported to Adjust as USD: 999
                            // becomes revenue 9.99.
                            adjustEvent.setRevenue(1.0f * nMoney / 100f, "USD");
                            Adjust.trackEvent(adjustEvent);
                            Debug.Log("@@@@@@@@@@@@@@@@  consumeProject @@@@@@@@@@@@ + costmoney : " + nMoney);

                            if (Game.Instance.consumePurchase != null)
                            {
                                // Consumes the product of the purchase stored in Game.Instance,
                                // which allows the same product to be bought again.
                                GoogleIAB.consumeProduct(Game.Instance.consumePurchase.productId);
                            }
                        }
                        else if (nret == 0)
                        {
                            if( PaymentManager.MyPayManager.curPaymentType == SouthAmericanPayType.Type_GooglePlay )
                            {
                                Debug.Log(" ^^^^^^^^^^^^^ purchaseProduct ^^^^^^^^^^^^");
                                string productIdFormat = config.SouthAmericaAndroidProductId;
                                // The server serial goes to GoogleIAB as the purchase payload,
                                // which ties the store purchase to the server order.
                                GoogleIAB.purchaseProduct(productIdFormat, strNo);  
                            }
                            else if( PaymentManager.MyPayManager.curPaymentType == SouthAmericanPayType.Type_BoaCompra )
                            {
                                Debug.Log( "Enter BoaCompra payment" );


                                string boa_certificate = @"-----BEGIN CERTIFICATE-----
MIIFOzCCBCOgAwIBAgIJAKjFv5x9gFNUMA0GCSqGSIb3DQEBCwUAMIG0MQswCQYD
VQQGEwJVUzEQMA4GA1UECBMHQXJpem9uYTETMBEGA1UEBxMKU2NvdHRzZGFsZTEa
MBgGA1UEChMRR29EYWRkeS5jb20sIEluYy4xLTArBgNVBAsTJGh0dHA6Ly9jZXJ0
cy5nb2RhZGR5LmNvbS9yZXBvc2l0b3J5LzEzMDEGA1UEAxMqR28gRGFkZHkgU2Vj
dXJlIENlcnRpZmljYXRlIEF1dGhvcml0eSAtIEcyMB4XDTE2MDExMTA3NTgzOFoX
DTE3MDExMTA3NTgzOFowQTEhMB8GA1UECxMYRG9tYWluIENvbnRyb2wgVmFsaWRh
dGVkMRwwGgYDVQQDExNwYXltZW50LmdhbWViYXUuY29tMIIBIjANBgkqhkiG9w0B
AQEFAAOCAQ8AMIIBCgKCAQEAw9y4uPMhRcowKLhyzP5XLz6ANL1iMHieHY6UncFT
VdJwPXFNecr86ET5YATcIgxsbPbAB3cANNQEp5a7ZBKFH1j8clo4YyvXGzHUaBQ9
G8RnQjfgZJCcY540QC0k888rXsKUvel65HpBWWR3rAG9PHBA686TgHbIGTbVGIRe
XHRceQLL+5cYLMwYQoJm/vVxbCTIAdn7makLg34lt3pgMNELPv1Yfq7vVl3xWgQE
cY+D5vv0YS7IrsDJ2BVbml+81vtmqAEhbzsdf8FL11LrT1zWPIy1zV4R5nMl17SS
0tXmyAVtdQ0jmrRHC9rWgxldX9pvxNVohg+LHKv2pbywJwIDAQABo4IBwDCCAbww
DAYDVR0TAQH/BAIwADAdBgNVHSUEFjAUBggrBgEFBQcDAQYIKwYBBQUHAwIwDgYD
VR0PAQH/BAQDAgWgMDcGA1UdHwQwMC4wLKAqoCiGJmh0dHA6Ly9jcmwuZ29kYWRk
eS5jb20vZ2RpZzJzMS0xNzcuY3JsMFMGA1UdIARMMEowSAYLYIZIAYb9bQEHFwEw
OTA3BggrBgEFBQcCARYraHR0cDovL2NlcnRpZmljYXRlcy5nb2RhZGR5LmNvbS9y
ZXBvc2l0b3J5LzB2BggrBgEFBQcBAQRqMGgwJAYIKwYBBQUHMAGGGGh0dHA6Ly9v
Y3NwLmdvZGFkZHkuY29tLzBABggrBgEFBQcwAoY0aHR0cDovL2NlcnRpZmljYXRl
cy5nb2RhZGR5LmNvbS9yZXBvc2l0b3J5L2dkaWcyLmNydDAfBgNVHSMEGDAWgBRA
wr0njsw0gzCiM9f7bLPwtCyAzjA3BgNVHREEMDAughNwYXltZW50LmdhbWViYXUu
Y29tghd3d3cucGF5bWVudC5nYW1lYmF1LmNvbTAdBgNVHQ4EFgQU6+TAtEVLU4jY
PYBY/bw5boKt6CAwDQYJKoZIhvcNAQELBQADggEBABk9XCGNiGtMVQFT7jkMYEwd
KPYackb1+USVfe4B9fSFyTUH7+tO863UmcjjWXqUWu0GVW+3WKb1CkLzXQkVi2FD
7pkud+ngNHd6Vl4Rd+13I0J4njx8oPVCNhb067z6gtu2U0pAoXPwmKn/2LBsYJG3
rv+G2QiATRYd4MzitYVOAOh2wlECAV6psiV6VbOBaQebGaC/ndSIckxUAdvdgG7P
ZqcL+jIMCAb0OZ9LcE8nt+6inpB48QwzCtoueInjtxvxZxS1Eev/VpVyNCuvYz35
CA4c3diMdRtLENExPjuykuFBulxKKtfmAg0d+kGl+XW/BzYujqTnMp38yGBfz4Y=
-----END CERTIFICATE-----";

                                string boa_gameId = "4";
                                string order_id = string.Empty;
                                // The price of the reply's item (pid), in whole currency units.
                                string price = costPointMoney.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                string itemDescription = "Sample Description";
                                string currencyCode = "USD";
                                string payload = string.Empty;
                                string locale = null;
                                string orderDescription = "Sample Order Description";
                                
                                string m_sCheckoutUrl = "https://payment.shop.example/store/purchase/order-info";
                                string language = "pt-BR";
                                
                                string response = string.Empty;

                                Debug.Log( "Enter BoaCompra payment_1" );

                                // The certificate is registered with the HTTPS helper before any
                                // request is sent to the checkout server.
                                AndroidHttpsHelper.AddCertificate(boa_certificate);

                                Debug.Log("Enter BoaCompra payment_2");
                                // Expects a scene object tagged go_UniWebViewObject that has a
                                // UniWebView component.
                                m_pWebView = GameObject.FindWithTag("go_UniWebViewObject").GetComponent<UniWebView>();


                                Debug.Log( "Enter BoaCompra payment_3" );
                                Debug.Log("m_pWebView : " + m_pWebView);
                                Debug.Log( "Enter BoaCompra payment_4" );
                                Hashtable post_data = new Hashtable ();
                                // The action field names the API path that SendRequest appends to
                                // its base server url; it is also sent as a form field.
                                post_data [ "action" ] = "purchase/create-new-order/";
                                post_data [ "price" ] = price;
                                post_data [ "game_id" ] = boa_gameId;
                                post_data [ "currency_code" ] = currencyCode;
                                post_data [ "description" ] = orderDescription;
                                // The serial is sent as the order payload, which links the web
                                // order to the server's purchase record.
                                post_data [ "payload" ] = strNo;

                                Hashtable orderData = new Hashtable ();
                                orderData [ "item_description" ] = itemDescription;
                                orderData [ "item_price" ] = price;
                                ArrayList orderDataList = new ArrayList ();
                                orderDataList.Add ( orderData );
                                // order_data is a JSON array holding one object with the item
                                // description and price.
                                post_data [ "order_data" ] = MiniJSON.Json.Serialize( orderDataList );

                                Debug.Log( "Enter BoaCompra payment_5" );


			                    //create order id .....
			                    StartCoroutine(SendRequest(post_data,  
			                                               delegate(string r, string e) { 
				                    Debug.Log( "Enter BoaCompra payment_6" );
				                // A request that comes back with an error stops here; otherwise
				                // the response text is parsed.
				                if (!string.IsNullOrEmpty(e))
				                {
					                return;
				                }
				                response = r;
			                    
			                    JSONObject jsonDataItemObject = new JSONObject ( response );

				                //init the order_id parameter         
				                if( jsonDataItemObject.HasField("result") && jsonDataItemObject.GetField ( "result" ).HasField ( "order" ) ) {                   
					                // order_id stays empty when the response has no result.order
					                // field, and the empty value is still saved and put into the
					                // url.
					                order_id = jsonDataItemObject.GetField ( "result" ).GetField( "order" ).str;
				                }
				                PlayerPrefs.SetString( "last_order", order_id );
			                    Debug.Log("order_id : " + order_id );
                                string url = m_sCheckoutUrl + "?order=" + WWW.EscapeURL( order_id ) + "&language=" + language;

				                Debug.Log( "URL : " +  url );

                                m_pWebView.url = url;
			                    // In the editor the checkout url opens in the system browser. On a
			                    // device it loads in the web view, and the footer page switches to
			                    // the BUYING state.
			                    if (Application.isEditor)			
			                    {
				                    Debug.Log( "Enter BoaCompra payment_7" );
				                    Application.OpenURL (url);
			                    }
			                    else
			                    {
                                    m_pWebView.Load();
                                    Debug.Log( "Enter BoaCompra payment_8" );
				                    DrawIxvirioPayFootPage.SetState(DrawIxvirioPayFootPage.PurchaseState.BUYING);
			                    }

		                    }) );
                            }
                        }
                        // This runs as soon as the coroutine starts, before the order request
                        // finishes.
                        PlatAccountPeer.Instance.DisconnectAll();
                    }
                }
                break; 
        }
    }

    void ShowIxvirioFootPage()
    {
    }
    

    /// <summary>
    /// Posts formData as a form to the payment API and calls onFinish with the response text and
    /// error once the request completes. Every key, including action, becomes a form field, and
    /// action is also appended to the base url to pick the endpoint. Authorization is HTTP Basic:
    /// the ASCII bytes of "id:secret" encoded in Base64.
    /// </summary>
    IEnumerator SendRequest( Hashtable formData, System.Action<string, string> onFinish = null )
    {
        string m_sServer = "https://payment.shop.example/store-api/v1/";
        string m_sAppId = "YOUR_APP_ID";
        string m_sAppSecret = "YOUR_APP_SECRET";
        WWWForm form = new WWWForm ();
        foreach( string key in formData.Keys )
        {
            form.AddField ( key, formData[key].ToString() );
        }
        // * Appending full server url from form action.
        string url = m_sServer + formData [ "action" ];

        byte[] rawData = form.data;
        Hashtable headers = form.headers;
        headers [ "Authorization" ] = "Basic " + Convert.ToBase64String( System.Text.Encoding.ASCII.GetBytes ( m_sAppId + ":" + m_sAppSecret ) );

        Debug.Log ( "Request:" + url );
        WWW request = new WWW (url, rawData, headers);
        // Yielding the WWW object suspends the coroutine until the request completes or fails.
        yield return request; 

        onFinish.Invoke ( request.text, request.error );
    }
};
