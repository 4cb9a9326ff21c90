/*
 * The tutorial's screen. The project does not hold its layout; GuiderController keeps a
 * reference to it.
 */
public class GuiderFrame : IFrame
{
}
