// Area A: the plain components placed in a scene, run by the engine's loop.
using UnityEngine;
using Xunit;

/// <summary>
/// Adds one component at a time to new GameObjects after World.Boot, steps the engine loop with
/// World.Tick, then reads transforms, the loaded scene name and Game's state. Driver supplies the
/// input: fixed axis values, plus SendMessage calls to the UI handlers in place of button presses.
/// The NetworkClosed test starts with World.Online instead of Boot and stops its server by hand.
/// Shared singletons such as Game.Instance keep their values between tests, so any test that
/// changes them resets them.
/// </summary>
public class FoundationTests
{
    [Fact]
    public void AttachCameraFollowsItsTargetAndLooksAtIt()
    {
        World.Boot();
        var target = new GameObject("target").transform;
        var cam = new GameObject("cam").AddComponent<AttachCamera>();
        cam.target = target;
        World.Tick();
        target.position = new Vector3(3, 0, 4);
        World.Tick();
        // The target at (3,0,4) plus the offset seen here, (0,5,-5), gives (3,5,-1).
        Assert.Equal(new Vector3(3, 5, -1), cam.transform.position);
        Assert.True(Vector3.Dot(cam.transform.forward, (target.position - cam.transform.position).normalized) > 0.999f);
    }

    [Fact]
    public void MovementScriptMovesByTheInputAxes()
    {
        World.Boot();
        var go = new GameObject("walker", typeof(CharacterController));
        go.AddComponent<MovementScript>().speed = 10;
        Driver.SetAxis("Horizontal", 1f);
        // Full Horizontal input at speed 10 over 50 ticks ends at x = 10, which is 0.2 units per
        // tick.
        World.Tick(50);
        // The axis is cleared so that its value does not carry into later tests.
        Driver.SetAxis("Horizontal", 0f);
        Assert.Equal(10f, go.transform.position.x, 2);
        Assert.Equal(0f, go.transform.position.z, 2);
    }

    [Fact]
    public void MainUIQuitsLoadsItsSceneAndKeepsThePlayer()
    {
        World.Boot();
        var ui = new GameObject("MainUI").AddComponent<MainUI>();
        ui.sNextScene1 = "Arena";
        ui.SendMessage("ClickHelp");
        Assert.Equal("Arena", Application.loadedLevelName);
        var player = new GameObject("player", typeof(Health));
        var ui2 = new GameObject("MainUI").AddComponent<MainUI>();
        // SetLocalPlayer takes the player's own Health component as healthController.
        ui2.SetLocalPlayer(player);
        Assert.Same(player.GetComponent<Health>(), ui2.healthController);
        ui2.SendMessage("ClickSys");
        Assert.True(Driver.QuitRequested);
    }

    [Fact]
    public void NetEnterUILocalPlayHidesThePanel()
    {
        World.Boot();
        var panel = new GameObject("NetEnterUI").AddComponent<NetEnterUI>();
        panel.SendMessage("ClickLocal");
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void NetworkClosedDisconnectsANetGameWhenDisabled()
    {
        var server = World.Online();
        var guard = new GameObject("guard").AddComponent<NetworkClosed>();
        // Disabling the component is what drops the connection. The server is not in a using
        // block, so it is stopped explicitly.
        guard.enabled = false;
        Assert.False(Game.Instance.Connected);
        server.Stop();
    }

    [Fact]
    public void GuiderControllerStartsTheTutorial()
    {
        World.Boot();
        GlobalTools.Instance.chatRecordList.Add(new GlobalTools.chatInfor());
        Game.Instance.IsGuider = false;
        new GameObject("guider").AddComponent<GuiderController>();
        World.Tick();
        Assert.Empty(GlobalTools.Instance.chatRecordList);
        Assert.False(UIManager.Instance.Enable);
        Assert.True(Game.Instance.IsGuider);
        Assert.Equal(CameraClearFlags.SolidColor, UICamera.FindCameraForLayer(10).camera.clearFlags);
        // IsGuider is reset because Game.Instance outlives this test.
        Game.Instance.IsGuider = false;
    }
}
