// Area J: items, fashion, wings, skills and the mall, run through the scene the start builds.
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ItemTests
{
    static T Add<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static T Add<T>(Component parent, string name) where T : Component
    {
        return Add<T>(parent.gameObject, name);
    }

    static void ClickTooltipButton()
    {
        World.Click(ToolTipManager.instance.buttons[0]);
    }

    // J1, J2
    [Fact]
    public void CreateNewItemBuildsEachKindAndAddItemToPackRoutesIt()
    {
        World.Boot();
        int uid = Hero.MyHero.myRoleData.NewItemUNIID;
        InvGameItem sword = InvGameItem.createNewItem(1001, 1, 2);
        Assert.Equal(uid + 1, sword.ItemUID);
        Assert.Equal(2, sword.m_nItemUpgradeLevel);
        Assert.Equal(2, sword.mSocket.Length);
        Assert.Equal(ItemAddAttr.ItemAttr_Attack, sword.m_RandomAttr.Single().m_Index);
        InvGameItem soul = InvGameItem.createNewItem(3001);
        Assert.Equal(1, soul.mSoulStone.m_nLevel);
        Assert.Null(soul.mSocket);
        InvGameItem seal = InvGameItem.createNewItem(4001);
        Assert.Single(seal.m_ExAttr);
        Assert.True(seal.mSealAttr.m_nMax[0] > 0);
        InvGameItem gem = InvGameItem.createNewItem(2001, 3);
        Assert.Equal(ItemAddAttr.ItemAttr_Attack, gem.mGemAttr.m_Index);
        Assert.Equal(20, (int)gem.mGemAttr.m_Attr);
        Assert.Equal(3, gem.m_ItemNum);
        InvGameItem pet = InvGameItem.createNewItem(6101);
        Assert.Equal(6, pet.mPetSkill.m_SkillConfig.nAttrType);
        InvGameItem feather = InvGameItem.createNewItem(5100);
        Assert.Null(InvGameItem.createNewItem(99999));

        foreach (InvGameItem item in new[] { sword, soul, seal, gem, pet, feather })
        {
            Assert.True(InvGameItem.AddItemToPack(item));
        }
        Assert.Contains(sword, Hero.MyHero.HeroBackpack.Items);
        Assert.Contains(gem, Hero.MyHero.HeroBackpack.Items);
        Assert.Contains(soul, Hero.MyHero.HeroSoulPack.Items);
        Assert.Contains(seal, RefreshManager.MyRefreshManager.m_HeroSealPack.Items);
        Assert.Contains(pet, PetManager.MyPetManager.m_HeroPetSkillPack.Items);
        Assert.Contains(feather, WingManager.MyWingManager.m_HeroFeatherPack.Items);
    }

    // J2: a full backpack parks the item
    [Fact]
    public void AddItemToPackParksItemsWhenTheBackpackIsFull()
    {
        World.Boot();
        var items = Hero.MyHero.HeroBackpack.Items;
        for (int i = 0; i < items.Count; i++)
        {
            items[i] = InvGameItem.createNewItem(1001);
        }
        InvGameItem extra = InvGameItem.createNewItem(1002);
        Assert.True(InvGameItem.AddItemToPack(extra));
        Assert.Contains(extra, Hero.MyHero.myRoleData.TempBackpackItems);
    }

    // J1: the attack roll's quality band; a roll above the last truncated band is the best band
    [Fact]
    public void RolledBonusAboveTheLastTruncatedBandGetsTheTopBand()
    {
        World.Boot();
        ItemBase sword = GameConfig.Instance.ItemDatabase.FindItemByID(1001);
        int max = sword.ExtraAtkMax;
        sword.ExtraAtkMax = 64;
        try
        {
            Random.seed = 7;
            ExtraAttr roll = null;
            for (int i = 0; i < 500 && (roll == null || roll.m_Attr <= 60); i++)
            {
                roll = InvGameItem.createNewItem(1001).m_RandomAttr.Single();
            }
            Assert.InRange(roll.m_Attr, 61, 63);
            Assert.Equal(4, roll.m_nQuality);
        }
        finally
        {
            sword.ExtraAtkMax = max;
        }
    }

    // J3
    [Fact]
    public void GenerateNetItemCarriesTheStackAndLoadFromNetItemReadsItBack()
    {
        World.Boot();
        InvGameItem potion = InvGameItem.createNewItem(1003, 5);
        Hashtable ht = potion.GenerateNetItem();
        Assert.Equal(potion.ItemUID, ht[(byte)0]);
        Assert.Equal(1003, ht[(byte)3]);
        Assert.Equal(5, ht[(byte)4]);
        var copy = new InvGameItem();
        Assert.True(copy.LoadFromNetItem(ht));
        Assert.Equal(potion.ItemUID, copy.ItemUID);
        Assert.Same(potion.baseItem, copy.baseItem);
        Assert.False(new InvGameItem().LoadFromNetItem(new Hashtable()));
    }

    // J4
    [Fact]
    public void ApplyAddSocketAsksTheServerAndSocketQueriesReadTheTable()
    {
        var server = World.Online();
        try
        {
            InvGameItem sword = InvGameItem.createNewItem(1001);
            Hero.MyHero.HeroBackpack.AddItem(InvGameItem.createNewItem(1008, 3));
            Assert.Equal(2, sword.m_SocketNum);
            Assert.Equal(3, sword.SocketItemInPack);
            Assert.Equal(1, sword.SocketItemNeedNum);
            Assert.Equal(-1, sword.SocketItemID);
            sword.ApplyAddSocket();
            ReceivedRequest r = World.Raised(server, 138);
            Assert.Equal((byte)40, r.Get(2));
            Assert.Equal(sword.ItemUID, r.Get(4));
        }
        finally
        {
            server.Stop();
        }
    }

    // J5
    [Fact]
    public void SealAndExtraAttributeRollsFillTheirPositions()
    {
        World.Boot();
        InvGameItem seal = InvGameItem.createNewItem(4001);
        ExtraAttr first = seal.m_ExAttr[0];
        seal.RefreshSealAttr(6);
        Assert.Equal(3, seal.m_ExAttr.Count);
        ExtraAttr third = seal.m_ExAttr[2];
        seal.RefreshSealAttr(2);
        Assert.Equal(3, seal.m_ExAttr.Count);
        Assert.Same(first, seal.m_ExAttr[0]);
        Assert.Same(third, seal.m_ExAttr[2]);
        Assert.True(seal.mSealAttr.m_nThisMin[0] > 0);

        InvGameItem sword = InvGameItem.createNewItem(1001);
        sword.createTempExtraAttr();
        Assert.NotEmpty(sword.m_TempExAttr);
        Assert.Empty(sword.m_ExAttr);
        sword.KeepTempExAttr();
        Assert.Empty(sword.m_TempExAttr);
    }

    // J6
    [Fact]
    public void DisplayShowsNameLevelQualityColourAndSellType()
    {
        World.Boot();
        InvGameItem sword = InvGameItem.createNewItem(1001, 1, 3);
        InvGameItem other = InvGameItem.createNewItem(1001);
        Assert.Equal("Iron Sword+3", sword.name);
        Assert.Equal("Iron Sword", other.name);
        Assert.Equal("00ff00", sword.ItemColorHex);
        Assert.Equal("Gold", sword.ItemSellType);
        Assert.Equal(NGUIMath.HexToColor(0xff0000ff), InvGameItem.GetItemColor(new itemconfig { quality = (int)Quality.Red }));
        sword.ItemQuality = (int)Quality.Red;
        Assert.Equal("ff0000", sword.ItemColorHex);
        Assert.Equal((int)Quality.Green, other.ItemQuality);
    }

    // J7
    [Fact]
    public void LimitsAndFlagsFollowTheTemplate()
    {
        World.Boot();
        InvGameItem sword = InvGameItem.createNewItem(1001);
        sword.m_ExAttr.Add(new ExtraAttr { m_Index = ItemAddAttr.ItemAttr_NeedLvReduce, m_Attr = 3 });
        Assert.Equal(2, sword.ItemLimitLevel);
        sword.m_ExAttr[0].m_Attr = 10;
        Assert.Equal(1, sword.ItemLimitLevel);
        Assert.Equal(0, sword.ItemLimitRole);
        Assert.Equal(1, InvGameItem.createNewItem(1004).ItemLimitRole);
        Assert.False(sword.IsStackable());
        Assert.True(sword.CanStrength());
        InvGameItem potion = InvGameItem.createNewItem(1003);
        Assert.True(potion.IsStackable() && potion.IsUseable());
        Assert.False(potion.CanStrength());
        Assert.False(InvGameItem.createNewItem(1001, 1, 2).UpgradeMax);
        Assert.True(InvGameItem.createNewItem(1001, 1, 3).UpgradeMax);
        Assert.True(InvGameItem.createNewItem(9001, 1, 9).UpgradeMax);
    }

    // J8, J12
    [Fact]
    public void StatsAddStrengtheningGemsAndSoulsAndCompareWithTheEquippedItem()
    {
        World.Boot();
        InvGameItem sword = InvGameItem.createNewItem(1001, 1, 2);
        Assert.Equal(40, sword.GetAttrData(ItemAddAttr.ItemAttr_HP));
        int attack = sword.GetAttrData(ItemAddAttr.ItemAttr_Attack);
        sword.mSocket[0] = InvGameItem.createNewItem(2001);
        Assert.Equal(attack + 20, sword.GetAttrData(ItemAddAttr.ItemAttr_Attack));
        Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Weapon] = 4;
        Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Weapon] = 3;
        Assert.Equal(147, sword.GetBaseAttrData(ItemAddAttr.ItemAttr_Attack));
        Assert.Equal(120, sword.GetBaseAttrDataForUI(ItemAddAttr.ItemAttr_Attack));
        Assert.Equal(23, sword.GetSoulUpdate());

        InvGameItem fashion = InvGameItem.createNewItem(9001);
        fashion.m_bActive = fashion.m_bUnexpired = true;
        Assert.Equal(0, fashion.GetBaseAttrData(ItemAddAttr.ItemAttr_HP));
        fashion.m_bEquipped = true;
        Assert.Equal(100, fashion.GetBaseAttrData(ItemAddAttr.ItemAttr_HP));

        Assert.Equal(new[] { 0, 0, 0 }, sword.CompareEquip());
        Hero.MyHero.myRoleData.Equipments[0] = InvGameItem.createNewItem(1001);
        int[] diff = sword.CompareEquip();
        Assert.Equal(40, diff[0]);
        Assert.Equal(0, diff[1]);
    }

    // J9
    [Fact]
    public void StoreLookupsFindBuyIdCostWingLevelAndFashionSet()
    {
        World.Boot();
        InvGameItem sword = InvGameItem.createNewItem(1001);
        Assert.Equal(1, sword.BuyItemId);
        Assert.Equal(1, sword.BuyCostType);
        Assert.Equal(100, sword.BuyCostNum);
        Assert.Equal(-1, InvGameItem.createNewItem(1008).BuyItemId);
        Assert.Equal(2, InvGameItem.createNewItem(370200).WingLv);
        Assert.Equal(1, InvGameItem.createNewItem(9001).GetSetBelongto.m_SetId);
        Assert.Equal(new[] { 50, 200 }, InvGameItem.createNewItem(9101).SetAttr().Select(a => a.m_Attr));
    }

    // J10
    [Fact]
    public void ExtraAttrKeepsItsValueAndColoursItsQualityBand()
    {
        var attr = new ExtraAttr { m_Attr = 12, m_nItemLv = 2 };
        attr.PureAttr = 3;
        Assert.Equal(15, attr.m_Attr);
        attr.m_nQuality = 9;
        Assert.True(attr.AttrMax);
        Assert.Equal("FFd700", attr.GetQualityColorHex());
        attr.m_nQuality = 6;
        Assert.False(attr.AttrMax);
        Assert.Equal(NGUIMath.HexToColor(0xE98209ff), attr.QualityColor);
        attr.m_nItemLv = 99;
        Assert.Equal(NGUIMath.HexToColor(0xF9F9CFff), attr.QualityColor);
    }

    // J11
    [Fact]
    public void SkillLogicRegistryFindsLogicsAndLayerMasks()
    {
        skillLogicManager m = skillLogicManager.Instance();
        Assert.IsType<SkillLogic_TwoDamage>(m.GetLogicByID(17));
        Assert.Null(m.GetLogicByID(99));
        Assert.Equal(1 << 8 | 1 << 22, m.GetFriend_MaskLayerByPlayer(8));
        Assert.Equal(1 << 8 | 1 << 16 | 1 << 22, m.GetEnimy_MaskLayerByPlayer(9));
        Assert.Equal(1 << 8 | 1 << 22, m.GetEnimy_MaskLayerByPlayer(9, true));
    }

    static string Skills(int level)
    {
        return "{ \"hashtable\": [[{\"byte\":0},{\"byte\":1}], [{\"byte\":1},{\"int\":10100}], [{\"byte\":2},{\"int\":5}], [{\"byte\":3},{\"byte\":" + level
            + "}], [{\"byte\":4},{\"byte\":1}], [{\"byte\":5},{\"byte\":0}], [{\"byte\":6},{\"byte\":0}], [{\"byte\":7},{\"int\":3}]] }";
    }

    // J13, J15: skills opened from the main screen; a training step online is the server's, its result a skill event
    [Fact]
    public void OpenSkillUIAppliesTheServersSkillsAndTrainingAsksTheServer()
    {
        var server = World.Online("{ \"op\": 130, \"params\": { \"0\": {\"byte\":0}, \"1\": " + Skills(2) + " } },"
            + "{ \"event\": 138, \"match\": { \"key\": 2, \"value\": {\"byte\":4} }, \"events\": [{ \"code\": 140, \"params\": { \"245\": { \"hashtable\": "
            + "[[{\"byte\":0},{\"byte\":1}], [{\"byte\":1},{\"byte\":0}], [{\"byte\":2}," + Skills(3) + "]] } } }] }");
        try
        {
            bool opened = false;
            SkillManager.MySkill.OnOpenSkillUI = () => opened = true;
            World.Click("MainFrame/btn_Skill");
            Assert.Equal((byte)0, World.Request(server, 130).Get(0));
            Assert.True(Driver.TickUntil(() => opened, 200, 5));
            PSkill skill = Hero.MyHero.myRoleData.GetSkill(10100);
            Assert.Equal(2, skill.m_nSkillLevel);
            Assert.Equal(5, skill.m_nSkillPoint);
            Assert.Equal(1, skill.FocusLevel[0].Num);
            Assert.Equal(3, Hero.MyHero.myRoleData.m_nSkillLeftStar);

            Hero.MyHero.Gold = 1000;
            Hero.MyHero.Spirit = 1000;
            SkillManager.MySkill.SkillTrainingLvUp(1);
            ReceivedRequest r = World.Raised(server, 138);
            Assert.Equal(1, r.Get(4));
            Assert.Equal(0, Hero.MyHero.myRoleData.mSkillTraining[1]);
            Assert.Equal(1000, Hero.MyHero.Gold);
            Assert.True(Driver.TickUntil(() => skill.m_nSkillLevel == 3, 200, 5));
            World.Tick(2);
            Assert.Contains("Slash reached level 3", World.Tips());
        }
        finally
        {
            server.Stop();
        }
    }

    // J14, J15: slot skills by class; an offline training step is charged and adds its bonus
    [Fact]
    public void InitHeroSkillFillsTheClassSkillsAndOfflineTrainingChargesItsCost()
    {
        World.Boot();
        Hero.MyHero.RoleType = 2;
        Hero.MyHero.Level = 10;
        SkillManager.MySkill.InitHeroSkill();
        Assert.Equal(20800, Hero.MyHero.myRoleData.PlayerSkill[3].m_nSkillID);
        Assert.Equal(3, Hero.MyHero.myRoleData.mSkillTraining.Length);
        Hero.MyHero.Gold = 600;
        Hero.MyHero.Spirit = 150;
        int trained = 0;
        SkillManager.MySkill.onTrainUpdate = () => trained++;
        SkillManager.MySkill.SkillTrainingLvUp(0);
        Assert.Equal(1, Hero.MyHero.myRoleData.mSkillTraining[0]);
        Assert.Equal(100, Hero.MyHero.Gold);
        Assert.Equal(50, Hero.MyHero.Spirit);
        Assert.Equal(1, trained);
        Assert.Equal(20, SkillManager.MySkill.GetSkillTrainingNum(0));
        Assert.Equal(20, SkillManager.MySkill.GetAttrData(ItemAddAttr.ItemAttr_Attack));
        Assert.Equal(600, SkillManager.MySkill.GetSkillTrainingLvupMoney(0));

        SkillManager.MySkill.SkillTrainingLvUp(0);
        World.Tick();
        Assert.Equal(1, Hero.MyHero.myRoleData.mSkillTraining[0]);
        Assert.Contains("Not enough gold.", World.Tips());
        Hero.MyHero.Gold = 100000;
        Hero.MyHero.Level = 1;
        SkillManager.MySkill.SkillTrainingLvUp(0);
        Assert.Equal(1, Hero.MyHero.myRoleData.mSkillTraining[0]);
        Assert.Equal(1, trained);
    }

    // J16
    [Fact]
    public void ExchangeSkillBookRollsItAsAChestAndShowsTheTreasure()
    {
        var server = World.Online("{ \"op\": 136, \"params\": { \"0\": { \"int[]\": [1001] } } }");
        try
        {
            SkillManager.MySkill.ExchangeSkillBook(InvGameItem.createNewItem(1003));
            InvGameItem book = InvGameItem.createNewItem(8001);
            SkillManager.MySkill.ExchangeSkillBook(book);
            ReceivedRequest r = World.Request(server, 136);
            Assert.Single(server.Requests, q => q.Code == 136);
            Assert.Equal((byte)ChestType.Type_SkillBook, r.Get(0));
            Assert.Equal(book.ItemUID, r.Get(1));
            Assert.Equal(8001, r.Get(2));
            TreasureFrame treasure = null;
            Assert.True(Driver.TickUntil(() => (treasure = World.Frame<TreasureFrame>(ID_FRAME.ID_TREASURE_FRAME)).bActive, 200, 5));
            Assert.Equal("Skill book", treasure.lb_title.text);
            Assert.Equal("Iron Sword", treasure.itemRoot.GetComponentInChildren<UILabel>().text);
        }
        finally
        {
            server.Stop();
        }
    }

    // J17, J18: the skill screen lists the skills; a picked skill goes in a custom slot, saved when its close button closes it
    [Fact]
    public void SkillScreenPutsAPickedSkillInACustomSlotAndSavesItOnClose()
    {
        var server = World.Online();
        try
        {
            foreach (PSkill s in Hero.MyHero.myRoleData.PlayerSkill)
            {
                s.m_nSkillLevel = 1;
            }
            SkillBaseFrame frame = World.Open<SkillBaseFrame>(ID_FRAME.ID_SKILL_BASE_FRAME);
            SkillElement row = frame.pannel.transform.GetChild(1).GetComponent<SkillElement>();
            Assert.Equal("Whirlwind", row.lb_name.text);
            Assert.Equal(0, SkillFrameManager.Instance.selected_skllitem);
            World.Click(row);
            Assert.True(row.specialeffect.activeSelf);
            World.Click(frame.custom_skill[2]);
            Assert.Equal(10200, Hero.MyHero.myRoleData.m_SelectedSkill[2]);
            Assert.False(row.specialeffect.activeSelf);
            World.Click("SkillBaseFrame/btn_Close");
            Assert.False(frame.bActive || frame.gameObject.activeSelf);
            Hashtable slots = (Hashtable)World.Raised(server, 193).Get(1);
            Assert.Equal(10200, ((Hashtable)slots[(byte)2])[(byte)1]);
        }
        finally
        {
            server.Stop();
        }
    }

    static MainFrame Main
    {
        get { return World.Frame<MainFrame>(ID_FRAME.ID_REALLY_CITY_MAIN_FRAME); }
    }

    // J19, J22: the avatar screen shows the hero dressed; its wing slot shows the wing fashion and takes it off
    [Fact]
    public void FashionAvatarShowsTheDressedHeroAndItsWingSlotTakesTheWingOff()
    {
        World.Boot();
        Hero.MyHero.Name = "Hero";
        FashionManager.m_bShowFashion = true;
        InvGameItem wing = InvGameItem.createNewItem(9301);
        wing.m_bActive = true;
        wing.m_EndTime = System.DateTime.MaxValue;
        FashionManager.MyFashionManager.ApplyEquipFashion(wing, true);
        FashionAvatarFrame avatar = World.Frame<FashionAvatarFrame>(ID_FRAME.ID_FASHION_AVATAR_FRAME);
        UIWingFashionSlot slot = avatar.GetComponentInChildren<UIWingFashionSlot>();
        World.Click("MainFrame/btn_Fashion");
        Assert.True(avatar.bActive);
        Assert.Equal("Hero", avatar.name_label.text);
        Assert.Equal(931, avatar.dummy.WingID);
        Assert.Equal("icon9301", slot.icon.spriteName);
        World.Click(avatar.cb_ShowFashion);
        Assert.Equal(0, avatar.dummy.WingID);
        Assert.False(FashionManager.m_bShowFashion);
        FashionManager.m_bShowFashion = true;

        World.Click(slot);
        Assert.Equal("Take off", ToolTipManager.instance.buttons.Single().GetComponent<UILabel>().text);
        ClickTooltipButton();
        Assert.Null(Hero.MyHero.myRoleData.wingFashion);
        Assert.False(wing.m_bEquipped);
    }

    // J20
    [Fact]
    public void FashionInsetShowsOneGemWidgetPerSocketOfTheChosenSlot()
    {
        World.Boot();
        InvGameItem hat = InvGameItem.createNewItem(1002);
        Hero.MyHero.myRoleData.Equipments[1] = hat;
        FashionInsetFrame inset = World.Open<FashionInsetFrame>(ID_FRAME.ID_FASHION_INSET_FRAME);
        inset.selectSlot.equipFrame = inset;
        Assert.False(inset.selectSlot.gameObject.activeSelf);
        Assert.True(inset.loc_Des.gameObject.activeSelf);
        inset.ShowInsert(ItemBase.Slot.Head);
        Assert.Equal(3, inset.dimands.Count(d => d.gameObject.activeSelf));
        Assert.Same(hat, inset.dimands[2].equip);
        Assert.Equal(2, inset.dimands[2].slot);
        World.Tick();
        Hero.MyHero.myRoleData.Equipments[1] = null;
        World.Tick();
        Assert.DoesNotContain(inset.dimands, d => d.gameObject.activeSelf);
    }

    // J21
    [Fact]
    public void FashionIntensifyUpgradesTheWornHeadFashionAndOpensTheStore()
    {
        var server = World.Online("{ \"op\": 134 }");
        try
        {
            FashionIntensifyFrame.itemToIntensify = null;
            InvGameItem hat = InvGameItem.createNewItem(9001);
            hat.m_bEquipped = true;
            Hero.MyHero.myRoleData.FashionEquipments[0] = hat;
            FashionIntensifyFrame frame = World.Open<FashionIntensifyFrame>(ID_FRAME.ID_FASHION_INTENSIFY_FRAME);
            World.Click(frame.btn_Intensify);
            Assert.Equal(hat.ItemUID, World.Request(server, 134).Get(0));
            Assert.True(Driver.TickUntil(() => hat.m_nItemUpgradeLevel == 1, 200, 5));
            World.Click(frame.btn_FashionStore);
            Assert.True(CommonUIManager.Instance.GetFrame(ID_FRAME.ID_MALL_FRAME).bActive);
        }
        finally
        {
            server.Stop();
        }
    }

    // J23, J24: the wing screen from the main screen, an upgrade, the top wing, a feather put on
    [Fact]
    public void WingRequestsGoToTheServerAndItsRepliesSetTheWingAndFeathers()
    {
        var server = World.Online(
            "{ \"op\": 131, \"match\": { \"key\": 0, \"value\": {\"byte\":0} }, \"params\": { \"0\": {\"byte\":0}, \"1\": 370100 } },"
            + "{ \"op\": 131, \"match\": { \"key\": 0, \"value\": {\"byte\":1} }, \"params\": { \"0\": {\"byte\":1}, \"1\": 370200 } },"
            + "{ \"op\": 131, \"match\": { \"key\": 0, \"value\": {\"byte\":2} }, \"params\": { \"0\": {\"byte\":2}, \"4\": 1, \"5\": 777 } }");
        try
        {
            WingManager wm = WingManager.MyWingManager;
            bool opened = false;
            bool? upgraded = null;
            wm.onOpenUI = () => opened = true;
            wm.onWingReturn = ok => upgraded = ok;
            Hero.MyHero.Level = 10;
            World.Click("MainFrame/btn_Wing");
            Assert.Contains("Wings open at level 30.", World.Tips());
            Hero.MyHero.Level = 30;
            World.Click("MainFrame/btn_Wing");
            World.Request(server, 131);
            Assert.True(Driver.TickUntil(() => opened, 200, 5));
            Assert.Equal(370100, wm.m_nWingID);

            InvGameItem feather = InvGameItem.NetCreateNewItem(5202, 777);
            wm.m_Feathers.Add(feather);
            Assert.False(wm.Replace(feather, false));
            World.Tick();
            Assert.Contains("This feather socket is not open yet", World.Tips());

            wm.m_nOtherItem = 2;
            wm.ApplyUpgradeWing();
            Assert.True(Driver.TickUntil(() => upgraded == true, 200, 5));
            Assert.Equal((byte)2, server.Requests.Last(r => r.Code == 131).Get(1));
            Assert.Equal(370200, wm.m_nWingID);
            Assert.Equal(0, wm.m_nOtherItem);
            wm.ApplyUpgradeWing();
            World.Tick();
            Assert.Contains("Your wing is at its highest level", World.Tips());

            Assert.True(wm.Replace(feather, false));
            ReceivedRequest put = null;
            Driver.TickUntil(() => (put = server.Requests.LastOrDefault(r => r.Code == 131 && (byte)r.Get(0) == 2)) != null, 200, 5);
            Assert.Equal(777, put.Get(3));
            Assert.Equal(true, put.Get(4));
            Assert.True(Driver.TickUntil(() => wm.equippedFeathers[1] == feather, 200, 5));
            Assert.Single(server.Requests, r => r.Code == 131 && (byte)r.Get(0) == 1);
        }
        finally
        {
            server.Stop();
        }
    }

    // J25, J26: wing queries, the wing id setter, whether the wing is shown
    [Fact]
    public void WingQueriesReadTheWingTableAndSettingTheWingRefreshesTheHero()
    {
        World.Boot();
        WingManager wm = WingManager.MyWingManager;
        int updates = 0;
        wm.onUpdateWing = () => updates++;
        int lv = -1;
        Assert.Equal(370100, wm.WingNextLv(ref lv).baseItem.uid);
        Assert.Equal(new[] { 30, 300 }, wm.WingNextAttr().Select(a => a.m_Attr));
        wm.m_nWingID = 370100;
        Assert.Equal(1, updates);
        Assert.Equal(370100, Hero.MyHero.WingModelID);
        Assert.Equal(1, wm.WingLevel);
        Assert.Equal(1, wm.WingQuality);
        Assert.Equal(60, wm.WingChance);
        Assert.Equal(1000, wm.WingCostGold);
        Assert.Equal(300, wm.GetAttrData(ItemAddAttr.ItemAttr_HP));
        Assert.Equal(370200, wm.WingNextLv(ref lv).baseItem.uid);
        Assert.Equal(2, lv);
        Assert.Equal(4, wm.WingNeedItemCount);
        Assert.Equal(5100, wm.WingNeedItem(0).baseItem.uid);
        Assert.Equal(5002, wm.WingNeedItem(2).baseItem.uid);
        Assert.Equal(2, wm.WingNeedItemNum(0));
        wm.m_nOtherItem = 5;
        Assert.Equal(20, wm.OtherItemChance);
        wm.m_nOtherItem = 0;
        Hero.MyHero.Gold = 0;
        Assert.False(wm.m_bIsCanUpgrade);
        Hero.MyHero.Gold = 1000;
        Assert.False(wm.m_bIsCanUpgrade);
        wm.m_HeroFeatherPack.AddItem(InvGameItem.createNewItem(5100, 2));
        Assert.True(wm.m_bIsCanUpgrade);
        World.Tick();
        Assert.Contains("Not enough gold.", World.Tips());
        Assert.Contains(World.Tips(), t => t == "Not enough [f2e7a4]Feather Down[-]");
        Assert.False(wm.IsSlotOpen(1));
        Assert.Equal("Opens with the second wing", wm.SlotOpenDesc(1));
        Assert.False(wm.IsNeedSlotOpenTip());
        wm.m_nWingID = 370200;
        Assert.True(wm.IsSlotOpen(1));
        Assert.True(wm.IsNeedSlotOpenTip());
        Assert.Null(wm.WingNextLv(ref lv));
        wm.IsShowWing = false;
        Assert.False(wm.IsShowWing);
        wm.IsShowWing = true;
        Assert.True(wm.IsShowWing);
    }

    // J27
    [Fact]
    public void HolyGrailShowsTheOtherPlayerAndItsCloseButtonClosesIt()
    {
        World.Boot();
        OtherRoleInfo info = OtherRoleInfo.Instance;
        info.name = "Rival";
        info.nPow = 4321;
        info.roleType = 2;
        info.EquipModel_Wing = 370100;
        info.EquipModel_WingFashion = 931;
        HolyGrailFrame frame = World.Frame<HolyGrailFrame>(ID_FRAME.ID_HOLY_GRAIL_FRAME);
        frame.lb_randtitle.text = "Proof of the Brave";
        World.Open<HolyGrailFrame>(ID_FRAME.ID_HOLY_GRAIL_FRAME);
        Assert.Equal("Rival", frame.lb_userName.text);
        Assert.Equal("4321", frame.lb_fp.text);
        Assert.Equal("Proof of the Brave", frame.lb_randtitle.text);
        Assert.Equal(2, frame.dumy.RoleType);
        Assert.Equal(931, frame.dumy.WingID);
        Assert.True(frame.go_Hides.All(g => g.activeSelf));
        World.Click(frame.btn_close);
        Assert.False(frame.bActive);
    }

    // J28
    [Fact]
    public void GemBagSlotPutsItsGemIntoTheConversionByTooltipOrDoubleClick()
    {
        World.Boot();
        InvGameItem gem = InvGameItem.createNewItem(2001, 4);
        SocketGemManager gems = SocketGemManager.MySocketGemManager;
        gems.m_HeroGemPack.Items[0] = gem;
        UIGemBagSlot slot = Add<UIGemBagSlot>(GameStart.UIRoot, "bag0");
        World.Click(slot);
        Assert.False(ToolTipManager.instance.tooltip.activeSelf);
        GemConversionFrame frame = World.Open<GemConversionFrame>(ID_FRAME.ID_GEM_CONVERSION_FRAME);
        frame.ItemNum = 3;
        World.Tick(20);
        World.Click(slot);
        Assert.Same(gem, ToolTipManager.instance.item);
        Assert.Equal("Put in", ToolTipManager.instance.buttons.Single().GetComponent<UILabel>().text);
        ClickTooltipButton();
        Assert.Same(gem, gems.m_ConvertItem);
        Assert.Equal(4, gems.needConvertItemNum);
        Assert.Equal(1, frame.ItemNum);
        gems.Replace(null, 0);
        World.Tick(20);
        World.Click(slot);
        World.Click(slot);
        Assert.Same(gem, gems.m_ConvertItem);
    }

    // J29, J30
    [Fact]
    public void OrangeSlotsShowTheirStaticItemAndItsTooltip()
    {
        World.Boot();
        InvGameItem ring = InvGameItem.createNewItem(1006);
        InvGameItem result = InvGameItem.createNewItem(1004);
        UIOrangeLUItem.Item = ring;
        UIOrangeLUResult.Item = result;
        UIOrangeLUItem a = Add<UIOrangeLUItem>(GameStart.UIRoot, "lu");
        UIOrangeLUResult b = Add<UIOrangeLUResult>(GameStart.UIRoot, "result");
        a.icon = Add<UISprite>(a, "icon");
        b.icon = Add<UISprite>(b, "icon");
        World.Tick();
        Assert.Equal("icon1006", a.icon.spriteName);
        Assert.Equal("icon1004", b.icon.spriteName);
        World.Click(a);
        Assert.Same(ring, ToolTipManager.instance.item);
        World.Click(b);
        Assert.Same(result, ToolTipManager.instance.item);
        Assert.Empty(ToolTipManager.instance.buttons);
    }

    // J31
    [Fact]
    public void OtherPetSkillSlotShowsTheInspectedSkillLevelWhileItsScreenIsOpen()
    {
        World.Boot();
        InvGameItem skill = InvGameItem.createNewItem(6101);
        skill.mPetSkill.m_nLevel = 3;
        TargetFrame.PetSkills[1] = skill;
        UIOtherPetSkillSlot slot = Add<UIOtherPetSkillSlot>(GameStart.UIRoot, "pet1");
        slot.slot = 1;
        slot.lb_Level = Add<UILabel>(slot, "level");
        World.Tick();
        Assert.Equal("", slot.lb_Level.text);
        World.Open<TargetFrame>(ID_FRAME.ID_TARGET_FRAME);
        World.Tick();
        Assert.Equal("Lv.3", slot.lb_Level.text);
        World.Click(slot);
        Assert.Same(skill, ToolTipManager.instance.item);
    }

    // J32, J33: seal rows show the open slots and offer the next; opening costs gems after a dialog
    [Fact]
    public void SealRowsShowTheAttributesAndOpenTheNextSlotAfterTheDialog()
    {
        World.Boot();
        InvGameItem seal = InvGameItem.createNewItem(4001);
        ItemFuwenOpenFrame.Item = seal;
        ItemFuwenOpenFrame frame = World.Frame<ItemFuwenOpenFrame>(ID_FRAME.ID_ITEM_FUWEN_OPEN_FRAME);
        Hero.MyHero.Gem = 100;
        World.Open<ItemFuwenOpenFrame>(ID_FRAME.ID_ITEM_FUWEN_OPEN_FRAME);
        UIFuwenRefreshElement[] rows = frame.elements;
        ExtraAttr attr = seal.m_ExAttr[0];
        string text = rows[0].infor.GetComponentInChildren<UIKeyValue>().value.text;
        Assert.StartsWith("[" + attr.GetQualityColorHex() + "]+" + attr.m_Attr + "[-]", text);
        Assert.EndsWith(seal.mSealAttr.m_nMax[0] == attr.m_Attr ? "(MAX)[-]" : "(" + seal.mSealAttr.m_nThisMin[0] + "-0)[-]", text);
        Assert.True(rows[0].check.activeSelf);
        Assert.False(rows[0].btn_open.gameObject.activeSelf);
        Assert.True(rows[1].btn_open.gameObject.activeSelf);
        Assert.False(rows[2].btn_open.gameObject.activeSelf || rows[2].check.activeSelf);
        Assert.False(rows[3].gameObject.activeSelf);

        World.Click(rows[1].btn_open);
        MessageBox box = GameStart.UIRoot.GetComponentInChildren<MessageBox>();
        Assert.Equal("OpenSealSlot", box.localize.Key);
        Assert.Equal("20", box.localize.RepacleText[0]);
        World.Click(box.btn_ok);
        Assert.Equal(80, Hero.MyHero.Gem);
        Assert.Equal(2, seal.m_ExAttr.Count);
        Assert.True(rows[1].check.activeSelf);
        Assert.True(rows[2].btn_open.gameObject.activeSelf);
    }

    // J34
    [Fact]
    public void CatchSoulScreenShowsSoulsFreeCatchCountdownAndVipCatches()
    {
        var server = World.Online("{ \"op\": 105, \"params\": { \"0\": 2, \"1\": 50, \"2\": {\"float\":3725.5} } }");
        try
        {
            Hero.MyHero.myRoleData.mVIPLevel = 1;
            Hero.MyHero.myRoleData.m_VIPActionTimes = new int[6];
            Hero.MyHero.myRoleData.m_VIPActionTimes[5] = 3;
            World.Click("MainFrame/btn_CatchSoul");
            World.Request(server, 105);
            SoulManager souls = SoulManager.MySoulManager;
            Assert.True(Driver.TickUntil(() => souls.m_Splinter == 50, 200, 5));
            World.Tick();
            CatchSoulFrame frame = World.Frame<CatchSoulFrame>(ID_FRAME.ID_CATCH_SOUL_FRAME);
            Assert.Equal("50", frame.lb_SoulNum.text);
            Assert.Equal("CatchSoulFree", frame.freeCatchTime.Key);
            Assert.Equal("0:1:2:5", frame.freeCatchTime.RepacleText[0]);
            Assert.Equal("0", frame.freeCatchNum.RepacleText[0]);
            souls.GemLeftTime = 0.01f;
            World.Tick(2);
            Assert.Equal("CatchSoulFreeReady", frame.freeCatchTime.Key);
            souls.bAutoCatch = true;
            CommonUIManager.Instance.HideTop();
            Assert.False(souls.bAutoCatch);
        }
        finally
        {
            server.Stop();
        }
    }

    // J35
    [Fact]
    public void ChestShowsItsStoreEntryAndBuysItAtItsIndex()
    {
        var server = World.Online("{ \"op\": 137 }");
        try
        {
            ChestConntroller chest = new GameObject("chest").AddComponent<ChestConntroller>();
            chest.mGift = 4;
            chest.m_index = 2;
            chest.Materials = Add<UIRechargerSlot>(chest, "slot");
            chest.mask_Quality = Add<UISprite>(chest, "mask");
            chest.lab_title = Add<UILabel>(chest, "title");
            chest.lab_num = Add<UILabel>(chest, "num");
            chest.lab_bz = Add<UILabel>(chest, "text");
            chest.m_buy = Add<UIEventListener>(chest, "buy");
            World.Tick();
            Assert.Equal("50", chest.lab_num.text);
            Assert.Equal("Knight Mail", chest.lab_title.text);
            Assert.Equal("Heavy mail for warriors.", chest.lab_bz.text);
            Assert.Equal("Violet", chest.mask_Quality.spriteName);
            Assert.Equal(NGUIMath.HexToColor(0x890b88ff), chest.lab_title.color);
            Assert.Equal(1004, chest.Materials.RItem.baseItem.uid);
            World.Click(chest.m_buy);
            Assert.Equal(2, World.Request(server, 137).Get(0));
            Assert.True(Driver.TickUntil(() => World.Tips().Contains("Bought"), 200, 5));
        }
        finally
        {
            server.Stop();
        }
    }

    // J36, J37: mall tabs by class; buying checks gems and opens the buy screen for the slot shown
    [Fact]
    public void MallShowsTheClassItemsOfATabAndBuysTheShownSlot()
    {
        World.Boot();
        MallManager mall = MallManager.MyMallManager;
        Assert.Equal(2, mall.TotalPageNum);
        Hero.MyHero.RoleType = 2;
        mall.m_CurrentPage = 1;
        Assert.Empty(mall.m_ShowItems);
        Hero.MyHero.RoleType = 1;
        mall.m_CurrentPage = 1;
        Assert.Equal(4, mall.m_ShowItems.Single().id);
        Assert.Equal(1004, mall.m_CurrentPageItems.Single().baseItem.uid);
        Assert.Equal(50, mall.ItemCost(0));
        Hero.MyHero.Gem = 10;
        mall.BuyItem(0);
        Assert.Equal("GemLack", GameStart.UIRoot.GetComponentInChildren<MessageBox>().localize.Key);
        Hero.MyHero.Gem = 100;
        mall.NextPage();
        Assert.Equal(1004, mall.m_CurrentPageItems.Single().baseItem.uid);
        mall.BuyItem(0);
        Assert.True(CommonUIManager.Instance.GetFrame(ID_FRAME.ID_BUY_ITEM_FRAME).bActive);
        Assert.Equal(4, BuyItemFrame.BuyItemID);
    }

    // J38
    [Fact]
    public void AttachmentPointSwapsItsPooledChild()
    {
        World.Boot();
        InvAttachmentPoint point = new GameObject("point").AddComponent<InvAttachmentPoint>();
        point.transform.position = new Vector3(1, 2, 3);
        GameObject sword = new GameObject("SwordModel");
        GameObject axe = new GameObject("AxeModel");
        GameObject a = point.Attach(sword);
        Assert.Same(point.transform, a.transform.parent);
        Assert.Equal(Vector3.zero, a.transform.localPosition);
        Assert.Same(a, point.Attach(sword));
        GameObject b = point.Attach(axe);
        Assert.NotSame(a, b);
        Assert.False(a.activeSelf);
        Assert.Equal(1, ObjectPool.poolHandle.FreeCount(sword));
        Assert.Same(point.transform, b.transform.parent);
    }
}
