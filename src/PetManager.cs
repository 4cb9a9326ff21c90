/*
 * The hero's pet: its pet-skill pack, the request that opens the pet screen and the notice that
 * the pet came back (onPetBack, raised by the pet's AI).
 */
public class PetManager
{
    public delegate void BoolDelegate(bool value);
    public delegate void VoidDelegate();

    private static PetManager mInstance;

    public static PetManager MyPetManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PetManager();
            }
            return mInstance;
        }
    }

    public HeroBasePack m_HeroPetSkillPack = new HeroBasePack(HeroBasePack.BackpackType.PetSkillPack, 4, 5, null);

    public BoolDelegate onPetBack;
    public VoidDelegate onOpenPetUI;

    public void ApplyOpenPetUI()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.OpenPetUI();
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
        }
    }

    /// <summary>The server's answer to ApplyOpenPetUI: return code 0 opens the pet screen.</summary>
    public void OnOpenPetUIReturn(int returnCode)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
        if (returnCode == 0 && onOpenPetUI != null)
        {
            onOpenPetUI();
        }
    }
}
