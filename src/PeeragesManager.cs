/*
 * The peerages (rank titles): the localization key of each level's name for the name plates, and
 * the notice that the hero's peerage changed (OnRefresh).
 */
public class PeeragesManager
{
    public delegate void voidDelegate();

    private static PeeragesManager mInstance;

    public static PeeragesManager MyPeeragesManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PeeragesManager();
            }
            return mInstance;
        }
    }

    public voidDelegate OnRefresh;

    /// <summary>The name key of a peerage level: "Peerage_" + level.</summary>
    public string GetPeerageName(int nLevel)
    {
        return "Peerage_" + nLevel.ToString();
    }
}
