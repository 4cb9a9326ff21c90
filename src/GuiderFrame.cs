/*
 * The tutorial's screen, kept by GuiderController.
 */
public class GuiderFrame : IFrame
{
}
