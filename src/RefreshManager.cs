/*
 * The hero's seal pack and the opening of a seal's attribute slots. OpenSealSlot asks the server
 * to open a slot (one-based) of a seal; on success the slot's attribute is rolled. The gem cost of
 * opening grows with the slots already open (GameDefine row GameDefine_SealSlotGem, one number per
 * open slot count).
 */
public class RefreshManager
{
    private static RefreshManager mInstance;

    public static RefreshManager MyRefreshManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new RefreshManager();
            }
            return mInstance;
        }
    }

    public HeroBasePack m_HeroSealPack = new HeroBasePack(HeroBasePack.BackpackType.SealPack, 4, 5, null);

    private InvGameItem m_PendingItem;
    private int m_PendingSlot;

    public int GetOpenSealSlotNeedGem(InvGameItem item)
    {
        if (item == null)
        {
            return 0;
        }
        float gem = SceneDefine.instance != null
            ? SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_SealSlotGem, item.m_ExAttr.Count)
            : -1f;
        return gem < 0 ? 0 : (int)gem;
    }

    /// <summary>Opens slot (one-based) of a seal: the server checks and takes the gems.</summary>
    public void OpenSealSlot(InvGameItem item, int slot)
    {
        if (item == null || item.mSealAttr == null)
        {
            return;
        }
        if (Hero.MyHero.Gem < GetOpenSealSlotNeedGem(item))
        {
            UIFontEffectManager.AddFontEffect("NotEnoughGem");
            return;
        }
        if (Game.Instance.NetWorkOk())
        {
            m_PendingItem = item;
            m_PendingSlot = slot;
            NetLogic.Instance.OpenSealSlot(item.ItemUID, slot);
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            return;
        }
        Hero.MyHero.Gem -= GetOpenSealSlotNeedGem(item);
        OpenSlot(item, slot);
    }

    /// <summary>The server's answer to OpenSealSlot: return code 0 opens the slot.</summary>
    public void OnOpenSealSlotReturn(int returnCode)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
        InvGameItem item = m_PendingItem;
        m_PendingItem = null;
        if (returnCode != 0 || item == null)
        {
            UIFontEffectManager.AddFontEffect("OpenSealSlotFailed");
            return;
        }
        OpenSlot(item, m_PendingSlot);
        ItemFuwenOpenFrame frame = CommonUIManager.Instance != null ? CommonUIManager.Instance.GetFrame(ID_FRAME.ID_ITEM_FUWEN_OPEN_FRAME) as ItemFuwenOpenFrame : null;
        if (frame != null)
        {
            frame.Refresh();
        }
    }

    private static void OpenSlot(InvGameItem item, int slot)
    {
        int index = slot - 1;
        if (index < 0 || index >= item.mSealAttr.m_nMax.Length)
        {
            return;
        }
        item.mSealAttr.m_nMax[index] = item.createSealAttr(index);
    }
}
