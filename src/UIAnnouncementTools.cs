/*
 * The source of announcement banners: whoever has an announcement to scroll raises OnMaquee
 * (type, banner index, text, delay), and every UIMarquee with that index shows it.
 */
public class UIAnnouncementTools
{
    public delegate void MarqueeDelegate(MarqueeType type, int index, string text, float delay);

    static UIAnnouncementTools mInstance;

    public static UIAnnouncementTools Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UIAnnouncementTools();
            }
            return mInstance;
        }
    }

    public MarqueeDelegate OnMaquee;
}
