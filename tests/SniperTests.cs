/*
 * Checks the game scene's sniper scope. Scope stores a deer kill count in PlayerPrefs, taps start
 * game and sniper mode, and waits two seconds. Aim reads the sniper camera's local Euler angles,
 * so a pitch up reads as 360 minus the angle. Taps and touches go through Play.Do, and kills are
 * also made directly with scope.kill.
 */
using UnityEngine;
using Xunit;

/// <summary>The sniper scope in the game scene.</summary>
public class SniperTests
{
    static SniperInterface Scope(out Main main, int deerKilled = 0)
    {
        main = Play.Game();
        // The count is stored before sniper mode opens.
        PlayerPrefs.SetInt("deerKilled", deerKilled);
        Play.Do("tap start game", "wait 0.1", "tap sniper mode", "wait 2");
        return main.snipeScreen;
    }

    static Vector3 Aim(Main main) => main.carControl.sniperCamera.transform.localRotation.eulerAngles;

    [Fact] // job 20
    public void ScopeInAndOut()
    {
        var scope = Scope(out var main);
        Assert.False(main.gameScreen.activeSelf || main.raceCam.enabled);
        // In the scope the race camera is disabled and moved to the sniper camera's z.
        Assert.Equal(main.carControl.sniperCamera.transform.position.z, main.raceCam.transform.position.z, 2);
        Play.Do("tap drive mode");
        Assert.False(scope.gameObject.activeSelf);
        Assert.True(main.gameScreen.activeSelf && main.raceCam.enabled);
        Assert.Equal(60, main.raceCam.camera.fieldOfView);
    }

    [Fact] // job 21
    public void DragAimsAndZoomCyclesByDeerKills()
    {
        var scope = Scope(out var main, deerKilled: 5);
        // The last two numbers are the drag's delta; 100 px across turns the aim 33.3° in yaw.
        Play.Do("touch began 0 600 300", "touch moved 0 700 300 100 0");
        Assert.Equal(33.3f, Aim(main).y, 1);
        // A huge downward drag stops at the 20° pitch limit.
        Play.Do("touch moved 0 700 300 0 -10000");
        Assert.Equal(20, Aim(main).x, 1);

        int[] states = new int[4];
        for (int i = 0; i < 4; i++)
        {
            Play.Do("tap zoomToggle");
            states[i] = scope.zoomState;
        }
        // With five deer kills, zoom cycles 1, 2, 0 and back to 1.
        Assert.Equal(new[] { 1, 2, 0, 1 }, states);
        Play.Do("wait 1");
        // Zoom state 1 ends at a 30° field of view, against 60 outside the scope.
        Assert.Equal(30, main.raceCam.camera.fieldOfView);
    }

    [Fact] // job 22
    public void ShotRecoilsStartlesBirdsAndKillsInTheWindow()
    {
        var scope = Scope(out var main);
        var bird = main.currentLevel.birds[0];
        Play.Do("tap shotFired");
        // Recoil lifts the aim 20 to 30° up, and the shot startles the bird into flyInit.
        Assert.InRange(360 - Aim(main).x, 20, 30);
        Assert.Same(bird.flyInit, bird.animation.clip);
        Assert.Equal(0, Play.Count("sound: impact"));
        Play.Do("tap shotFired");
        // A second tap right away fires no shot, so the rifle sound is logged once.
        Assert.Equal(1, Play.Count("sound: rifle"));

        // After three seconds and a zoom change, the shot hits the rabbit but not the deer.
        Play.Do("wait 3", "tap zoomToggle", "tap shotFired");
        var rabbit = main.currentLevel.animals[Animal.RABBIT];
        Assert.Equal(1, Play.Count("sound: impact"));
        Assert.Same(rabbit.dead, rabbit.animation.clip);
        Assert.NotSame(main.currentLevel.animals[Animal.DEER].dead, main.currentLevel.animals[Animal.DEER].animation.clip);
    }

    [Fact] // job 23
    public void KillCountsShowProgressAndAreKept()
    {
        var scope = Scope(out var main);
        scope.kill(Animal.RABBIT);
        Assert.True(main.rateScreen.activeSelf);
        Assert.Equal("1", scope.rabbitKillCurrentTarget.text);
        Assert.Equal("5 [+accuracy]", scope.rabbitKillTarget.text);
        // The arrow's x is the share of the target reached: 1 of 5 is 0.2.
        Assert.Equal(0.2f, scope.rabbitTargetArrow.localPosition.x, 3);
        Play.Do("tap noRate");
        for (int i = 0; i < 4; i++) scope.kill(Animal.RABBIT);
        // The fifth kill reaches the target, showing the rate screen and the upgrade note; the
        // sixth kill shows the next target, 50.
        Assert.True(main.rateScreen.activeSelf && scope.weaponUpgradeNotifText.gameObject.activeSelf);
        Assert.Equal("Weapon Upgraded\nAccuracy", scope.weaponUpgradeNotifText.text);
        scope.kill(Animal.RABBIT);
        Assert.Equal("50 [+accuracy]", scope.rabbitKillTarget.text);

        // Without fresh data the same folder is used, so the stored kill counts are read back.
        main = Play.Game(freshData: false);
        Play.Do("tap start game", "tap sniper mode", "wait 0.1");
        Assert.Equal("6", main.snipeScreen.rabbitKillCurrentTarget.text);
        Assert.Equal("0", main.snipeScreen.deerKillCurrentTarget.text);
    }
}
