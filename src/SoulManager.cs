/*
 * The soul-catching state: the splinters (soul count) the hero holds, the seconds left to the next
 * free catch (counted down by the catching screen; -1 when there is no free catch), the active
 * soul circle and whether catching runs by itself. The active-soul-circle reply fills them.
 */
public class SoulManager
{
    private static SoulManager mInstance;

    public static SoulManager MySoulManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SoulManager();
            }
            return mInstance;
        }
    }

    public int m_Splinter;
    public float GemLeftTime = -1.0f;
    public int m_ActiveCircle;
    public bool bAutoCatch;

    /// <summary>
    /// Reply to the active-soul-circle request: the active circle (key 0), the splinters (key 1)
    /// and the seconds to the next free catch (key 2), each when present.
    /// </summary>
    public void OnActiveSoulCircle(int circle, int splinter, float leftTime)
    {
        m_ActiveCircle = circle;
        m_Splinter = splinter;
        GemLeftTime = leftTime;
    }
}
