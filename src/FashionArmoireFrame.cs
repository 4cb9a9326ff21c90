/*
 * The fashion wardrobe screen: while it is open, a click on the wing fashion slot offers to take
 * the wing fashion off.
 */
public class FashionArmoireFrame : IFrame
{
}
