/*
 * An int kept masked in memory (value XOR a per-instance key), read and written through Num, so a
 * memory scanner does not find the plain number. Reads as an int where one is expected.
 */
public class SAFEINT
{
    private int mKey;
    private int mValue;

    public SAFEINT(int value)
    {
        mKey = UnityEngine.Random.Range(1, int.MaxValue);
        Num = value;
    }

    public int Num
    {
        get { return mValue ^ mKey; }
        set { mValue = value ^ mKey; }
    }

    public static implicit operator int(SAFEINT value)
    {
        return value.Num;
    }

    public override string ToString()
    {
        return Num.ToString();
    }
}
