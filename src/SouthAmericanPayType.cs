/*
 * The payment providers offered on the South American payment popup
 * (ChooseSouthAmericanPaymentFrame): the Google Play store or the BoaCompra web checkout.
 */
public enum SouthAmericanPayType
{
    Type_GooglePlay,
    Type_BoaCompra,
}
