/*
 * Checks the game scene's menu flow: taps sent through Play.Do reach Main's buttons, then the
 * tests read which screens are active, what music plays, what the log holds and which objects
 * exist. Some cases call Main.registerPress or menuInterface methods directly instead of tapping.
 * A three-second wait is used where adverts must be ready, and opened URLs are checked as the text
 * logged for OpenURL.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menus and the flow through Main.registerPress, in the game scene of the start.</summary>
public class MenuTests
{
    [Fact] // job 1
    public void StartShowsTheMainMenu()
    {
        var main = Play.Game();
        Assert.NotNull(GameObject.Find("start game"));
        // Play.Game has already run one step, so the menu music and the startup log lines are
        // there without any wait.
        Assert.True(main.menuTune.isPlaying);
        Assert.False(main.rateScreen.activeSelf || main.gameScreen.activeSelf);
        Assert.Contains("download xml", Play.Log.ToString());
        Assert.Contains("daily alarm: ", Play.Log.ToString());
        Assert.Contains("weekend alarm: ", Play.Log.ToString());
    }

    [Fact] // job 2
    public void StartGameCreatesCarAndLevelOnce()
    {
        var main = Play.Game();
        Play.Do("tap start game", "wait 0.1");
        var car = main.carControl;
        Assert.NotNull(main.currentLevel);
        Assert.True(main.gameScreen.activeSelf && main.raceCam.enabled);
        Assert.False(main.menuInterface.gameObject.activeSelf);
        // The race camera starts on the car's camera anchor, matched in z to three decimals.
        Assert.Equal(car.cameraAnchor.position.z, main.raceCam.transform.position.z, 3);

        // Going back to the menu and starting again must reuse the first car and level:
        // Assert.Same compares references and Assert.Single finds exactly one level clone.
        Play.Do("tap main menu ads", "tap start game");
        Assert.Same(car, main.carControl);
        Assert.True(car.gameObject.activeSelf);
        Assert.Single(Host.Scene, o => o.name == "level(Clone)");
    }

    [Fact] // job 3
    public void MainMenuHidesTheCarAndRefreshesTheAdvert()
    {
        var main = Play.Game();
        // The three-second wait lets an advert icon exist before start game, so the menu return
        // can be seen to replace it.
        Play.Do("wait 3", "tap start game");
        var icon = GameObject.Find("advert(Clone)");
        Play.Do("tap main menu ads", "wait 0.1");
        Assert.False(main.carControl.gameObject.activeSelf);
        Assert.True(main.menuInterface.mainMenu.activeSelf);
        // A destroyed Unity object compares equal to null, so this checks the old icon was removed
        // while a new one was made.
        Assert.True(icon == null);
        Assert.NotNull(GameObject.Find("advert(Clone)"));
    }

    [Fact] // job 4
    public void RestartMakesAFreshCar()
    {
        var main = Play.Game();
        Play.Do("tap start game", "hold accel", "wait 1");
        var old = main.carControl;
        // fallUnder is set by hand so the restart can be seen to clear it.
        main.sea.fallUnder = true;
        Play.Do("tap restart", "wait 0.1");
        // The old car is destroyed, and its replacement stands at z = 0 with the camera target
        // moved to its anchor.
        Assert.True(old == null);
        Assert.Equal(0, main.carControl.transform.position.z);
        Assert.Same(main.carControl.cameraAnchor, main.raceCam.target);
        Assert.True(main.raceCam.enabled);
        Assert.False(main.sea.fallUnder);
    }

    [Fact] // job 5
    public void MusicToggles()
    {
        var main = Play.Game();
        Play.Do("tap Music");
        // Sprite 12 marks the muted state and sprite 10 the playing one.
        Assert.Equal(12, main.muteBut.spriteId);
        Assert.False(main.menuTune.isPlaying);
        Play.Do("tap Music");
        Assert.Equal(10, main.muteBut.spriteId);
        Assert.True(main.menuTune.isPlaying);
    }

    [Fact] // job 6
    public void MoreGamesOpensThePublisherPageUntilAdsAreReady()
    {
        var main = Play.Game();
        Play.Do("tap moreGames");
        // Before adverts are ready the button opens a store search URL; after three seconds it
        // fills the page with icons instead.
        Assert.Contains("OpenURL: market://search?q=pub:EVRATRO.COM", Play.Log.ToString());
        Play.Do("wait 3", "tap moreGames", "wait 0.1");
        var holder = main.menuInterface.moreGamesPage.holder.transform;
        var icons = Host.Scene.Where(o => o.transform.parent == holder).Select(o => o.transform.localPosition.ToString());
        // The two icons sit on one row at x = -2 and 2, compared as rounded Vector3 strings.
        Assert.Equal(new[] { "(-2.0, -2.0, -1.0)", "(2.0, -2.0, -1.0)" }, icons);
    }

    [Fact] // job 7
    public void TiltAndTouchChooseTheInput()
    {
        var main = Play.Game();
        Play.Do("tap tilt");
        Assert.True(main.useAccelerometer);
        Play.Do("tap touch");
        Assert.False(main.useAccelerometer);
    }

    [Fact] // job 8
    public void ExitDialogAndQuit()
    {
        var main = Play.Game();
        Play.Do("tap exit game");
        Assert.True(main.menuInterface.exitGame.activeSelf);
        Assert.False(main.menuInterface.mainMenu.activeSelf);
        Play.Do("tap quitapp");
        Assert.True(Host.QuitAsked);
    }

    [Fact] // job 9
    public void RateScreen()
    {
        var main = Play.Game();
        Play.Do("tap start game");
        // registerPress is called with the command name directly, with no button tapped.
        main.registerPress("showRate");
        Play.Do("wait 0.1");
        Assert.True(main.rateScreen.activeSelf);
        Assert.False(main.gameScreen.activeSelf);
        Play.Do("tap yesRate");
        Assert.Contains("OpenURL: market://details?id=com.evratro.sniperhunter4x4", Play.Log.ToString());
        Assert.False(main.rateScreen.activeSelf);
        Assert.True(main.gameScreen.activeSelf);
    }

    [Fact] // job 10
    public void ShareOpensAMessage()
    {
        Play.Game();
        Play.Do("tap shareButton");
        Assert.Contains("OpenURL: sms:?body=Check%20out%20this%20game", Play.Log.ToString());
        // The message body is percent-encoded, and the logged line ends right after the app id.
        Assert.Contains("details%3Fid%3Dcom.evratro.sniperhunter4x4\n", Play.Log.ToString());
    }

    [Fact] // job 11
    public void InterstitialsShowOnTheNextFrame()
    {
        var main = Play.Game();
        Play.Do("tap exit game");
        Assert.Equal(1, Play.Count("AdMob: interstitial shows"));
        // Two checkRetry calls leave showAdvertNow off and the third turns it on.
        for (int i = 0; i < 2; i++) main.menuInterface.checkRetry();
        Assert.False(main.showAdvertNow);
        main.menuInterface.checkRetry();
        Assert.True(main.showAdvertNow);

        AVAdMob.instance.interstitialID = "";
        AVAdMob.instance.init();
        Play.Do("wait 0.1");
        Assert.Contains("failed to load: no ad unit id", Play.Log.ToString());
        // A count of 2 means exactly one other "failed to load" was logged besides the missing-id
        // one.
        Assert.Equal(2, Play.Count("failed to load"));
    }
}
