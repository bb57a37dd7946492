/*
 * Acts as the central coordinator for the game. UI buttons send string IDs to registerPress,
 * registerDown and registerUp, which switch screens, create or reset the car and level, drive the
 * sniper screen and pass held buttons on to carControl. Awake publishes the static instance; Start
 * then starts the ad services, logs two alarm times and opens the main menu. Code requests an
 * interstitial by setting showAdvertNow, and Update consumes the flag, so requests made within one
 * frame show one ad.
 */
using System;
using UnityEngine;

public class Main : MonoBehaviour {

	public seaHandler sea;
	public carController vehicle;
	public GameObject gameScreen;
    public SniperInterface snipeScreen;
	public menuInterfaces menuInterface;
	public GameObject level;
    public GameObject rateScreen;
	public static Main instance;
	public bool useAccelerometer;
	public tk2dCamera UICam;
	public LevelHandler currentLevel;
	public carController carControl;
	public RacingGameKit.Race_Camera raceCam;

	public AudioSource menuTune;
	public tk2dSprite muteBut;
    private AudioSource currentMusic;
	private bool isMusic = true;

	public bool showAdvertNow;
	private bool adCountDown;
	private float advertDelay = 2;
	private float adTimer = 15;
	/// <summary>
	/// This stays true until the first start game; before that, this class has not created the car
	/// or the level.
	/// </summary>
	private bool init = true;
	// Use this for initialization
	void Start () {
        currentMusic = menuTune;
        InHouseAds.instance.GetXMLFromServer();

        AVAdMob.instance.init();

        registerDailyAlarm();
        registerWeekendAlarm();

        rateScreen.SetActive(false);
        registerPress("main menu");
	}

    private void registerDailyAlarm()
    {
        DateTime alarm = DateTime.Now;
        alarm = alarm.AddDays(1);
        // Stripping minutes and seconds gives the start of the same hour tomorrow: 14:37:22 today
        // becomes 14:00:00 tomorrow, keeping any milliseconds.
        alarm = alarm.AddMinutes(-alarm.Minute);
        alarm = alarm.AddSeconds(-alarm.Second);
        
        Debug.Log("daily alarm: " + alarm);
        long delayInSeconds = ((alarm.Ticks - System.DateTime.Now.Ticks) / TimeSpan.TicksPerSecond);
    }

    private void registerWeekendAlarm()
    {
        DateTime alarm = DateTime.Now;

        int daysToAdd = 0;
        if (alarm.DayOfWeek == DayOfWeek.Monday)
        {
            daysToAdd = 5;
        }
        if (alarm.DayOfWeek == DayOfWeek.Tuesday)
        {
            daysToAdd = 4;
        }
        if (alarm.DayOfWeek == DayOfWeek.Wednesday)
        {
            daysToAdd = 3;
        }
        if (alarm.DayOfWeek == DayOfWeek.Thursday)
        {
            daysToAdd = 2;
        }
        if (alarm.DayOfWeek == DayOfWeek.Friday)
        {
            daysToAdd = 1;
        }
        if (alarm.DayOfWeek == DayOfWeek.Saturday)
        {
            // Saturday waits a full week, and every other day counts forward to the coming
            // Saturday; Wednesday, for example, adds 3.
            daysToAdd = 7;
        }
        if (alarm.DayOfWeek == DayOfWeek.Sunday)
        {
            daysToAdd = 6;
        }
        alarm = alarm.AddDays(daysToAdd);
        // The time then moves to 18:00 on that day, so Wednesday 10:15 becomes Saturday 18:00.
        alarm = alarm.AddHours(18 - alarm.Hour);
        alarm = alarm.AddMinutes(-alarm.Minute);
        alarm = alarm.AddSeconds(-alarm.Second);
        
        Debug.Log("weekend alarm: " + alarm);
        long delayInSeconds = ((alarm.Ticks - System.DateTime.Now.Ticks) / TimeSpan.TicksPerSecond);
    }

    void Awake()
    {
        instance = this;
    }

	public void swapMusic(AudioSource music)
	{

        // Choosing the current track again only restarts it if it has stopped. Switching tracks
        // stops the old source before the new one plays.
        if (currentMusic == music) {
            if (!currentMusic.isPlaying)
            {
                currentMusic.Play();
            }
            return;
        }
        currentMusic.Stop();
        currentMusic = music;
        music.Play();
	}
	
	public void registerPress(string buttonID)
	{
		switch(buttonID)
		{
		// The ads variants set showAdvertNow and then run their plain counterpart by recursion.
		case "start game ads":
            showAdvertNow = true;
			registerPress("start game");
			break;
		case "main menu ads":
            showAdvertNow = true;
			registerPress("main menu");
			break;
		case "main menu":
			// On the first visit carControl may still be unset, so only later visits deactivate
			// it.
			if(!init)
			{
				carControl.gameObject.SetActive (false);
			}
			snipeScreen.gameObject.SetActive(false);
			gameScreen.SetActive(false);
			menuInterface.setupMenu(menuInterfaces.MAIN_MENU);
			break;
        case "zoomToggle":
            snipeScreen.toggleZoom();
            break;
        case "shotFired":
            snipeScreen.fire();
            break;
        case "sniper mode":
            snipeScreen.init();
            break;
        case "drive mode":
            snipeScreen.exit();
            break;
		case "start game":
			adCountDown = true;
            // adTimer holds an absolute time: 180 seconds past the current time since level load.
            adTimer = Time.timeSinceLevelLoad + 180;
			menuInterface.gameObject.SetActive(false);
			if(init)
			{
				// A car already assigned in the scene is reused rather than instantiating the
				// prefab.
				if(carControl == null)
				{
                    carControl = (carController)Instantiate(vehicle);
				}
                Instantiate(level);
				init = false;
			}
			else
			{
				carControl.gameObject.SetActive(true);
			}
			raceCam.enabled = true;
            snipeScreen.gameObject.SetActive(false);
			gameScreen.SetActive(true);
			break;
		case "restart":
            snipeScreen.gameObject.SetActive(false);
			sea.fallUnder = false;
			raceCam.enabled = false;
			// The camera is disabled while the old car is destroyed and a fresh copy is made. It
			// is then pointed at the new car's cameraAnchor before being enabled again.
			Destroy(carControl.gameObject);
			carControl = (carController)Instantiate(vehicle);
            raceCam.target = carControl.cameraAnchor;
            raceCam.enabled = true;
			break;
        case "Music":
            isMusic = !isMusic;
            if (isMusic)
            {
                muteBut.SetSprite(10);
                menuTune.Play();
            }
            else
            {
                muteBut.SetSprite(12);
                menuTune.Stop();
            }
            break;
		case "moreGames":
			menuInterface.moreGamesPage.init();
			break;
		case "tilt":
			useAccelerometer = true;
			registerPress("level select");
			break;
		case "touch":
			useAccelerometer = false;
			registerPress("level select");
			break;
		case "exit game":
			showAdvertNow = true;
			menuInterface.setupMenu(menuInterfaces.EXITGAME);
			break;
		case "screenshot":
			break;
		case "toggleMap":
			break;
		case "quitapp":
			Application.Quit();
			break;
        case "showRate":
            snipeScreen.exit();
            gameScreen.SetActive(false);
            rateScreen.SetActive(true);
            break;
        case "yesRate":
			Application.OpenURL ("market://details?id=com.evratro.sniperhunter4x4");
            // After opening the store page, running noRate restores the game screen and hides the
            // rate screen.
            registerPress("noRate");
            break;
        case "noRate":
            gameScreen.SetActive(true);
            rateScreen.SetActive(false);
            break;
		case "shareButton":
			AVAndroidInterface.sendTextMessage ("Check out this game I think you will LOVE it! 'Sniper Hunter 4x4'\nhttps://play.google.com/store/apps/details?id=com.evratro.sniperhunter4x4");
			break;
		}

	}
	
	public void registerUp(string buttonID)
	{
		switch(buttonID)
		{
		case "accel":
			carControl.setAccel(false);
			break;
		case "brake":
			carControl.setBrake(false);
			break;
		case "steer_left":
			carControl.setSteerLeft(false);
			break;
		case "steer_right":
			carControl.setSteerRight(false);
			break;
		}
	}

	public void registerDown(string buttonID)
	{
		switch(buttonID)
		{
		// Each down event turns on a car control, and registerUp turns it off with the same ID, so
		// a control stays on from its down event until its matching up event.
		case "accel":
			carControl.setAccel(true);
			break;
		case "brake":
			carControl.setBrake(true);
			break;
		case "steer_left":
			carControl.setSteerLeft(true);
			break;
		case "steer_right":
			carControl.setSteerRight(true);
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		if (showAdvertNow) {
			AVAdMob.instance.showInterstitial();
			showAdvertNow = false;
		}
	}
}
