/*
 * The switch of the in-scene UI: the tutorial turns it off while it leads the player.
 */
public class UIManager
{
    private static UIManager instance;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    public bool Enable = true;
}
