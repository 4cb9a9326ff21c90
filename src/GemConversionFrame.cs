/*
 * The gem-conversion screen: the gem put in from the gem bag (SocketGemManager's conversion slot)
 * and how many of it to convert (ItemNum, shown in lb_num).
 */
public class GemConversionFrame : IFrame
{
    public static GemConversionFrame MyGemConversionFrame;

    public UILabel lb_num;

    private int mItemNum = 1;

    public int ItemNum
    {
        get { return mItemNum; }
        set
        {
            mItemNum = value;
            if (lb_num != null)
            {
                lb_num.text = mItemNum.ToString();
            }
        }
    }

    public override void OnLoad()
    {
        base.OnLoad();
        MyGemConversionFrame = this;
    }

    void OnDestroy()
    {
        if (MyGemConversionFrame == this)
        {
            MyGemConversionFrame = null;
        }
    }
}
