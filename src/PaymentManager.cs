/*
 * The payment state shared by the pay screens and the account peer: whether a payment is under
 * way (IsPay, cleared when the login server answers it) and the provider the player chose on the
 * South American payment popup (curPaymentType), which PlatAccountPeer.PayFor and
 * SKCameraController read to pick the store or the web checkout.
 */
public class PaymentManager
{
    private static PaymentManager s_MyPayManager;

    /// <summary>True while a payment waits for the login server's answer.</summary>
    public static bool IsPay = false;

    public static PaymentManager MyPayManager
    {
        get
        {
            if (s_MyPayManager == null)
            {
                s_MyPayManager = new PaymentManager();
            }
            return s_MyPayManager;
        }
    }

    /// <summary>The provider of the next payment; the store until the player picks another.</summary>
    public SouthAmericanPayType curPaymentType = SouthAmericanPayType.Type_GooglePlay;
}
