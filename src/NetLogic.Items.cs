/*
 * The requests about items (skills, wings, fashion, upgrades, seals, chests, pets, selling) and
 * the handlers of their replies. A skill reply becomes the SkillOperate game event (operation
 * type, return code, skill table) that SkillManager applies; the other replies go to their
 * manager's OnXxxReturn, which applies them. A socket opened (cost request 40) comes back as the
 * socket result event.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static partial class NetOpCode
{
    public const byte SKILL_OPERATE = 130;
    public const byte WING_OPERATE = 131;
    public const byte ONE_KEY_SELL = 132;
    public const byte EQUIP_FASHION = 133;
    public const byte ITEM_UPGRADE = 134;
    public const byte OPEN_SEAL_SLOT = 135;
    public const byte USE_CHEST = 136;
    public const byte BUY_CHEST = 137;
    public const byte OPEN_PET_UI = 138;
}

public static partial class NetEventCode
{
    /// <summary>The server's skill result after a cost request (e.g. a training level, cost type 4).</summary>
    public const byte SKILL_OPERATE_RESULT = 140;
    /// <summary>The server's socket result after a cost request (cost type 40): item UID at key 0, its socket states (int[]) at key 1.</summary>
    public const byte ADD_SOCKET_RESULT = 141;
}

public partial class NetLogic
{
    private static void OnEquipFashionReply(OperationResponse response)
    {
        FashionManager.MyFashionManager.OnEquipFashionReturn(response.ReturnCode);
    }

    private static void OnItemUpgradeReply(OperationResponse response)
    {
        ItemUpgradeManager.MyItemUpgradeManager.OnUpgradeReturn(response.ReturnCode);
    }

    private static void OnOpenSealSlotReply(OperationResponse response)
    {
        RefreshManager.MyRefreshManager.OnOpenSealSlotReturn(response.ReturnCode);
    }

    private static void OnUseChestReply(OperationResponse response)
    {
        ChestManager.MyChestManager.OnChestRollReturn(response.ReturnCode, response[(byte)0] as int[]);
    }

    private static void OnBuyChestReply(OperationResponse response)
    {
        ExchangeActManager.MyManager.OnBuyChestReturn(response.ReturnCode);
    }

    private static void OnOpenPetUIReply(OperationResponse response)
    {
        PetManager.MyPetManager.OnOpenPetUIReturn(response.ReturnCode);
    }

    /// <summary>Asks for the hero's skills (skill operation Skill_Open at key 0).</summary>
    public bool OpenSkillUI()
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)SkillOperateType.Skill_Open);
        return Send(NetOpCode.SKILL_OPERATE, op);
    }

    /// <summary>
    /// Saves the custom skill slots (raised event 193, the robot's layout): at key 1 a table
    /// by slot of {1: skill id, SKILLPLACE: slot}.
    /// </summary>
    public void NetWork_SaveSkill()
    {
        Hashtable htdata = new Hashtable();
        int[] selected = Hero.MyHero.myRoleData.m_SelectedSkill;
        for (byte nPlace = 0; nPlace < selected.Length; nPlace++)
        {
            Hashtable htSkillInfo = new Hashtable();
            htSkillInfo[(byte)1] = selected[nPlace];
            htSkillInfo[(byte)N_Skill.SKILLPLACE] = nPlace;
            htdata.Add(nPlace, htSkillInfo);
        }
        Hashtable data = new Hashtable();
        data.Add((byte)1, htdata);
        Raise(NetEventCode.SAVE_SKILL, data);
    }

    /// <summary>
    /// A wing operation: type (key 0), the mask of the extra upgrade materials (1), the feather
    /// socket (2), the feather's UID (3) and whether it is put on (4).
    /// </summary>
    public bool WingOperate(byte type, byte otherItem, int slot, int uid, bool equip)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, type);
        op.Add((byte)1, otherItem);
        op.Add((byte)2, slot);
        op.Add((byte)3, uid);
        op.Add((byte)4, equip);
        return Send(NetOpCode.WING_OPERATE, op);
    }

    /// <summary>Sells every backpack equipment of the ticked qualities (bit mask at key 0).</summary>
    public bool OneKeySell(int rankFlags)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, rankFlags);
        return Send(NetOpCode.ONE_KEY_SELL, op);
    }

    /// <summary>Wears (or takes off) a fashion item: its UID at key 0, wear at key 1.</summary>
    public bool EquipFashion(int uid, bool equip)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, uid);
        op.Add((byte)1, equip);
        return Send(NetOpCode.EQUIP_FASHION, op);
    }

    /// <summary>Upgrades an item by one level: its UID at key 0.</summary>
    public bool UpgradeItem(int uid)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, uid);
        return Send(NetOpCode.ITEM_UPGRADE, op);
    }

    /// <summary>Opens an attribute slot of a seal: its UID at key 0, the slot (from 1) at key 1.</summary>
    public bool OpenSealSlot(int uid, int slot)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, uid);
        op.Add((byte)1, slot);
        return Send(NetOpCode.OPEN_SEAL_SLOT, op);
    }

    /// <summary>Opens a chest or skill book: roll type at key 0, its UID at key 1, its item id at key 2.</summary>
    public bool UseChest(byte type, int uid, int itemID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, type);
        op.Add((byte)1, uid);
        op.Add((byte)2, itemID);
        return Send(NetOpCode.USE_CHEST, op);
    }

    /// <summary>Buys the exchange activity's chest at an index (key 0).</summary>
    public bool BuyChest(int index)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, index);
        return Send(NetOpCode.BUY_CHEST, op);
    }

    public bool OpenPetUI()
    {
        return Send(NetOpCode.OPEN_PET_UI, null);
    }

    /// <summary>
    /// Queues the SkillOperate event: the operation type, the return code and the skill table
    /// (count at key 0, then six values per skill; see SkillManager.SkillOperateReturn).
    /// </summary>
    private static void QueueSkillOperate(byte type, byte returnCode, Hashtable skills)
    {
        if (skills == null)
        {
            skills = new Hashtable();
            skills[(byte)0] = (byte)0;
        }
        Game.Instance.AddNewEvent(GameETypes.SkillOperate, new object[] { type, returnCode, skills });
    }

    /// <summary>Reply to a skill operation: the type at key 0 (Skill_Open if absent), the table at key 1.</summary>
    private static void OnSkillOperateReply(OperationResponse response)
    {
        byte type = (byte)IntOf(response[(byte)0], (byte)SkillOperateType.Skill_Open);
        QueueSkillOperate(type, (byte)response.ReturnCode, response[(byte)1] as Hashtable);
    }

    /// <summary>
    /// The server's skill result event: at key 245 a table of type (0), return code (1), skills (2)
    /// and, after a training, the training levels by training id (3, int[]).
    /// </summary>
    private static void OnSkillOperateEvent(EventData eventData)
    {
        Hashtable data = eventData[(byte)245] as Hashtable;
        if (data == null)
        {
            return;
        }
        int[] training = data[(byte)3] as int[];
        int[] levels = Hero.MyHero.myRoleData.mSkillTraining;
        if (training != null && levels != null)
        {
            Array.Copy(training, levels, Math.Min(training.Length, levels.Length));
            Hero.MyHero.UpdateAttrData();
        }
        QueueSkillOperate((byte)IntOf(data[(byte)0], 0), (byte)IntOf(data[(byte)1], 0), data[(byte)2] as Hashtable);
    }

    /// <summary>
    /// The socket result: the worn or packed item of that UID takes its new socket states (0 open,
    /// -1 closed) and the socket screens redraw.
    /// </summary>
    private static void OnAddSocketEvent(EventData eventData)
    {
        ShaLou(false);
        int uid = IntOf(eventData[(byte)0], 0);
        int[] states = eventData[(byte)1] as int[];
        List<InvGameItem> items = new List<InvGameItem>(Hero.MyHero.myRoleData.Equipments);
        items.AddRange(Hero.MyHero.HeroBackpack.Items);
        InvGameItem item = items.Find(i => i != null && i.ItemUID == uid);
        if (item == null || states == null)
        {
            return;
        }
        item.mSocketState = states;
        if (SocketGemManager.MySocketGemManager.onChangeEqGems != null)
        {
            SocketGemManager.MySocketGemManager.onChangeEqGems();
        }
    }

    /// <summary>
    /// Reply to a wing operation: the type at key 0, the hero's wing id at key 1, the lucky value
    /// at key 2 and the double flag at key 3; for a feather replace the socket at key 4 and the
    /// feather put on at key 5 (0: the socket emptied). Return code 0 applies it: Show sets the
    /// wing and calls onOpenUI, Upgrade sets the new wing and calls onWingReturn(true), Replace
    /// moves the feather. Another code calls onWingReturn(false) for an upgrade.
    /// </summary>
    private static void OnWingOperateReply(OperationResponse response)
    {
        WingManager wm = WingManager.MyWingManager;
        byte type = (byte)IntOf(response[(byte)0], 0);
        ShaLou(false);
        if (response.ReturnCode != 0)
        {
            if (type == (byte)WingType.WingUpgrade && wm.onWingReturn != null)
            {
                wm.onWingReturn(false);
            }
            return;
        }
        if (response[(byte)1] != null && type != (byte)WingType.WingReplace)
        {
            wm.m_nWingID = IntOf(response[(byte)1], wm.m_nWingID);
        }
        wm.curluckyVal = IntOf(response[(byte)2], wm.curluckyVal);
        wm.isdouble = (byte)IntOf(response[(byte)3], wm.isdouble);
        switch (type)
        {
            case (byte)WingType.WingShow:
                if (wm.onOpenUI != null)
                {
                    wm.onOpenUI();
                }
                break;
            case (byte)WingType.WingUpgrade:
                wm.m_nOtherItem = 0;
                if (wm.onWingReturn != null)
                {
                    wm.onWingReturn(true);
                }
                break;
            case (byte)WingType.WingReplace:
                int slot = IntOf(response[(byte)4], -1);
                int uid = IntOf(response[(byte)5], 0);
                InvGameItem feather = uid != 0 ? wm.GetFeatherByUID(uid) : null;
                if (feather != null)
                {
                    wm.Equip(feather);
                }
                else if (slot >= 0)
                {
                    wm.Equip(null, slot);
                }
                break;
        }
    }

    /// <summary>Reply to a one-key sell: the UIDs sold (int[] at key 0) leave the backpack; the hero's gold at key 1.</summary>
    private static void OnOneKeySellReply(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            return;
        }
        int[] sold = response[(byte)0] as int[];
        if (sold != null)
        {
            List<InvGameItem> items = Hero.MyHero.HeroBackpack.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null && Array.IndexOf(sold, items[i].ItemUID) >= 0)
                {
                    items[i] = null;
                }
            }
        }
        if (response[(byte)1] != null)
        {
            Hero.MyHero.Gold = IntOf(response[(byte)1], Hero.MyHero.Gold);
        }
    }

    /// <summary>Reply to the active-soul-circle request: circle (key 0), splinters (1), seconds to the free catch (2).</summary>
    private static void OnActiveSoulCircleReply(OperationResponse response)
    {
        SoulManager sm = SoulManager.MySoulManager;
        float left = sm.GemLeftTime;
        if (response[(byte)2] != null)
        {
            left = Convert.ToSingle(response[(byte)2]);
        }
        sm.OnActiveSoulCircle(IntOf(response[(byte)0], sm.m_ActiveCircle), IntOf(response[(byte)1], sm.m_Splinter), left);
    }
}
