/*
 * A bool kept masked in memory like SAFEINT, read and written through Num.
 */
public class SAFEBOOL
{
    private readonly SAFEINT mValue;

    public SAFEBOOL(bool value)
    {
        mValue = new SAFEINT(value ? 1 : 0);
    }

    public bool Num
    {
        get { return mValue.Num != 0; }
        set { mValue.Num = value ? 1 : 0; }
    }
}
