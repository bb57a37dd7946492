// The start does the engine's part: it builds the game's scenes in code from placeholder objects
// (no art), wired as the scripts expect, and runs their frames on typed commands.
using System;
using System.Linq;
using RacingGameKit;
using UnityEngine;

public static class Scenes
{
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component =>
        Make(name, parent, x, y, z).AddComponent<T>();

    static tk2dTextMesh Text(string name, Transform parent) => Add<tk2dTextMesh>(name, parent);

    static void Buttons(Transform screen, params string[] ids)
    {
        for (int i = 0; i < ids.Length; i++) Add<customButton>(ids[i], screen, -4 + i, -3).ID = ids[i];
    }

    static AnimationClip Clip(string name, float length = 1) => new AnimationClip { name = name, length = length };

    static T Body<T>(string name, Transform parent, float radius, float x, float y, float z) where T : Component
    {
        var t = Add<T>(name, parent, x, y, z);
        t.gameObject.AddComponent<Rigidbody>();
        t.gameObject.AddComponent<Collider>().radius = radius;
        return t;
    }

    static Animal Animal(string name, int id, Transform level, float x, float z)
    {
        var a = Body<Animal>(name, level, 0.5f, x, 0, z);
        a.ID = id;
        a.gameObject.AddComponent<Animation>();
        a.move = new[] { Clip(name + " run") };
        a.idle = new[] { Clip(name + " idle") };
        a.dead = Clip(name + " dead");
        return a;
    }

    static MoreGamesPage MoreGames(Transform parent, AdvertDisplay icon)
    {
        var page = Add<MoreGamesPage>("more games", parent);
        page.advertIcon = icon;
        page.anchor = Make("top left", page.transform, -6.4f, 3.6f).transform;
        page.holder = Make("holder", page.transform, 0, 1);
        page.holder.AddComponent<tk2dCameraAnchor>();
        page.bg = Add<tk2dSprite>("more games background", page.transform);
        page.gameObject.SetActive(false);
        return page;
    }

    static DynamicAds Adverts(string name, Transform parent, AdvertDisplay icon)
    {
        var ads = Add<DynamicAds>(name, parent, 5, -2);
        ads.advertIcon = icon;
        var defaultAd = Add<tk2dButton>("default ad", ads.transform);
        defaultAd.targetObject = ads.gameObject;
        defaultAd.messageName = "openDefaultLink";
        ads.defaultAd = defaultAd.gameObject;
        icon.defaultAds = ads.defaultAd;
        return ads;
    }

    static tk2dCamera UICamera()
    {
        var camera = Add<tk2dCamera>("UI camera", null, 0, 0, -10);
        var ui = camera.gameObject.AddComponent<Camera>();
        ui.orthographic = true;
        ui.orthographicSize = 3.6f;
        return camera;
    }

    static AdvertDisplay Icon()
    {
        var icon = Add<AdvertDisplay>("advert");
        Host.Prefab(icon.gameObject);
        return icon;
    }

    /// <summary>The game scene: main menu, game and sniper screens, the race camera, the sea, and
    /// the car and level as prefabs that "start game" creates.</summary>
    public static Main BuildGame()
    {
        Host.Clear();
        var main = Add<Main>("Main");
        main.menuTune = Add<AudioSource>("menu tune");
        Add<AVAdMob>("AdMob").interstitialID = "interstitial";
        Add<AVAppLovin>("AppLovin");

        main.UICam = UICamera();
        Transform uiRoot = main.UICam.transform;

        var menu = main.menuInterface = Add<menuInterfaces>("menu", uiRoot, 0, 0, 10);
        var background = menu.background = Make("background", menu.transform);
        background.AddComponent<screenStretch>().anchor = Make("top right", menu.transform, 6.4f, 3.6f).transform;
        menu.mainMenu = Make("main menu screen", menu.transform);
        Buttons(menu.mainMenu.transform, "start game", "Music", "tilt", "touch", "shareButton", "exit game");
        Add<MeshButton>("moreGames", menu.mainMenu.transform, 3, -2).message = "moreGames";
        main.muteBut = GameObject.Find("Music").AddComponent<tk2dSprite>();
        main.muteBut.SetSprite(10);
        var icon = Icon();
        menu.advertsPanel = Make("adverts panel", menu.transform);
        menu.dynamicAds = Adverts("icon advert", menu.advertsPanel.transform, icon);
        menu.exitGame = Make("exit dialog", menu.transform);
        Buttons(menu.exitGame.transform, "quitapp", "main menu");
        menu.moreGamesPage = MoreGames(menu.transform, icon);
        menu.counter = Add<starCounter>("star counter", menu.transform);

        main.gameScreen = Make("game screen", uiRoot, 0, 0, 10);
        Buttons(main.gameScreen.transform, "accel", "brake", "steer_left", "steer_right", "restart", "sniper mode", "main menu ads");
        Add<SteerTouch>("steering wheel", main.gameScreen.transform, -4.5f, -2.2f);
        Add<MapPointer>("map pointer", Make("minimap", main.gameScreen.transform, 5, 2.5f).transform);
        main.gameScreen.SetActive(false);

        var sniper = main.snipeScreen = Add<SniperInterface>("sniper screen", uiRoot, 0, 0, 10);
        Transform scope = sniper.transform;
        Buttons(scope, "zoomToggle", "shotFired", "drive mode");
        sniper.sniperSound = Add<AudioSource>("rifle", scope);
        sniper.fleshImpactSound = Add<AudioSource>("impact", scope);
        sniper.deerCountTarget = Make("deer progress", scope, -5, 3);
        sniper.deerKillTarget = Text("deer target", sniper.deerCountTarget.transform);
        sniper.deerKillCurrentTarget = Text("deer kills", sniper.deerCountTarget.transform);
        sniper.deerTargetArrow = Make("deer arrow", sniper.deerCountTarget.transform).transform;
        sniper.deerCountTotal = Text("deer total", scope);
        sniper.rabbitCountTarget = Make("rabbit progress", scope, -5, 2);
        sniper.rabbitKillTarget = Text("rabbit target", sniper.rabbitCountTarget.transform);
        sniper.rabbitKillCurrentTarget = Text("rabbit kills", sniper.rabbitCountTarget.transform);
        sniper.rabbitTargetArrow = Make("rabbit arrow", sniper.rabbitCountTarget.transform).transform;
        sniper.rabbitCountTotal = Text("rabbit total", scope);
        sniper.weaponUpgradeNotifText = Text("upgrade notice", scope);
        sniper.zoomText = Text("zoom", scope);
        sniper.gameObject.SetActive(false);

        main.rateScreen = Make("rate screen", uiRoot, 0, 0, 10);
        Buttons(main.rateScreen.transform, "yesRate", "noRate");

        main.raceCam = Add<Race_Camera>("race camera");
        main.raceCam.enabled = false;
        main.raceCam.gameObject.AddComponent<Camera>();
        main.raceCam.gameObject.AddComponent<Collider>();
        var view = main.raceCam.gameObject.AddComponent<GameCamera>();
        view.glow = main.raceCam.gameObject.AddComponent<GlowEffect>();
        view.audioFilter = main.raceCam.gameObject.AddComponent<AudioLowPassFilter>();
        view.underwater = Add<tk2dSprite>("underwater overlay", uiRoot, 0, 0, 5);
        view.waterDrop = Make("water drop");
        Host.Prefab(view.waterDrop);
        main.raceCam.gameObject.AddComponent<BloomShader>().bloomMaterial = new Material();

        main.sea = Add<seaHandler>("sea", null, 0, 0, 200);
        main.sea.gameObject.layer = 4;
        var water = main.sea.gameObject.AddComponent<Collider>();
        water.isTrigger = true;
        water.radius = 25;

        main.vehicle = Car();
        main.level = Level();
        return main;
    }

    static carController Car()
    {
        var car = Add<carController>("car");
        car.tag = "Player";
        car.canCrash = true;
        car.gameObject.AddComponent<Rigidbody>();
        car.gameObject.AddComponent<Collider>().radius = 1.5f;
        car.cameraAnchor = Make("camera anchor", car.transform, 0, 3, -7).transform;
        car.sniperCamera = Make("sniper camera", car.transform, 0, 0, 1);
        car.smoke = Make("smoke", car.transform, 0, 1, 1.5f);
        car.frontLightObject = Make("front lights", car.transform, 0, 0.5f, 2);
        car.brakeLightObject = Make("brake lights", car.transform, 0, 0.5f, -2);
        car.reverseLightObject = Make("reverse lights", car.transform, 0, 0.5f, -2);
        car.splash = Add<AudioSource>("splash", car.transform);
        var damage = Add<damageTransfer>("bumper", car.transform, 0, 0, 1.5f);
        damage.tag = "Player";
        damage.transferTarget = car;
        damage.gameObject.AddComponent<Collider>().radius = 2;
        Host.Prefab(car.gameObject);
        return car;
    }

    static GameObject Level()
    {
        var level = Add<LevelHandler>("level");
        Transform root = level.transform;
        level.animals = new[] { Animal("rabbit", 0, root, 0, 40), Animal("deer", 1, root, 8, 45) };
        var bird = Add<birdHandler>("bird", root, 6, 0, 70);
        bird.gameObject.AddComponent<Animation>();
        bird.audio = bird.gameObject.AddComponent<AudioSource>();
        bird.idle = new[] { Clip("bird idle") };
        bird.fly = Clip("bird fly");
        bird.flyInit = Clip("bird take-off", 0.5f);
        level.birds = new[] { bird };

        var crate = Body<destructable>("crate", root, 1, 0, 0, 90);
        crate.rigidbody.isKinematic = true;
        crate.gameObject.AddComponent<AudioSource>();

        var jump = Add<jumpCamera>("jump", root, 0, 0, 130);
        var trigger = jump.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.radius = 2;
        jump.cameraPos = Make("jump camera point", jump.transform, 15, 5, 0);
        jump.sun = Make("sun", root, 100, 100, 0);
        jump.eagle = Make("eagle", jump.transform, -30, 10, 0);
        jump.eagle.transform.LookAt(jump.transform.position);

        var rain = Add<rainHandler>("rain", root);
        rain.light = Add<Light>("lightning", root);
        rain.rainDrop = Make("raindrop");
        Host.Prefab(rain.rainDrop);

        Add<Light>("emergency light", root, -5, 3, 60).gameObject.AddComponent<emergencyLight>();
        Add<Renderer>("flicker lamp", root, 5, 3, 60).gameObject.AddComponent<lightFlicker>();
        Add<Projector>("flicker projector", root, 5, 3, 62).gameObject.AddComponent<projectorFlicker>();
        Add<facingCamera>("sign", root, -6, 2, 30);
        var wheel = Add<constantWheelTurn>("water wheel", root, -10, 1, 100);
        Add<RotationError>("wheel marker", root, -10, 3, 100).checker = wheel.transform;
        Host.Prefab(level.gameObject);
        return level.gameObject;
    }

    /// <summary>The ads demo scene: the icon advert, the More Games page and AppLovin's test buttons.</summary>
    public static demo BuildDemo()
    {
        Host.Clear();
        UICamera();
        var demo = Add<demo>("demo");
        var icon = Icon();
        demo.dynamicAds = Adverts("icon advert", demo.transform, icon);
        demo.moreGames = MoreGames(demo.transform, icon);
        var button = Add<tk2dButton>("more games button", demo.transform, 0, -3);
        button.targetObject = demo.gameObject;
        button.messageName = "moreGamesScreen";
        Add<AVAppLovin>("AppLovin").testMode = true;
        return demo;
    }

    /// <summary>Runs one typed command, then one frame (wait runs its own).</summary>
    public static void Do(string line)
    {
        string[] words = line.Trim().Split(' ');
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "tap": Send(rest, "OnMouseDown"); Send(rest, "OnMouseUp"); break;
            case "hold": Send(rest, "OnMouseDown"); break;
            case "release": Send(rest, "OnMouseUp"); break;
            case "key": Host.Keys.Add(Enum.Parse<KeyCode>(rest)); break;
            case "gui": Host.Click(rest); break;
            case "show": Show(); break;
            case "touch":
                float[] n = words.Skip(2).Select(float.Parse).ToArray();
                Host.Touches.Add(new Touch
                {
                    phase = Enum.Parse<TouchPhase>(words[1], true),
                    fingerId = (int)n[0],
                    position = new Vector2(n[1], n[2]),
                    deltaPosition = n.Length > 4 ? new Vector2(n[3], n[4]) : default,
                });
                break;
            case "wait":
                for (float t = float.Parse(rest); t > 0 && !Host.QuitAsked; t -= Host.FrameSeconds) Host.Step();
                return;
            default: throw new FormatException("unknown command: " + line);
        }
        Host.Step();
    }

    static void Send(string name, string message) =>
        (GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name)).SendMessage(message);

    static void Show()
    {
        foreach (var o in Host.Scene)
        {
            string text = o.GetComponent<tk2dTextMesh>() is tk2dTextMesh t ? " text \"" + t.text.Replace("\n", " ") + "\"" : "";
            string sprite = o.GetComponent<tk2dSprite>() is tk2dSprite s ? " sprite " + s.spriteId : "";
            string light = o.GetComponent<Light>() is Light l ? " intensity " + l.intensity.ToString("F2") : "";
            string renderer = o.GetComponent<Renderer>() is Renderer r ? " renderer " + (r.enabled ? "on" : "off") : "";
            string projector = o.GetComponent<Projector>() is Projector p ? " projector " + (p.enabled ? "on" : "off") : "";
            Console.WriteLine(o.name + " " + o.transform.position + " rotation " + o.transform.rotation.eulerAngles
                + text + sprite + light + renderer + projector);
        }
        Console.WriteLine("gui: " + string.Join(" | ", Host.GuiTexts));
        Console.WriteLine("time scale: " + Time.timeScale);
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "demo") Scenes.BuildDemo();
        else Scenes.BuildGame();
        Host.Step();
        string line;
        while (!Host.QuitAsked && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            try { Scenes.Do(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }
}
