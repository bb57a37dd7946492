/*
 * These tests drive the in-house ads end to end. Each one starts the game, or the demo scene,
 * through Play and runs a script of waits, taps, touches, keys and GUI presses. It then checks the
 * InHouseAds state, the scene's objects, files under Play.Data and the console log. A store page
 * counts as opened when the log holds the line the Application stub prints for OpenURL.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>In-house ads, served by the ad server stand-in on 127.0.0.1 through http_proxy.</summary>
public class AdsTests
{
    /// <summary>
    /// Builds the exact console line the Application stub writes when the game opens a store page,
    /// so it can be counted or searched for in Play.Log.
    /// </summary>
    static string Link(string package) => "OpenURL: market://details?id=" + package;

    [Fact] // job 32
    public void AdvertListIsDownloadedOnceADay()
    {
        Play.Game();
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a comma decimal separator
        Play.Do("wait 3");
        // The culture is put back straight after the wait and before any assertion can throw, so a
        // failure here cannot leave German number formatting in force for later tests.
        CultureInfo.CurrentCulture = culture;
        var ads = InHouseAds.instance;
        Assert.True(ads.ready);
        Assert.Equal((0.5f, 1.25f), (ads.adverts[0].x, ads.adverts[0].y));
        Assert.Equal(new[] { "Banner1 Banner", "IconAdvert1 IconAdvert", "IconAdvert2 IconAdvert" }, ads.adverts.Select(a => a.slotid + " " + a.slot));
        Assert.Equal(2, ads.getAdverts("IconAdvert").Count);

        // freshData: false keeps the first run's saved data, so the second start must take the
        // list from the local copy without downloading it again.
        Play.Game(freshData: false);
        Assert.True(InHouseAds.instance.ready);
        Assert.Equal(3, InHouseAds.instance.adverts.Count);
        Assert.Contains("read local", Play.Log.ToString());
        Assert.DoesNotContain("download xml", Play.Log.ToString());
    }

    [Fact] // job 33
    public void IconAdvertRotatesAndKeepsItsPlace()
    {
        var main = Play.Game();
        Assert.NotNull(GameObject.Find("default ad"));
        // Each icon tap goes to the exit page and back to the menu, so the icon is shown twice;
        // one link each for rally and fishing shows that it rotated.
        Play.Do("wait 3", "tap icon", "tap exit game", "tap main menu", "wait 0.1", "tap icon", "tap exit game", "tap main menu", "wait 0.1");
        Assert.Null(GameObject.Find("default ad"));
        Assert.Equal(1, Play.Count(Link("com.example.rally")));
        Assert.Equal(1, Play.Count(Link("com.example.fishing")));

        Play.Game(freshData: false);
        // After the restart, the first icon tapped is fishing, the one on show when the previous
        // run ended, not the first in the list.
        Play.Do("wait 0.1", "tap icon");
        Assert.Contains(Link("com.example.fishing"), Play.Log.ToString());

        main = Play.Game();
        // No advert in the list has the slot "Empty", so the default ad must stay and no advert
        // clone appears; tapping it opens the default store page.
        main.menuInterface.dynamicAds.slot = "Empty";
        Play.Do("wait 3");
        Assert.NotNull(GameObject.Find("default ad"));
        Assert.Null(GameObject.Find("advert(Clone)"));
        Play.Do("tap default ad");
        Assert.Contains(Link("com.evratro.deerhunter4x4"), Play.Log.ToString());
    }

    [Fact] // job 34
    public void IconImageIsCachedAndOpensItsStorePage()
    {
        var main = Play.Game();
        Play.Do("wait 3", "tap icon");
        Assert.True(File.Exists(Path.Combine(Play.Data, "HouseAds", "IconAdvert1.png")));
        Assert.Contains(Link("com.example.rally"), Play.Log.ToString());
        Play.Do("tap exit game", "tap main menu", "wait 0.1", "tap exit game", "tap main menu", "wait 0.1");
        Assert.Equal(2, Play.Count("download new"));
        Assert.Equal(1, Play.Count("load local"));

        var ad = new GameObject("missing").AddComponent<AdvertData>();
        ad.slotid = "Missing1";
        ad.imgURL = "http://torriro.com/icons/missing.png";
        var display = (AdvertDisplay)Object.Instantiate(main.menuInterface.dynamicAds.advertIcon);
        display.init(ad);
        Play.Do("wait 0.1");
        Assert.True(display == null);
        Assert.NotNull(GameObject.Find("default ad"));
        Assert.Contains("Image Download error: 404", Play.Log.ToString());

        // The advert list is served, but it is no image: the icon is a small blank one, cached as it is.
        ad.slotid = "NoImage1";
        ad.imgURL = "http://torriro.com/a/ad/30/true";
        display = (AdvertDisplay)Object.Instantiate(main.menuInterface.dynamicAds.advertIcon);
        display.init(ad);
        Play.Do("wait 0.1");
        Assert.Contains(Host.Scene, o => o.name == "icon" && o.transform.parent == display.transform);
        var cached = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        Assert.True(cached.LoadImage(File.ReadAllBytes(Path.Combine(Play.Data, "HouseAds", "NoImage1.png"))));
        Assert.Equal((8, 8), (cached.width, cached.height));
        // Only the 404 above counts: the no-image answer is a 200, so it logs no download error.
        Assert.Equal(1, Play.Count("Image Download error"));
    }

    [Fact] // job 35
    public void MoreGamesPageScrollsWithinBoundsAndEscapeCloses()
    {
        var main = Play.Game();
        Play.Do("wait 3", "tap moreGames", "wait 0.1");
        var page = main.menuInterface.moreGamesPage;
        // The drags test the holder's y. The big downward drag of 1000 ends at 1, the same as a
        // limit, not at a value that follows the delta.
        Play.Do("touch began 0 600 300", "touch moved 0 600 400 0 300");
        Assert.Equal(3, page.holder.transform.position.y, 3);
        Play.Do("touch moved 0 600 300 0 -30");
        Assert.Equal(2, page.holder.transform.position.y, 3);
        Play.Do("touch moved 0 600 300 0 -1000");
        Assert.Equal(1, page.holder.transform.position.y, 3);
        Play.Do("key Escape");
        Assert.False(page.gameObject.activeSelf);
    }

    [Fact] // job 36
    public void DemoScene()
    {
        var demo = Play.Start(Scenes.BuildDemo);
        Play.Do("wait 3");
        Assert.Contains("READY: True\nads: 3", Host.GuiTexts);
        // "gui Refresh Advert" presses the GUI button of that label, since the GUI stub's Button
        // returns true only for the text Host.clicked holds. Of the three icon taps, two must open
        // rally and one fishing.
        Play.Do("tap icon", "gui Refresh Advert", "wait 0.1", "tap icon", "key Space", "wait 0.1", "tap icon");
        Assert.Equal(2, Play.Count(Link("com.example.rally")));
        Assert.Equal(1, Play.Count(Link("com.example.fishing")));
        Play.Do("tap more games button", "wait 0.1");
        Assert.True(demo.moreGames.gameObject.activeSelf);
    }
}
