/*
 * A product row of the payment screen: the product's icon, the gems it gives, its discount and its
 * price (PayConfig.MoneyCost is in hundredths). Its Buy button pays for it; a row without a
 * product hides.
 */
using UnityEngine;

public class UIPayElement : MonoBehaviour
{
    public UISprite icon;
    public UILabel lb_Gem;
    public UILabel lb_Off;
    public UILabel lb_Price;
    public UIEventListener btn_Buy;

    public void Show(PayConfig config)
    {
        gameObject.SetActive(config != null);
        if (config == null)
        {
            return;
        }
        btn_Buy.onClick = delegate(GameObject go) { PaymentFrame.Pay(config.Id); };
        icon.spriteName = config.Icon;
        lb_Gem.text = config.GemGet.ToString();
        lb_Off.text = config.Off > 0 ? config.Off + "%" : string.Empty;
        lb_Price.text = (config.MoneyCost / 100f).ToString("0.00");
    }
}
