/*
 * The hero's soul positions: each equipment position has a soul level and star (in the role
 * data's mSoulUpdate / mSoulUpdateStar) that scale the base stats of the item worn there.
 */
public class SoulStoneManager
{
    public enum SoulStonePos
    {
        Weapon = 0,
        Helmet = 1,
        Body = 2,
        Shoulder = 3,
        Bracers = 4,
        Belt = 5,
        Shoes = 6,
    }

    /// <summary>The number of soul positions: the length of the soul level and star arrays.</summary>
    public const int SoulStonePosNum = 7;
}
