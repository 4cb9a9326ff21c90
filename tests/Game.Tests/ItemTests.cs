// Area J: items, fashion, wings, skills and the mall, run through the scene the start builds.
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Exercises items, fashion, wings, skills, seals, souls and the mall, either against a booted
/// world or against World.Online, whose scripted JSON replies answer the client's requests. The
/// online tests click the real buttons, read the request the client sent with World.Request,
/// World.Raised or World.Received, then wait with World.Until for the reply to change the hero or a
/// screen; the order is click, read the request, wait, assert. The offline tests call InvGameItem,
/// the managers and the frames directly, and check shared singletons such as Hero.MyHero, whose
/// packs and equipment slots they overwrite in place. The Add helpers build child UI components
/// under a parent, and ClickTooltipButton presses the first button of the open tooltip.
/// </summary>
public class ItemTests
{
    /// <summary>
    /// Creates a named child GameObject under parent and returns the component added to it, so a
    /// test can fill a component's UI fields itself.
    /// </summary>
    static T Add<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Overload for a component parent: the child goes under that component's GameObject.
    /// </summary>
    static T Add<T>(Component parent, string name) where T : Component
    {
        return Add<T>(parent.gameObject, name);
    }

    /// <summary>
    /// Presses the tooltip's first button. The callers expect a tip to be open already; with no
    /// buttons, the index access throws.
    /// </summary>
    static void ClickTooltipButton()
    {
        World.Click(ToolTipManager.instance.buttons[0]);
    }

    // J1, J2 (a full backpack parks the item)
    [Fact]
    public void CreateNewItemBuildsEachKindAndAddItemToPackRoutesIt()
    {
        World.Boot();
        // createNewItem takes the next UID from NewItemUNIID, so the sword's UID is one above the
        // counter read here.
        int uid = Hero.MyHero.myRoleData.NewItemUNIID;
        // Item 1001, count 1, upgrade level 2: the sword gets two sockets and exactly one random
        // attack attribute.
        InvGameItem sword = InvGameItem.createNewItem(1001, 1, 2);
        Assert.Equal(uid + 1, sword.ItemUID);
        Assert.Equal(2, sword.m_nItemUpgradeLevel);
        Assert.Equal(2, sword.mSocket.Length);
        Assert.Equal(ItemAddAttr.ItemAttr_Attack, sword.m_RandomAttr.Single().m_Index);
        InvGameItem soul = InvGameItem.createNewItem(3001);
        Assert.Equal(1, soul.mSoulStone.m_nLevel);
        // A soul stone has no sockets but does have a soul-stone part at level 1.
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
        // An ID with no config row yields null rather than an item.
        Assert.Null(InvGameItem.createNewItem(99999));

        // AddItemToPack chooses the pack by kind: gear and gems go to the backpack; souls, seals,
        // pet skills and feathers go to their managers' packs.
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

        var items = Hero.MyHero.HeroBackpack.Items;
        // Once every backpack slot is filled, the next add still returns true but the item lands
        // in TempBackpackItems.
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
        // ExtraAtkMax is saved here and restored in finally, because every later test reads the
        // same item config.
        int max = sword.ExtraAtkMax;
        // A maximum of 64 leaves rolls of 61 to 63 above the last band. The loop draws up to 500
        // swords until one roll lands there; if none does, the range check fails.
        sword.ExtraAtkMax = 64;
        try
        {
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
        // The keys read here are 0 for the UID, 3 for the item ID and 4 for the stack count.
        Assert.Equal(potion.ItemUID, ht[(byte)0]);
        Assert.Equal(1003, ht[(byte)3]);
        Assert.Equal(5, ht[(byte)4]);
        var copy = new InvGameItem();
        // LoadFromNetItem reads the same keys back and ends up holding the very same config object
        // as the source item.
        Assert.True(copy.LoadFromNetItem(ht));
        Assert.Equal(potion.ItemUID, copy.ItemUID);
        Assert.Same(potion.baseItem, copy.baseItem);
        // An empty table does not load and returns false.
        Assert.False(new InvGameItem().LoadFromNetItem(new Hashtable()));
    }
    // J4, J20, Hero.UpdateAttrData: the insert button's screen wears a bag item dropped on its slot (the
    // power follows) and a slot's click shows that item's sockets; a closed socket's click asks the server,
    // whose result opens it
    [Fact]
    public void InsertScreenShowsTheChosenSlotsSocketsAndOpensAClosedOne()
    {
        // When the server gets request 138 with byte 40 at key 2, it sends event 141 for UID 900
        // carrying the array [0, -1].
        using var server = World.Online("{ \"event\": 138, \"match\": { \"key\": 2, \"value\": {\"byte\":40} }, \"events\": [{ \"code\": 141, \"params\": "
            + "{ \"0\": 900, \"1\": { \"int[]\": [0, -1] } } }] }");
        // NetCreateNewItem gives the sword UID 900, the UID the scripted event names.
        InvGameItem sword = InvGameItem.NetCreateNewItem(1001, 900);
        Hero.MyHero.HeroBackpack.Items[0] = sword;
        // The three items of 1008 in the bag are what SocketItemInPack counts later.
        Hero.MyHero.HeroBackpack.AddItem(InvGameItem.createNewItem(1008, 3));
        World.Click("MainFrame/btn_Insert");
        FashionInsetFrame inset = World.Frame<FashionInsetFrame>(ID_FRAME.ID_INSERT_FRAME);
        Assert.True(inset.bActive && World.Frame<PackageFrame>(ID_FRAME.ID_PACKAGE_FRAME).bActive);
        int power = Hero.MyHero.mFightPower;
        // Dragging bag slot 0 and then clicking the weapon slot wears the sword; the power and the
        // main screen's label update together.
        Driver.Drag(Driver.Find("UI Root/PackageFrame/slots0"), new Vector2(0, 10));
        World.Click("FashionInsetFrame/eq_Weapon");
        Assert.Same(sword, Hero.MyHero.myRoleData.Equipments[0]);
        Assert.True(Hero.MyHero.mFightPower > power);
        Assert.Equal(Hero.MyHero.mFightPower.ToString(), World.Main.LB_fp.text);
        // The sockets stay hidden until the weapon slot is clicked a second time.
        Assert.DoesNotContain(inset.dimands, d => d.gameObject.activeSelf);
        World.Click("FashionInsetFrame/eq_Weapon");
        Assert.Equal(2, inset.dimands.Count(d => d.gameObject.activeSelf));
        Assert.Same(sword, inset.dimands[1].equip);
        Assert.Equal(1, sword.SocketItemNeedNum);
        Assert.True(inset.dimands[0].IsLock());
        World.Click(inset.dimands[0]);
        // Clicking the locked socket sends request 138 with byte 40 at key 2 and the sword's UID
        // at key 4, which is exactly what the script matches on.
        ReceivedRequest r = World.Raised(server, 138);
        Assert.Equal((byte)40, r.Get(2));
        Assert.Equal(900, r.Get(4));
        // Until waits for event 141 to unlock socket 0. Socket 1 stays locked, and the number of
        // socket items needed rises from 1 to 2.
        World.Until(() => !inset.dimands[0].IsLock());
        Assert.True(inset.dimands[1].IsLock());
        Assert.Equal(3, sword.SocketItemInPack);
        Assert.Equal(2, sword.SocketItemNeedNum);
    }

    // J5
    [Fact]
    public void SealAndExtraAttributeRollsFillTheirPositions()
    {
        World.Boot();
        InvGameItem seal = InvGameItem.createNewItem(4001);
        ExtraAttr first = seal.m_ExAttr[0];
        // RefreshSealAttr(6) grows the list to three attributes. A later call with 2 keeps that
        // count and the same objects at positions 0 and 2.
        seal.RefreshSealAttr(6);
        Assert.Equal(3, seal.m_ExAttr.Count);
        ExtraAttr third = seal.m_ExAttr[2];
        seal.RefreshSealAttr(2);
        Assert.Equal(3, seal.m_ExAttr.Count);
        Assert.Same(first, seal.m_ExAttr[0]);
        Assert.Same(third, seal.m_ExAttr[2]);
        Assert.True(seal.mSealAttr.m_nThisMin[0] > 0);

        InvGameItem sword = InvGameItem.createNewItem(1001);
        // createTempExtraAttr fills only the temporary list; KeepTempExAttr then empties it.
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
        // Upgrade level 3 appends +3 to the name; the item created with defaults shows the bare
        // name.
        Assert.Equal("Iron Sword+3", sword.name);
        Assert.Equal("Iron Sword", other.name);
        Assert.Equal("00ff00", sword.ItemColorHex);
        Assert.Equal("Gold", sword.ItemSellType);
        // Red maps to 0xff0000ff, and setting ItemQuality changes ItemColorHex to match.
        Assert.Equal(NGUIMath.HexToColor(0xff0000ff), InvGameItem.GetItemColor(new itemconfig { quality = (int)Quality.Red }));
        sword.ItemQuality = (int)Quality.Red;
        Assert.Equal("ff0000", sword.ItemColorHex);
        Assert.Equal((int)Quality.Green, other.ItemQuality);
    }

    // J8, J12
    [Fact]
    public void StatsAddStrengtheningGemsAndSoulsAndCompareWithTheEquippedItem()
    {
        World.Boot();
        InvGameItem sword = InvGameItem.createNewItem(1001, 1, 2);
        // At upgrade level 2 the sword gives 40 HP; a gem in socket 0 adds its 20 attack on top.
        Assert.Equal(40, sword.GetAttrData(ItemAddAttr.ItemAttr_HP));
        int attack = sword.GetAttrData(ItemAddAttr.ItemAttr_Attack);
        sword.mSocket[0] = InvGameItem.createNewItem(2001);
        Assert.Equal(attack + 20, sword.GetAttrData(ItemAddAttr.ItemAttr_Attack));
        // Soul level 4 and star 3 on the weapon position raise GetBaseAttrData above the value
        // GetBaseAttrDataForUI shows.
        Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Weapon] = 4;
        Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Weapon] = 3;
        Assert.Equal(147, sword.GetBaseAttrData(ItemAddAttr.ItemAttr_Attack));
        Assert.Equal(120, sword.GetBaseAttrDataForUI(ItemAddAttr.ItemAttr_Attack));
        Assert.Equal(23, sword.GetSoulUpdate());

        InvGameItem fashion = InvGameItem.createNewItem(9001);
        fashion.m_bActive = fashion.m_bUnexpired = true;
        // An active, unexpired fashion still counts no HP until it is equipped.
        Assert.Equal(0, fashion.GetBaseAttrData(ItemAddAttr.ItemAttr_HP));
        fashion.m_bEquipped = true;
        Assert.Equal(100, fashion.GetBaseAttrData(ItemAddAttr.ItemAttr_HP));

        // With nothing equipped the comparison is all zeros. Against a plain 1001, the level-2
        // sword shows +40 in the first entry.
        Assert.Equal(new[] { 0, 0, 0 }, sword.CompareEquip());
        Hero.MyHero.myRoleData.Equipments[0] = InvGameItem.createNewItem(1001);
        int[] diff = sword.CompareEquip();
        Assert.Equal(40, diff[0]);
        Assert.Equal(0, diff[1]);
    }

    /// <summary>A skill table of Slash (10100) and Whirlwind (10200) at these levels.</summary>
    static string Skills(int level, int level2)
    {
        // Level lands at key 3 for Slash and level2 at key 9 for Whirlwind; the other keys keep
        // the values written here.
        return "{ \"hashtable\": [[{\"byte\":0},{\"byte\":2}], [{\"byte\":1},{\"int\":10100}], [{\"byte\":2},{\"int\":5}], [{\"byte\":3},{\"byte\":" + level
            + "}], [{\"byte\":4},{\"byte\":1}], [{\"byte\":5},{\"byte\":0}], [{\"byte\":6},{\"byte\":0}], [{\"byte\":7},{\"int\":10200}], [{\"byte\":8},{\"int\":0}],"
            + " [{\"byte\":9},{\"byte\":" + level2 + "}], [{\"byte\":10},{\"byte\":0}], [{\"byte\":11},{\"byte\":0}], [{\"byte\":12},{\"byte\":0}], [{\"byte\":13},{\"int\":3}]] }";
    }

    static string SkillReply(int level, int level2)
    {
        // Wraps the table as op 130's reply, with byte 0 at key 0.
        return "{ \"op\": 130, \"params\": { \"0\": {\"byte\":0}, \"1\": " + Skills(level, level2) + " } }";
    }
    // J13, J15, Hero.UpdateHeroSkill: the skill button's reply opens the skill screen with the server's
    // skills; a training's button asks the server, whose result sets the trainings and skills; only a skill
    // that became active restarts the main screen's new-skill effect
    [Fact]
    public void SkillReplyOpensTheSkillScreenAndATrainingButtonAsksTheServer()
    {
        // Op 130's reply opens the skill screen. Request 138 with byte 4 at key 2 triggers event
        // 140, whose table carries Slash at 3, Whirlwind at 1 and the trainings [0,1,0].
        using var server = World.Online(SkillReply(2, 0) + ",{ \"event\": 138, \"match\": { \"key\": 2, \"value\": {\"byte\":4} }, \"events\": [{ \"code\": 140, "
            + "\"params\": { \"245\": { \"hashtable\": [[{\"byte\":0},{\"byte\":1}], [{\"byte\":1},{\"byte\":0}], [{\"byte\":2}," + Skills(3, 1) + "], "
            + "[{\"byte\":3},{\"int[]\":[0,1,0]}]] } } }] }");
        World.Click("MainFrame/btn_Skill");
        Assert.Equal((byte)0, World.Request(server, 130).Get(0));
        SkillBaseFrame frame = World.Frame<SkillBaseFrame>(ID_FRAME.ID_SKILL_BASE_FRAME);
        World.Until(() => frame.bActive);
        Assert.Equal("Lv.2", frame.pannel.transform.GetChild(0).GetComponent<SkillElement>().lb_level.text);
        PSkill skill = Hero.MyHero.myRoleData.GetSkill(10100);
        // The 5 at key 2 of the reply's table becomes Slash's skill points.
        Assert.Equal(5, skill.m_nSkillPoint);
        Assert.Equal(1, skill.FocusLevel[0].Num);
        Assert.Equal(3, Hero.MyHero.myRoleData.m_nSkillLeftStar);
        // No skill has become active yet, so the new-skill effect is still off.
        Assert.False(World.Main.go_SkillFx.activeSelf);

        // Gold and spirit are topped up, and a tick lets the screen see them before the click.
        Hero.MyHero.Gold = 1000;
        Hero.MyHero.Spirit = 1000;
        World.Tick();
        World.Click("SkillBaseFrame/training1/btn_Train");
        ReceivedRequest r = World.Raised(server, 138);
        Assert.Equal(1, r.Get(4));
        // The online training leaves the client's gold unchanged.
        Assert.Equal(1000, Hero.MyHero.Gold);
        UILabel level = Driver.Find("UI Root/SkillBaseFrame/training1/lb_Level").GetComponent<UILabel>();
        World.Until(() => level.text == "Lv.1");
        Assert.Equal(3, skill.m_nSkillLevel);
        // Whirlwind going from 0 to 1 becomes active, which restarts the effect; the level-up tip
        // appears after two more ticks.
        Assert.True(World.Main.go_SkillFx.activeSelf);
        World.Tick(2);
        Assert.Contains("Slash reached level 3", World.Tips());
    }

    // J14, J15: slot skills by class; an offline training step is charged and adds its bonus
    [Fact]
    public void InitHeroSkillFillsTheClassSkillsAndOfflineTrainingChargesItsCost()
    {
        World.Boot();
        // RoleType 2 at level 10 puts skill 20800 in slot 3 and sets up three training lines.
        Hero.MyHero.RoleType = 2;
        Hero.MyHero.Level = 10;
        SkillManager.MySkill.InitHeroSkill();
        Assert.Equal(20800, Hero.MyHero.myRoleData.PlayerSkill[3].m_nSkillID);
        Assert.Equal(3, Hero.MyHero.myRoleData.mSkillTraining.Length);
        Hero.MyHero.Gold = 600;
        Hero.MyHero.Spirit = 150;
        int trained = 0;
        SkillManager.MySkill.onTrainUpdate = () => trained++;
        // 600 gold and 150 spirit pay for one step, leaving 100 and 50, so that step cost 500 and
        // 100. The next step costs 600.
        SkillManager.MySkill.SkillTrainingLvUp(0);
        Assert.Equal(1, Hero.MyHero.myRoleData.mSkillTraining[0]);
        Assert.Equal(100, Hero.MyHero.Gold);
        Assert.Equal(50, Hero.MyHero.Spirit);
        Assert.Equal(1, trained);
        Assert.Equal(20, SkillManager.MySkill.GetSkillTrainingNum(0));
        Assert.Equal(20, SkillManager.MySkill.GetAttrData(ItemAddAttr.ItemAttr_Attack));
        Assert.Equal(600, SkillManager.MySkill.GetSkillTrainingLvupMoney(0));

        // The second step fails on gold (100 is below 600) and shows a tip; the training stays at
        // 1.
        SkillManager.MySkill.SkillTrainingLvUp(0);
        World.Tick();
        Assert.Equal(1, Hero.MyHero.myRoleData.mSkillTraining[0]);
        Assert.Contains("Not enough gold.", World.Tips());
        Hero.MyHero.Gold = 100000;
        // With enough gold but the hero at level 1, the step is still refused and onTrainUpdate is
        // not called again.
        Hero.MyHero.Level = 1;
        SkillManager.MySkill.SkillTrainingLvUp(0);
        Assert.Equal(1, Hero.MyHero.myRoleData.mSkillTraining[0]);
        Assert.Equal(1, trained);
    }
    // J16: a skill book's tip in the bag uses it, rolled as a chest (a potion's tip has no Use); the
    // treasure screen shows what it gave
    [Fact]
    public void SkillBookIsUsedFromItsTipInTheBagAndShowsTheTreasure()
    {
        // Op 136's reply carries [1001], which the treasure screen then shows.
        using var server = World.Online("{ \"op\": 136, \"params\": { \"0\": { \"int[]\": [1001] } } }");
        InvGameItem book = InvGameItem.createNewItem(8001);
        Hero.MyHero.HeroBackpack.Items[0] = book;
        Hero.MyHero.HeroBackpack.Items[1] = InvGameItem.createNewItem(1003);
        World.Open<PackageFrame>(ID_FRAME.ID_PACKAGE_FRAME);
        // The potion's tip has no buttons; the book's tip has a first button that uses the book.
        World.Click("PackageFrame/slots1");
        Assert.Empty(ToolTipManager.instance.buttons);
        World.Click("PackageFrame/slots0");
        ClickTooltipButton();
        // The request carries the chest type, the book's UID and the book's ID at keys 0, 1 and 2.
        ReceivedRequest r = World.Request(server, 136);
        Assert.Equal((byte)ChestType.Type_SkillBook, r.Get(0));
        Assert.Equal(book.ItemUID, r.Get(1));
        Assert.Equal(8001, r.Get(2));
        TreasureFrame treasure = null;
        // treasure is assigned inside the lambda, so the frame is fetched afresh on each poll and
        // stays usable afterwards.
        World.Until(() => (treasure = World.Frame<TreasureFrame>(ID_FRAME.ID_TREASURE_FRAME)).bActive);
        Assert.Equal("Skill book", treasure.lb_title.text);
        Assert.Equal("Iron Sword", treasure.itemRoot.GetComponentInChildren<UILabel>().text);
    }

    // J17, J18: the skill screen lists the skills; a picked skill goes in a custom slot, saved when its close button closes it
    [Fact]
    public void SkillScreenPutsAPickedSkillInACustomSlotAndSavesItOnClose()
    {
        // With both skills at level 1, Whirlwind is listed as row 1.
        using var server = World.Online(SkillReply(1, 1));
        World.Click("MainFrame/btn_Skill");
        SkillBaseFrame frame = World.Frame<SkillBaseFrame>(ID_FRAME.ID_SKILL_BASE_FRAME);
        World.Until(() => frame.bActive);
        SkillElement row = frame.pannel.transform.GetChild(1).GetComponent<SkillElement>();
        Assert.Equal("Whirlwind", row.lb_name.text);
        Assert.Equal(0, SkillFrameManager.Instance.selected_skllitem);
        // Clicking the row marks it as picked; placing it in custom slot 2 clears the mark.
        World.Click(row);
        Assert.True(row.specialeffect.activeSelf);
        World.Click(frame.custom_skill[2]);
        Assert.Equal(10200, Hero.MyHero.myRoleData.m_SelectedSkill[2]);
        Assert.False(row.specialeffect.activeSelf);
        World.Click("SkillBaseFrame/btn_Close");
        Assert.False(frame.bActive || frame.gameObject.activeSelf);
        // Closing the screen raises request 193, whose key 1 holds the slots; slot 2's key 1 is
        // Whirlwind's ID.
        Hashtable slots = (Hashtable)World.Raised(server, 193).Get(1);
        Assert.Equal(10200, ((Hashtable)slots[(byte)2])[(byte)1]);
    }

    // J19, J22: the avatar screen shows the hero dressed; its wing slot shows the wing fashion that the server
    // reports worn (counted once however often reported) and takes it off
    [Fact]
    public void FashionAvatarShowsTheDressedHeroAndItsWingSlotTakesTheWingOff()
    {
        // Op 15's reply reports wing fashion 9301 under UID 505 as worn. Op 133 is answered with
        // no params.
        using var server = World.Online("{ \"op\": 15, \"params\": { \"0\": { \"hashtable\": [[{\"byte\":0},{\"int\":505}], [{\"byte\":3},{\"int\":9301}], "
            + "[{\"byte\":9},{\"bool\":true}], [{\"byte\":10},{\"long\":1900000000}]] } } }, { \"op\": 133 }");
        FashionManager.m_bShowFashion = true;
        int power = Hero.MyHero.mFightPower;
        // The role button is clicked twice so the wing is reported twice, yet the power rises by
        // 20 only once.
        for (int i = 0; i < 2; i++)
        {
            InvGameItem before = Hero.MyHero.myRoleData.wingFashion;
            World.Click("MainFrame/btn_Role");
            // Until waits for a different object each time, so each report replaces the previous
            // wing fashion object.
            World.Until(() => Hero.MyHero.myRoleData.wingFashion != before, "the wing fashion was not reported");
        }
        InvGameItem wing = Hero.MyHero.myRoleData.wingFashion;
        Assert.Equal(power + 20, Hero.MyHero.mFightPower);
        FashionAvatarFrame avatar = World.Frame<FashionAvatarFrame>(ID_FRAME.ID_FASHION_AVATAR_FRAME);
        UIWingFashionSlot slot = avatar.GetComponentInChildren<UIWingFashionSlot>();
        World.Click("MainFrame/btn_Fashion");
        Assert.True(avatar.bActive);
        Assert.Equal("Hero", avatar.name_label.text);
        // Fashion 9301 shows as wing 931 on the dummy; unticking the show box drops it to 0.
        Assert.Equal(931, avatar.dummy.WingID);
        Assert.Equal("icon9301", slot.icon.spriteName);
        World.Click(avatar.cb_ShowFashion);
        Assert.Equal(0, avatar.dummy.WingID);
        Assert.False(FashionManager.m_bShowFashion);
        // m_bShowFashion is static, so it is turned back on for the take-off step and for later
        // tests.
        FashionManager.m_bShowFashion = true;

        World.Click(slot);
        Assert.Equal("Take off", ToolTipManager.instance.buttons.Single().GetComponent<UILabel>().text);
        ClickTooltipButton();
        // Taking the wing off unequips it and brings the power back to its starting value.
        World.Until(() => Hero.MyHero.myRoleData.wingFashion == null, "the wing was not taken off");
        Assert.False(wing.m_bEquipped);
        Assert.Equal(power, Hero.MyHero.mFightPower);
    }
    // J21, J29, J30: the upgrade screen's slots show the worn head fashion and its next level; Intensify
    // upgrades it up to the cap, the power rising, then tips the highest level; the store button opens
    // the mall on its first tab
    [Fact]
    public void FashionIntensifyShowsAndUpgradesTheWornHatAndOpensTheMall()
    {
        using var server = World.Online("{ \"op\": 134 }");
        // itemToIntensify is static; clearing it lets the frame pick the worn hat.
        FashionIntensifyFrame.itemToIntensify = null;
        InvGameItem hat = InvGameItem.createNewItem(9001);
        hat.m_bActive = hat.m_bUnexpired = true;
        // EquipFashion wears the hat locally before the frame opens.
        FashionManager.MyFashionManager.EquipFashion(hat, true);
        FashionIntensifyFrame frame = World.Open<FashionIntensifyFrame>(ID_FRAME.ID_FASHION_INTENSIFY_FRAME);
        UIOrangeLUResult result = frame.GetComponentInChildren<UIOrangeLUResult>();
        World.Tick();
        Assert.Equal("icon9001", frame.GetComponentInChildren<UIOrangeLUItem>().icon.spriteName);
        // The result slot's tip shows the next level: 1 before the first upgrade and 2 after it.
        World.Click(result);
        Assert.Equal(1, ToolTipManager.instance.item.m_nItemUpgradeLevel);
        World.Click(frame.btn_Intensify);
        Assert.Equal(hat.ItemUID, World.Request(server, 134).Get(0));
        World.Until(() => hat.m_nItemUpgradeLevel == 1);
        World.Tick(20);
        World.Click(result);
        Assert.Equal(2, ToolTipManager.instance.item.m_nItemUpgradeLevel);
        // Levels 2 to 9 each come back from the server with the power rising. Level 9 is the cap,
        // so the following press only shows a tip.
        for (int level = 2, power = Hero.MyHero.mFightPower; level <= 9; level++, power = Hero.MyHero.mFightPower)
        {
            World.Click(frame.btn_Intensify);
            World.Until(() => hat.m_nItemUpgradeLevel == level);
            Assert.True(Hero.MyHero.mFightPower > power);
        }
        World.Click(frame.btn_Intensify);
        Assert.Contains("Already at the highest level", World.Tips());
        World.Click(frame.btn_FashionStore);
        Assert.True(World.Frame<MallFrame>(ID_FRAME.ID_MALL_FRAME).bActive);
        Assert.Equal(1, MallManager.MyMallManager.m_CurrentPage);
    }
    // J21, J22: fashion hats from the mail, active until their end times (the server's clock is at 2023):
    // the bag's tip puts each on through the server; the expired one's attributes count nothing, the other's
    // count and the upgrade screen takes it
    [Fact]
    public void AFashionFromTheMailIsPutOnFromTheBagAndCountsUntilItsEndTime()
    {
        // UID and END are text tokens replaced with each hat's own values.
        string hat = "{ \"hashtable\": [[{ \"byte\": 0 }, { \"int\": UID }], [{ \"byte\": 3 }, { \"int\": 9001 }], [{ \"byte\": 9 }, { \"bool\": true }], [{ \"byte\": 10 }, { \"long\": END }]] }";
        // Hat 503 ends at 1600000000 and hat 504 at 1900000000; by the server's clock the first
        // has expired and the second has not.
        using var server = World.Online("{ \"op\": 11, \"params\": { \"200\": { \"object[]\": [" + hat.Replace("UID", "503").Replace("END", "1600000000")
            + ", " + hat.Replace("UID", "504").Replace("END", "1900000000") + "] } } }, { \"op\": 133 }");
        int hp = Hero.MyHero.AttrData.GetUIAttr(AttrForUI.UI_LIFE);
        MessageFrame mail = World.Frame<MessageFrame>(ID_FRAME.ID_MESSAGE_FRAME);
        World.Click("MainFrame/btn_Message");
        World.Request(server, NetOpCode.GET_MESSAGE);
        World.Until(() => mail.gameObject.activeSelf, "mail box not shown");
        World.Click(mail.btn_Gift);
        World.Click(mail.ms[0].btn);
        World.Click(mail.ms[0].obtain_btn);
        World.Until(() => Hero.MyHero.HeroBackpack.Items[1] != null, "the hats were not given");
        World.Click("MainFrame/btn_Role");
        // Slot 0, the expired hat, leaves life unchanged, while slot 1 adds 100; hence the
        // expected hp + slot × 100.
        for (int slot = 0; slot < 2; slot++)
        {
            World.Click("PackageFrame/slots" + slot);
            Assert.Equal("Put on", ToolTipManager.instance.buttons.Single().GetComponent<UILabel>().text);
            ClickTooltipButton();
            // Both hats go into fashion slot 0, so the second replaces the first.
            World.Until(() => Hero.MyHero.myRoleData.FashionEquipments[0] == Hero.MyHero.HeroBackpack.Items[slot], "the hat was not put on");
            Assert.Equal(hp + slot * 100, Hero.MyHero.AttrData.GetUIAttr(AttrForUI.UI_LIFE));
        }
        Assert.Equal(504, World.Request(server, NetOpCode.EQUIP_FASHION).Get(0));
        World.Open<FashionIntensifyFrame>(ID_FRAME.ID_FASHION_INTENSIFY_FRAME);
        // The upgrade screen takes hat 504, the one still within its end time.
        Assert.Equal(504, FashionIntensifyFrame.itemToIntensify.ItemUID);
    }
    // J23, J24: the wing button's reply opens the wing screen with the wing and the feathers the reply
    // gives; Upgrade asks the server and shows the new wing, then the top wing's tip; a pack feather's tip
    // puts it on once its socket is open
    [Fact]
    public void WingScreenUpgradesTheWingAndPutsAFeatherOnThroughTheServer()
    {
        // Three op 131 replies are chosen by key 0: byte 0 lists wing 370100 and two pack items,
        // byte 1 answers an upgrade with 370200, and byte 2 accepts feather 777.
        using var server = World.Online(
            "{ \"op\": 131, \"match\": { \"key\": 0, \"value\": {\"byte\":0} }, \"params\": { \"0\": {\"byte\":0}, \"1\": 370100, \"200\": { \"object[]\": ["
            + "{ \"hashtable\": [[{\"byte\":0},{\"int\":777}], [{\"byte\":3},{\"int\":5202}]] }, "
            + "{ \"hashtable\": [[{\"byte\":0},{\"int\":778}], [{\"byte\":3},{\"int\":5100}], [{\"byte\":4},{\"int\":2}]] }] } } },"
            + "{ \"op\": 131, \"match\": { \"key\": 0, \"value\": {\"byte\":1} }, \"params\": { \"0\": {\"byte\":1}, \"1\": 370200 } },"
            + "{ \"op\": 131, \"match\": { \"key\": 0, \"value\": {\"byte\":2} }, \"params\": { \"0\": {\"byte\":2}, \"4\": 1, \"5\": 777 } }");
        // At level 10 the button only shows a tip; at level 30 it opens the screen.
        Hero.MyHero.Level = 10;
        World.Click("MainFrame/btn_Wing");
        Assert.Contains("Wings open at level 30.", World.Tips());
        Hero.MyHero.Level = 30;
        World.Click("MainFrame/btn_Wing");
        WingFrame frame = World.Frame<WingFrame>(ID_FRAME.ID_WING_FRAME);
        World.Until(() => frame.bActive);
        World.Tick();
        Assert.Equal("Wings of the Squire", frame.lb_Name.text);
        Assert.Equal("[00ff00]Green[-]", frame.lb_Quality.text);
        Assert.Equal("60%", frame.lb_Chance.text);
        Assert.Equal("1000", frame.lb_Gold.text);
        Assert.Equal("Wings of the Knight Lv.2", frame.lb_Next.text);
        Assert.Equal("icon5202", frame.pack[0].icon.spriteName);
        Assert.True(frame.sockets[1].IsLock());
        // Putting the feather on now only shows a tip, because socket 1 is still locked.
        World.Click(frame.pack[0]);
        ClickTooltipButton();
        World.Tick();
        Assert.Contains("This feather socket is not open yet", World.Tips());

        // The upgrade request has byte 1 at key 0 and byte 0 at key 1. At the top wing a second
        // press only shows a tip, so exactly one such request exists.
        World.Click(frame.btn_Upgrade);
        World.Until(() => frame.lb_Level.text == "Lv.2");
        Assert.Equal((byte)0, server.Requests.Last(r => r.Code == 131).Get(1));
        World.Click(frame.btn_Upgrade);
        World.Tick();
        Assert.Contains("Your wing is at its highest level", World.Tips());
        Assert.Single(server.Requests, r => r.Code == 131 && (byte)r.Get(0) == 1);

        // After the upgrade, socket 1 is open, and the same feather's tip sends byte 2 with UID
        // 777 at key 3 and true at key 4.
        World.Tick(20);
        World.Click(frame.pack[0]);
        ClickTooltipButton();
        ReceivedRequest put = World.Received(server, r => r.Code == 131 && (byte)r.Get(0) == 2, "the feather");
        Assert.Equal(777, put.Get(3));
        Assert.Equal(true, put.Get(4));
        World.Until(() => frame.sockets[1].ObservedItem == frame.pack[0].ObservedItem);
    }

    // J25, J26: setting the wing refreshes the hero; an upgrade needs the gold and the materials and tips what
    // lacks; a feather socket opens with its wing (the wing screen's test reads the other queries)
    [Fact]
    public void SettingTheWingRefreshesTheHeroAndAnUpgradeTipsWhatItLacks()
    {
        World.Boot();
        WingManager wm = WingManager.MyWingManager;
        int updates = 0;
        wm.onUpdateWing = () => updates++;
        // Setting m_nWingID calls onUpdateWing once and gives the hero model 3701 for wing 370100.
        wm.m_nWingID = 370100;
        Assert.Equal((1, 3701), (updates, Hero.MyHero.WingModelID));
        wm.m_nOtherItem = 5;
        Assert.Equal(20, wm.OtherItemChance);
        // m_nOtherItem is reset to 0 before the upgrade checks.
        wm.m_nOtherItem = 0;
        Hero.MyHero.Gold = 0;
        // Each false read of m_bIsCanUpgrade queues a tip for what is missing, first gold and then
        // feathers; the tips appear after the tick.
        Assert.False(wm.m_bIsCanUpgrade);
        Hero.MyHero.Gold = 1000;
        Assert.False(wm.m_bIsCanUpgrade);
        wm.m_HeroFeatherPack.AddItem(InvGameItem.createNewItem(5100, 2));
        Assert.True(wm.m_bIsCanUpgrade);
        World.Tick();
        Assert.Contains("Not enough gold.", World.Tips());
        Assert.Contains(World.Tips(), t => t == "Not enough [f2e7a4]Feather Down[-]");
        Assert.False(wm.IsSlotOpen(1) || wm.IsNeedSlotOpenTip());
        Assert.Equal("Opens with the second wing", wm.SlotOpenDesc(1));
        // Wing 370200 opens socket 1 and asks for the open tip.
        wm.m_nWingID = 370200;
        Assert.True(wm.IsSlotOpen(1) && wm.IsNeedSlotOpenTip());
    }

    // J28
    [Fact]
    public void GemBagSlotPutsItsGemIntoTheConversionByTooltipOrDoubleClick()
    {
        World.Boot();
        InvGameItem gem = InvGameItem.createNewItem(2001, 4);
        SocketGemManager gems = SocketGemManager.MySocketGemManager;
        gems.m_HeroGemPack.Items[0] = gem;
        // A click with the conversion screen closed shows no tooltip.
        UIGemBagSlot slot = Add<UIGemBagSlot>(GameStart.UIRoot, "bag0");
        World.Click(slot);
        Assert.False(ToolTipManager.instance.tooltip.activeSelf);
        GemConversionFrame frame = World.Open<GemConversionFrame>(ID_FRAME.ID_GEM_CONVERSION_FRAME);
        // ItemNum is set to 3 here and ends at 1 once the gem goes in, while needConvertItemNum
        // takes the stack of 4.
        frame.ItemNum = 3;
        World.Tick(20);
        World.Click(slot);
        Assert.Same(gem, ToolTipManager.instance.item);
        Assert.Equal("Put in", ToolTipManager.instance.buttons.Single().GetComponent<UILabel>().text);
        ClickTooltipButton();
        Assert.Same(gem, gems.m_ConvertItem);
        Assert.Equal(4, gems.needConvertItemNum);
        Assert.Equal(1, frame.ItemNum);
        // Replace(null, 0) empties the conversion so that the double click can put the gem back.
        gems.Replace(null, 0);
        World.Tick(20);
        World.Click(slot);
        // Two clicks in a row put the gem in without using the tooltip.
        World.Click(slot);
        Assert.Same(gem, gems.m_ConvertItem);
    }
    // J31: another player's profile reply fills its pet's skills, which the target screen beside the
    // profile shows with their levels and tips
    [Fact]
    public void ProfileReplyOpensTheTargetScreenWithThePetsSkills()
    {
        // Op 17's reply gives the name Rival, power 4321 and pet skill 6101 at level 3.
        using var server = World.Online("{ \"op\": 17, \"params\": { \"0\": { \"hashtable\": [[{\"byte\":1},{\"string\":\"Rival\"}], [{\"byte\":9},{\"int\":4321}], "
            + "[{\"byte\":20},{\"int[]\":[6101]}], [{\"byte\":21},{\"int[]\":[3]}]] } } }");
        NetLogic.Instance.AskOtherPeopleInfo("Rival");
        TargetFrame frame = World.Frame<TargetFrame>(ID_FRAME.ID_TARGET_FRAME);
        World.Until(() => frame.bActive);
        World.Tick();
        Assert.True(World.Frame<HolyGrailFrame>(ID_FRAME.ID_HOLY_GRAIL_FRAME).bActive);
        Assert.Equal("Rival", frame.lb_Name.text);
        Assert.Equal("4321", frame.lb_Power.text);
        Assert.Equal("Lv.3", frame.petSkills[0].lb_Level.text);
        // A pet-skill slot with no entry in the reply shows an empty level.
        Assert.Equal("", frame.petSkills[1].lb_Level.text);
        // Both frames read the same static pet-skill entry.
        Assert.Same(TargetFrame.PetSkills[0], OtherPetInfoFrame.PetSkills[0]);
        World.Click(frame.petSkills[0]);
        Assert.Same(TargetFrame.PetSkills[0], ToolTipManager.instance.item);
    }

    // J32, J33: the seal button's screen lists the seal pack; a seal's click shows its rows (the open slots'
    // attributes with their range, the next slot's Open); opening costs gems after a dialog
    [Fact]
    public void SealPackShowsASealsRowsAndOpensTheNextSlotAfterTheDialog()
    {
        World.Boot();
        InvGameItem seal = InvGameItem.createNewItem(4001);
        RefreshManager.MyRefreshManager.m_HeroSealPack.Items[0] = seal;
        // 100 gems covers the 20-gem opening cost that the dialog shows.
        Hero.MyHero.Gem = 100;
        World.Click("MainFrame/btn_ItemFuwen");
        World.Click("RefreshEqFrame/slots0");
        ItemFuwenOpenFrame frame = World.Frame<ItemFuwenOpenFrame>(ID_FRAME.ID_ITEM_FUWEN_OPEN_FRAME);
        Assert.True(frame.bActive && ItemFuwenOpenFrame.Item == seal);
        UIFuwenRefreshElement[] rows = frame.elements;
        ExtraAttr attr = seal.m_ExAttr[0];
        string text = rows[0].infor.GetComponentInChildren<UIKeyValue>().value.text;
        // The row reads [colour]+value[-] and ends with (MAX) when the value is at the maximum,
        // otherwise with the slot's min-max range.
        Assert.StartsWith("[" + attr.GetQualityColorHex() + "]+" + attr.m_Attr + "[-]", text);
        Assert.True(seal.mSealAttr.m_nThisMax[0] > seal.mSealAttr.m_nThisMin[0]);
        Assert.EndsWith(seal.mSealAttr.m_nMax[0] == attr.m_Attr ? "(MAX)[-]" : "(" + seal.mSealAttr.m_nThisMin[0] + "-" + seal.mSealAttr.m_nThisMax[0] + ")[-]", text);
        // Row 0 is open and checked, row 1 offers Open, row 2 is closed and row 3 is hidden.
        Assert.True(rows[0].check.activeSelf);
        Assert.False(rows[0].btn_open.gameObject.activeSelf);
        Assert.True(rows[1].btn_open.gameObject.activeSelf);
        Assert.False(rows[2].btn_open.gameObject.activeSelf || rows[2].check.activeSelf);
        Assert.False(rows[3].gameObject.activeSelf);

        World.Click(rows[1].btn_open);
        MessageBox box = World.Box();
        Assert.Equal("OpenSealSlot", box.localize.Key);
        Assert.Equal("20", box.localize.RepacleText[0]);
        // OK pays the 20 gems, adds a second attribute and moves Open to row 2.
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
        // 3725.5 seconds is 1 h 2 min 5.5 s, which the screen shows as 0:1:2:5.
        using var server = World.Online("{ \"op\": 105, \"params\": { \"0\": 2, \"1\": 50, \"2\": {\"float\":3725.5} } }");
        Hero.MyHero.myRoleData.mVIPLevel = 1;
        Hero.MyHero.myRoleData.m_VIPActionTimes = new int[6];
        Hero.MyHero.myRoleData.m_VIPActionTimes[5] = 3;
        World.Click("MainFrame/btn_CatchSoul");
        World.Request(server, 105);
        SoulManager souls = SoulManager.MySoulManager;
        World.Until(() => souls.m_Splinter == 50);
        World.Tick();
        CatchSoulFrame frame = World.Frame<CatchSoulFrame>(ID_FRAME.ID_CATCH_SOUL_FRAME);
        Assert.Equal("50", frame.lb_SoulNum.text);
        Assert.Equal("CatchSoulFree", frame.freeCatchTime.Key);
        Assert.Equal("0:1:2:5", frame.freeCatchTime.RepacleText[0]);
        Assert.Equal("0", frame.freeCatchNum.RepacleText[0]);
        // A near-zero time runs out within two ticks, and the key switches to the ready text.
        souls.GemLeftTime = 0.01f;
        World.Tick(2);
        Assert.Equal("CatchSoulFreeReady", frame.freeCatchTime.Key);
        souls.bAutoCatch = true;
        // Hiding the screen through the manager also stops auto catch.
        CommonUIManager.Instance.HideTop();
        Assert.False(souls.bAutoCatch);
    }

    // J35
    [Fact]
    public void ChestShowsItsStoreEntryAndBuysItAtItsIndex()
    {
        using var server = World.Online("{ \"op\": 137 }");
        // The chest's UI fields are child components built here, with gift 4 at index 2.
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
        // Buying sends index 2 at key 0, and op 137's empty reply brings up the Bought tip.
        World.Click(chest.m_buy);
        Assert.Equal(2, World.Request(server, 137).Get(0));
        World.Until(() => World.Tips().Contains("Bought"));
    }
    // J36, J37: the mall's tabs by page and a tab's items for the hero's class; a slot's tip buys it: too
    // few gems ask for the payment screen, enough open the buy screen for that entry
    [Fact]
    public void MallShowsATabsClassItemsAndBuysASlotFromItsTip()
    {
        World.Boot();
        // With RoleType 2, tab 0 shows no items; after switching to RoleType 1 it does.
        Hero.MyHero.RoleType = 2;
        MallFrame mall = World.Open<MallFrame>(ID_FRAME.ID_MALL_FRAME);
        Assert.Equal(new[] { "Gear", "Supplies" }, mall.lb_Tabs.Take(2).Select(l => l.text));
        Assert.False(mall.tabs[2].gameObject.activeSelf);
        World.Click(mall.tabs[0]);
        Assert.False(mall.slots[0].gameObject.activeSelf);
        Hero.MyHero.RoleType = 1;
        World.Click(mall.tabs[0]);
        Assert.True(mall.slots[0].gameObject.activeSelf);
        Assert.Equal("50", mall.slots[0].lb_Cost.text);
        // 10 gems is below the cost of 50, so the tip's buy opens the GemLack dialog, whose OK
        // opens the payment screen.
        Hero.MyHero.Gem = 10;
        World.Click(mall.slots[0]);
        ClickTooltipButton();
        MessageBox box = World.Box();
        Assert.Equal("GemLack", box.localize.Key);
        World.Click(box.btn_ok);
        Assert.True(World.Frame<PaymentFrame>(ID_FRAME.ID_PAYMENT_FRAME).bActive);
        Hero.MyHero.Gem = 100;
        // Closing the payment screen refreshes the mall's gem label to the new 100.
        CommonUIManager.Instance.HideTop();
        Assert.Equal("100", mall.lb_Gem.text);
        World.Tick(20);
        World.Click(mall.slots[0]);
        ClickTooltipButton();
        Assert.True(World.Frame<BuyItemFrame>(ID_FRAME.ID_BUY_ITEM_FRAME).bActive);
        // With enough gems, the buy screen opens for mall entry 4.
        Assert.Equal(4, BuyItemFrame.BuyItemID);
    }

    // The payment screen: PayConfig's products; Buy pays for one through the account server (one payment
    // at a time), and the store's unpaid answer shows as a tip
    [Fact]
    public void PaymentScreenPaysForAProductThroughTheAccountServerAndShowsTheUnpaidPurchase()
    {
        using var server = World.Online("{\"op\":6,\"app\":\"LoginServer\",\"params\":{\"0\":{\"int\":2},\"1\":{\"int\":0},\"2\":\"SN-1\",\"3\":{\"byte\":50},"
            + "\"4\":\"0\",\"5\":\"\",\"6\":\"\",\"7\":\"\"}}");
        World.FreshPeer();
        Game.Instance.GameServerID = 1;
        PaymentFrame frame = World.Open<PaymentFrame>(ID_FRAME.ID_PAYMENT_FRAME);
        Assert.Equal("320", frame.products[1].lb_Gem.text);
        Assert.Equal("4.99", frame.products[1].lb_Price.text);
        Assert.False(frame.products[5].gameObject.activeSelf);
        // Two presses in a row produce a single op 6 request, carrying 2 at key 2 from the press
        // on products[1].
        World.Click(frame.products[1].btn_Buy);
        World.Click(frame.products[0].btn_Buy);
        Assert.Equal(2, NetworkTests.LoginRequest(server, 6).Get(2));
        World.Until(() => World.Tips().Contains("The purchase failed."));
        Assert.False(PaymentManager.IsPay);
        Assert.Single(server.Requests, r => r.Code == 6);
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
        // Attach puts a copy of the model under the point at local zero. Attaching the same model
        // again returns that copy; attaching another model deactivates it.
        GameObject a = point.Attach(sword);
        Assert.Same(point.transform, a.transform.parent);
        Assert.Equal(Vector3.zero, a.transform.localPosition);
        Assert.Same(a, point.Attach(sword));
        GameObject b = point.Attach(axe);
        Assert.NotSame(a, b);
        Assert.False(a.activeSelf);
        Assert.Same(point.transform, b.transform.parent);
        // Going back to the sword returns and reactivates the first copy.
        Assert.Same(a, point.Attach(sword));
        Assert.True(a.activeSelf);
    }
}
