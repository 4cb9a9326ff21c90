// Area C and the core: screens through CommonUIManager, game events, the dialog, tuning numbers
// and the config tables, as the start's scene holds them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
    // Core: ShowUI, HideTop, a click reaching a listener, the back key at CLOSE_UI
    [Fact]
    public void ScreensOpenOnTopCloseBackToTheOneBeforeAndTheBackKeyClosesThem()
    {
        World.Boot();
        CommonUIManager ui = CommonUIManager.Instance;
        var main = World.Frame<MainFrame>(ID_FRAME.ID_REALLY_CITY_MAIN_FRAME);
        var des = World.Open<ChallengeDesFrame>(ID_FRAME.ID_CHALLENGE_DES_FRAME);
        Assert.True(des.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.CLOSE_UI, ui.UIBackEventFlag);
        var help = World.Open<GuildwarHlelpFrame>(ID_FRAME.ID_GUILDWAR_HELP_FRAME);
        Assert.True(help.gameObject.activeSelf);
        Assert.False(des.gameObject.activeSelf);

        World.Click(help.btn_Close);
        Assert.False(help.gameObject.activeSelf);
        Assert.True(des.gameObject.activeSelf);
        Assert.Equal(new[] { ID_FRAME.ID_CHALLENGE_DES_FRAME }, World.Shown());

        World.Key(KeyCode.Escape);
        Assert.False(des.gameObject.activeSelf);
        Assert.Empty(World.Shown());
        Assert.True(main.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.QUIT_GAME, ui.UIBackEventFlag);
        Assert.Empty(Driver.Exceptions);
    }

    // Core: Game.AddNewEvent -> onGameEvent on the next tick
    [Fact]
    public void AQueuedGameEventReachesItsSubscriberOnTheNextTick()
    {
        World.Boot();
        var got = new List<object[]>();
        Game.OnGameEventHandler handler = e =>
        {
            if (e.Type == GameETypes.RefreshMainFrameAttr)
            {
                got.Add(e.args);
            }
        };
        Game.Instance.onGameEvent += handler;
        try
        {
            Game.Instance.AddNewEvent(GameETypes.RefreshMainFrameAttr, new object[] { 7 });
            Assert.Empty(got);
            World.Tick();
            Assert.Equal(7, Assert.Single(got)[0]);
            World.Tick();
            Assert.Single(got);
        }
        finally
        {
            Game.Instance.onGameEvent -= handler;
        }
    }

    // C1, C2
    [Fact]
    public void MessageBoxShowsQueuedDialogsInTurnAndRunsTheirCallbacks()
    {
        World.Boot();
        var box = Driver.Find("UI Root/MessageBox").GetComponent<MessageBox>();
        Assert.False(box.gameObject.activeSelf);
        var log = new List<string>();
        MessageBox.Show("tip", "KeyA", null, new object[] { 1 }, a => log.Add("ok" + a[0]), a => log.Add("cancel" + a[0]), false);
        MessageBox.Show("tip", "KeyB", new[] { "x" }, new object[] { 2 }, a => log.Add("ok" + a[0]), a => log.Add("cancel" + a[0]), false,
            MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP, 6, null, null, null, null, a => log.Add("max" + a[0]));
        World.Tick();
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("KeyA", box.localize.Key);
        Assert.Equal(AndroidBackKeyFlag.RETURN_UPPER_LEVEL, CommonUIManager.Instance.UIBackEventFlag);

        World.Click(box.btn_ok);
        Assert.Equal(new[] { "ok1" }, log);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("KeyB", box.localize.Key);
        Assert.Equal(new[] { "x" }, box.localize.RepacleText);
        World.Click(box.btn_Max);
        World.Key(KeyCode.Escape);
        Assert.Equal(new[] { "ok1", "max2", "cancel2" }, log);
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.QUIT_GAME, CommonUIManager.Instance.UIBackEventFlag);

        MessageBox.Show("tip", "KeyC", null, null, a => log.Add("okC"), null, false);
        MessageBox.Show(null, null, null, new object[] { 3 }, a => log.Add("ok" + a[0]), null, true,
            MessageBox.MESSAGE_BOX_TYPE.OK, MessageBox.MESSAGE_TYPE.INPUT, 4, "InputTitle");
        World.Tick();
        Assert.True(box.inputGo.activeSelf);
        Assert.False(box.baseGo.activeSelf);
        Assert.Equal(4, box.input.maxChars);
        Assert.False(box.btn_ok.gameObject.activeSelf);
        World.Click(box.btn_SingleOk);
        Assert.Equal("ok3", log.Last());
        Assert.False(box.gameObject.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    // C3
    [Fact]
    public void SceneDefineAnswersFromGameDefine()
    {
        World.Boot();
        SceneDefine define = Object.FindObjectOfType<SceneDefine>();
        Assert.Equal(500f, define.DefineCoefficients(GameDefineNum.GameDefine_Guild, 1));
        Assert.Equal(15f, define.DefineCoefficients(GameDefineNum.GameDefine_Guild));
        Assert.Equal(-1f, define.DefineCoefficients(GameDefineNum.GameDefine_Guild, 3));
        Assert.Equal(-1f, define.DefineCoefficients((GameDefineNum)999));
    }

    // C4-C14
    [Fact]
    public void EachConfigTableLoadsItsShippedCsv()
    {
        World.Boot();
        MissionInfoConfig.dic.Clear();
        MonsterConfig.dic.Clear();
        MonsterPrefabConfig.dic.Clear();
        MusicConfig.dic.Clear();
        NpcMap.dic.Clear();
        NpcStore.dic.Clear();
        OccSkills.dic.Clear();
        OrnamentsBox.dic.Clear();
        OrnamentsSuit.dic.Clear();
        PayConfig.dic.Clear();
        PayGiftConfig.dic.Clear();
        MissionInfoConfig.load();
        MonsterConfig.load();
        MonsterPrefabConfig.load();
        MusicConfig.load();
        NpcMap.load();
        NpcStore.load();
        OccSkills.load();
        OrnamentsBox.load();
        OrnamentsSuit.load();
        PayConfig.load();
        PayGiftConfig.load();

        Assert.Equal(new[] { 1001, 1002, 1003, 2001 }, MissionInfoConfig.dic.Keys.OrderBy(k => k));
        Assert.Equal(1003, MissionInfoConfig.dic[1002].nNextMission);
        Assert.Equal(10, MissionInfoConfig.dic[2001].nCost_Value);
        Assert.Equal(3, MissionInfoConfig.dic[2001].nColor);
        Assert.Equal(20000, MonsterConfig.dic[3001].MaxHP);
        Assert.Equal(5.5f, MonsterConfig.dic[3001].RunSpeed);
        Assert.Equal(5, MonsterConfig.dic[3001].BossBloodBarNum);
        Assert.Equal("Monster/BossOrc", MonsterPrefabConfig.dic[3001].m_Name);
        Assert.Equal("Music/battle01", MusicConfig.dic["Fuben01"].m_szName);
        Assert.Equal(1011, NpcMap.dic[2].NpcId);
        Assert.Equal("NpcDesc1011", NpcMap.dic[2].NpcDesc);
        Assert.Equal(new[] { 10, 20 }, NpcStore.dic[3].CostNum);
        Assert.Equal(10, NpcStore.dic[3].MaxBuyNum);
        Assert.Equal("skill_201_4", OccSkills.dic[201].sIcon4);
        Assert.Equal(new[] { 7001, 7002, 7003 }, OrnamentsBox.dic[1].getItem);
        Assert.Equal("OrnamentsBox1", OrnamentsBox.dic[1].name);
        Assert.Equal(15, OrnamentsSuit.dic[3].StrengthenLV);
        Assert.Equal(200, OrnamentsSuit.dic[3].Numerical2);
        Assert.Equal(99, PayConfig.dic[1].MoneyCost);
        Assert.Equal(60, PayConfig.dic[1].GemGet);
        Assert.Equal(new[] { "kr.gem60", "kr.gem60b" }, PayConfig.dic[1].KrProductId);
        Assert.Equal("sa.ios.gem60", PayConfig.dic[1].SouthAmericaIOSProductId);
        Assert.Equal(1000, PayGiftConfig.dic[3].NeedGem);
        Assert.Equal(8011, PayGiftConfig.dic[3].Gift);
    }
}
