/*
 * The gamble (award) event of the main screen: whether it is open, as the server pushes it
 * (GAMBLE_STATE, NetLogic.Main.cs); the handler sets m_bOpen and queues Gamble_Refresh, raised
 * here as onEnable.
 */
public class GambleManager
{
    public delegate void voidDelegate();

    private static GambleManager mInstance;

    public static GambleManager MyGambleManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GambleManager();
            }
            return mInstance;
        }
    }

    public GambleManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    public voidDelegate onEnable;

    public bool m_bOpen;

    void OnGameEventHandler(GameEventArgs args)
    {
        if (args.Type == GameETypes.Gamble_Refresh && onEnable != null)
        {
            onEnable();
        }
    }
}
