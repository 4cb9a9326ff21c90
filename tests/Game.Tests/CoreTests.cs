// Area C and the core: screens through CommonUIManager, game events, the dialog, tuning numbers
// and the config tables, as the start's scene holds them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots the world for each test, then drives screens, the dialog and the config tables through
/// World's clicks, keys and ticks, checking visible state and CommonUIManager's back-key flag. The
/// screen test checks that each frame opened on top hides the one beneath, that closing it brings
/// that one back, and that the flag returns to QUIT_GAME once nothing is shown. The dialog test
/// queues two MessageBox.Show calls before a single tick, so the box shows them one at a time and
/// each button press moves to the next. Both UI tests end by checking that Driver.Exceptions is
/// empty, so an exception thrown inside a click handler fails the test even when the screens look
/// right.
/// </summary>
public class CoreTests
{
    // Core: ShowUI, HideTop, a click reaching a listener, the back key at CLOSE_UI
    [Fact]
    public void ScreensOpenOnTopCloseBackToTheOneBeforeAndTheBackKeyClosesThem()
    {
        // The boot runs first so that the manager, the main frame and the opened frames are all
        // read from the scene it builds.
        World.Boot();
        CommonUIManager ui = CommonUIManager.Instance;
        var main = World.Frame<MainFrame>(ID_FRAME.ID_REALLY_CITY_MAIN_FRAME);
        var des = World.Open<ChallengeDesFrame>(ID_FRAME.ID_CHALLENGE_DES_FRAME);
        Assert.True(des.gameObject.activeSelf);
        // A screen open above the main frame switches the back key from quitting the game to
        // closing that screen.
        Assert.Equal(AndroidBackKeyFlag.CLOSE_UI, ui.UIBackEventFlag);
        var help = World.Open<GuildwarHlelpFrame>(ID_FRAME.ID_GUILDWAR_HELP_FRAME);
        Assert.True(help.gameObject.activeSelf);
        Assert.False(des.gameObject.activeSelf);

        // The close goes through the button's click rather than a direct call, so the listener
        // wiring is checked too; afterwards only the description screen remains shown.
        World.Click(help.btn_Close);
        Assert.False(help.gameObject.activeSelf);
        Assert.True(des.gameObject.activeSelf);
        Assert.Equal(new[] { ID_FRAME.ID_CHALLENGE_DES_FRAME }, World.Shown());

        // Escape closes the last screen. With nothing left shown, the flag returns to QUIT_GAME
        // and the main frame stays active underneath.
        World.Key(KeyCode.Escape);
        Assert.False(des.gameObject.activeSelf);
        Assert.Empty(World.Shown());
        Assert.True(main.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.QUIT_GAME, ui.UIBackEventFlag);
        Assert.Empty(Driver.Exceptions);
    }

    // C1, C2 (MessageBox.cs:237: a dialog shown at once over another steps the back key once)
    [Fact]
    public void MessageBoxShowsQueuedDialogsInTurnAndRunsTheirCallbacks()
    {
        World.Boot();
        var box = World.Box();
        Assert.False(box.gameObject.activeSelf);
        var log = new List<string>();
        // Each callback logs its tag followed by the first argument object, so the log shows which
        // dialog's button ran, in order.
        MessageBox.Show("tip", "KeyA", null, new object[] { 1 }, a => log.Add("ok" + a[0]), a => log.Add("cancel" + a[0]), false);
        // The second dialog adds a replacement text, the OK_CANEL type and a third callback, which
        // is reached through btn_Max.
        MessageBox.Show("tip", "KeyB", new[] { "x" }, new object[] { 2 }, a => log.Add("ok" + a[0]), a => log.Add("cancel" + a[0]), false,
            MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP, 6, null, null, null, null, a => log.Add("max" + a[0]));
        World.Tick();
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("KeyA", box.localize.Key);
        // Two dialogs shown together step the flag only once, to RETURN_UPPER_LEVEL; they do not
        // step it once per dialog.
        Assert.Equal(AndroidBackKeyFlag.RETURN_UPPER_LEVEL, CommonUIManager.Instance.UIBackEventFlag);

        World.Click(box.btn_ok);
        Assert.Equal(new[] { "ok1" }, log);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("KeyB", box.localize.Key);
        Assert.Equal(new[] { "x" }, box.localize.RepacleText);
        // Max runs its callback without closing the dialog. The Escape that follows cancels it, so
        // the log ends with max2 and then cancel2.
        World.Click(box.btn_Max);
        World.Key(KeyCode.Escape);
        Assert.Equal(new[] { "ok1", "max2", "cancel2" }, log);
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.QUIT_GAME, CommonUIManager.Instance.UIBackEventFlag);

        MessageBox.Show("tip", "KeyC", null, null, a => log.Add("okC"), null, false);
        // An INPUT dialog with a limit of 4 shows the input part and hides both the base part and
        // the two-button OK. It is answered through btn_SingleOk.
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
        Assert.Equal(AndroidBackKeyFlag.QUIT_GAME, CommonUIManager.Instance.UIBackEventFlag);
        Assert.Empty(Driver.Exceptions);
    }

    // C4-C14: the start loads each table: the columns that code reads hold their shipped values; the tables
    // that no code reads hold their rows
    [Fact]
    public void EachConfigTableLoadsItsShippedCsv()
    {
        World.Boot();
        // Each assertion reads one column of one row, so a moved or renamed CSV column shows up as
        // a wrong value.
        Assert.Equal(1003, MissionInfoConfig.dic[1002].nNextMission);
        Assert.Equal((20000, 5.5f, "Monster/BossOrc"), (MonsterConfig.dic[3001].MaxHP, MonsterConfig.dic[3001].RunSpeed, MonsterPrefabConfig.dic[3001].m_Name));
        Assert.Equal((1011, 10, 60), (NpcMap.dic[2].NpcId, NpcStore.dic[3].MaxBuyNum, PayConfig.dic[1].GemGet));
        // Tables that no code reads are checked only for having at least one row.
        Assert.All(new[] { MusicConfig.dic.Count, OccSkills.dic.Count, OrnamentsBox.dic.Count, OrnamentsSuit.dic.Count, PayGiftConfig.dic.Count }, n => Assert.True(n > 0));
    }
}
