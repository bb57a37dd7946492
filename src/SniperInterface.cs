/*
 * Drives the scoped sniper view: init swaps the chase camera for the sniper view, Update turns
 * touch drags into yaw and pitch, and exit restores the camera. Update also adds decaying recoil,
 * eases the camera's field of view toward the zoom level and moves the race camera toward the
 * car's sniper mount. Deer kills unlock extra zoom steps in toggleZoom and rabbit kills shrink
 * recoil in fire. Both kill counts are loaded from PlayerPrefs in Start and saved on each kill.
 * The on-screen progress bars are rebuilt after each change.
 */
using UnityEngine;

public class SniperInterface : MonoBehaviour 
{
	/// <summary>
	/// Cooldown in seconds; fire sets it to 2.7 and Update lowers it every frame, so a shot is
	/// possible only once it reaches zero or below.
	/// </summary>
	private float fireRate; 

	private Vector3 euler = Vector3.zero;
	/// <summary>
	/// Finger that steers the aim; -1 means no finger is tracked and the next touch to begin takes
	/// over.
	/// </summary>
	private int touchID = -1;
	private float rotateHori, rotateVert;

	public int zoomState;

	private float targetFOV = 60;
	/// <summary>
	/// Aim sensitivity that scales each drag; toggleZoom lowers it as the zoom narrows so aiming
	/// stays steady.
	/// </summary>
	private float aimAlter = 1;
	/// <summary>
	/// Recoil offsets added to the aim angles; fire sets them and Update shrinks them each frame.
	/// </summary>
	private float recoilY, recoilX;

	public AudioSource sniperSound;
	public AudioSource fleshImpactSound;

	public GameObject deerCountTarget,rabbitCountTarget;
	public tk2dTextMesh deerCountTotal,deerKillTarget,deerKillCurrentTarget;
	public Transform deerTargetArrow;
	public tk2dTextMesh rabbitCountTotal,rabbitKillTarget,rabbitKillCurrentTarget, weaponUpgradeNotifText;
	public Transform rabbitTargetArrow;
	public tk2dTextMesh zoomText;

	/// <summary>
	/// Kill thresholds for the two upgrade stages; toggleZoom, fire, kill and the progress bars all
	/// compare against them.
	/// </summary>
	private int deerTarget1 = 5;
	private int deerTarget2 = 50;
	private int rabbitTarget1 = 5;
	private int rabbitTarget2 = 50;

	private int deerKilled, rabbitKilled;

	private float upgradeShowTime;

	void Start ()
	{
		deerKilled = PlayerPrefs.GetInt("deerKilled",0);
		rabbitKilled = PlayerPrefs.GetInt("rabbitKilled",0);

		weaponUpgradeNotifText.gameObject.SetActive(false);

		updateDeerCount();
		updateRabbitCount();

	}

	private void updateDeerCount()
	{
		deerCountTarget.SetActive(false);
		deerCountTotal.gameObject.SetActive(false);

		// The arrow x is progress from 0 to 1 within the current stage, e.g. 20 deer gives
		// (20-5)/(50-5) ≈ 0.33 toward the second target. Past the second target only the total is
		// shown.
		if(deerKilled <= deerTarget2)
		{
			if(deerKilled <= deerTarget1)
			{
				deerKillTarget.text = deerTarget1.ToString()+" [+zoom]";
				deerTargetArrow.localPosition = new Vector3((float)deerKilled/deerTarget1,-0.43f,0f);
			}
			else
			{
				deerKillTarget.text = deerTarget2.ToString()+" [+zoom]";
				deerTargetArrow.localPosition = new Vector3((float)(deerKilled - deerTarget1)/(deerTarget2 - deerTarget1),-0.43f,0f);
			}

			deerKillCurrentTarget.text =  deerKilled.ToString();
			deerCountTarget.SetActive(true);
		}
		else
		{
			deerCountTotal.text = deerKilled.ToString();
			deerCountTotal.gameObject.SetActive(true);
		}
	}
	private void updateRabbitCount()
	{
		rabbitCountTarget.SetActive(false);
		rabbitCountTotal.gameObject.SetActive(false);
		
		if(rabbitKilled <= rabbitTarget2)
		{
			if(rabbitKilled <= rabbitTarget1)
			{
				rabbitKillTarget.text = rabbitTarget1.ToString()+" [+accuracy]";
				rabbitTargetArrow.localPosition = new Vector3((float)rabbitKilled/rabbitTarget1,-0.43f,0f);
			}
			else
			{
				rabbitKillTarget.text = rabbitTarget2.ToString()+" [+accuracy]";
				rabbitTargetArrow.localPosition = new Vector3((float)(rabbitKilled - rabbitTarget1)/(rabbitTarget2 - rabbitTarget1),-0.43f,0f);
			}
			
			rabbitKillCurrentTarget.text = rabbitKilled.ToString();
			rabbitCountTarget.SetActive(true);
		}
		else
		{
			rabbitCountTotal.text = rabbitKilled.ToString();
			rabbitCountTotal.gameObject.SetActive(true);
		}
	}

	public void init()
	{
		// Runs only while the race camera is active, so a second call during sniping does not
		// reset the aim.
		if(Main.instance.raceCam.enabled)
		{
			rotateHori = rotateVert = 0;
			
			zoomState = 0;
			
			targetFOV = 60f;
			aimAlter = 10f;
			Main.instance.raceCam.camera.fieldOfView = 60f;
			
			Main.instance.gameScreen.SetActive(false);
			Main.instance.raceCam.enabled = false;

			gameObject.SetActive(true);

			touchID = -1;
		}
	}

	public void exit()
	{
		recoilX = recoilY = 0;
		Main.instance.raceCam.camera.fieldOfView = 60f;
		
		Main.instance.gameScreen.SetActive(true);
		Main.instance.raceCam.enabled = true;
		gameObject.SetActive(false);
	}

	public void toggleZoom()
	{
		int max = 2;

		// The number of zoom states grows with deer kills, e.g. 7 kills gives max 3, so zoomState
		// cycles 0, 1, 2, 0.
		if(deerKilled >= deerTarget2)
			max = 4;
		else if(deerKilled >= deerTarget1)
			max = 3;

		zoomState = (zoomState + 1) % max;

		switch(zoomState)
		{
		case 0:
			targetFOV = 60;
			aimAlter = 30f;
			break;
		case 1:
			targetFOV = 30;
			aimAlter = 10f;
			break;
		case 2:
			targetFOV = 10;
			aimAlter = 3f;
			break;
		case 3:
			targetFOV = 4;
			aimAlter = 1f;
			break;
		}
	}

	public void kill(int animalID)
	{
		switch(animalID)
		{
		case Animal.RABBIT:
			rabbitKilled += 1;
			// The notice appears only on the exact kill that reaches a threshold and is hidden by
			// Update after 4 seconds.
			if(rabbitKilled == rabbitTarget1)
			{
				upgradeShowTime = 4;
				Main.instance.registerPress ("showRate");
				weaponUpgradeNotifText.text = "Weapon Upgraded\nAccuracy";
				weaponUpgradeNotifText.gameObject.SetActive(true);
			}
			else if(rabbitKilled == rabbitTarget2)
			{
				upgradeShowTime = 4;
				weaponUpgradeNotifText.text = "Weapon Upgraded\nAccuracy";
				weaponUpgradeNotifText.gameObject.SetActive(true);
			}
			PlayerPrefs.SetInt("rabbitKilled",rabbitKilled);
			updateRabbitCount();
			break;
		case Animal.DEER:
			deerKilled += 1;
			if(deerKilled == deerTarget1)
			{
				upgradeShowTime = 4;
				weaponUpgradeNotifText.text = "Weapon Upgraded\nZoom";
				weaponUpgradeNotifText.gameObject.SetActive(true);

			}
			else if(deerKilled == deerTarget2)
			{
				upgradeShowTime = 4;
				weaponUpgradeNotifText.text = "Weapon Upgraded\nZoom";
				weaponUpgradeNotifText.gameObject.SetActive(true);
			}
			PlayerPrefs.SetInt("deerKilled",deerKilled);
			updateDeerCount();
			break;
		}
		
		// Saves at once so both counts survive the app being closed.
		PlayerPrefs.Save();

		// Fires once, on the very first kill of any animal across saved progress.
		if(deerKilled + rabbitKilled == 1)
			Main.instance.registerPress ("showRate");
	}

	public void fire()
	{
		if(fireRate <= 0)
		{
			// Every animal tests itself for a hit, and every bird takes flight at the sound of
			// each shot.
			for(int i = 0; i < Main.instance.currentLevel.animals.Length; i++)
			{
				Main.instance.currentLevel.animals[i].checkHit();
			}

			for(int i = 0; i < Main.instance.currentLevel.birds.Length; i++)
			{
				Main.instance.currentLevel.birds[i].initFly();
			}

			float modifier = 1f;

			// With 5 to 49 rabbits the integer range 20 to 29 becomes a kick of 10 to 14.5
			// degrees.
			if(rabbitKilled >= rabbitTarget2)
				modifier = 0.1f;
			else if(rabbitKilled >= rabbitTarget1)
				modifier = 0.5f;

			recoilY = Random.Range(20,30) * modifier;
			recoilX = Random.Range(-10,10) * modifier;

			sniperSound.Play();
			fireRate = 2.7f;
		}
	}
	
	void Update () 
	{
		int touchCount = Input.touchCount;

		if(touchCount == 0)
			touchID = -1;
		else
		{
			// Walks the touches from last to first; only the tracked finger's moves change the
			// aim.
			while(touchCount > 0)
			{
				touchCount--;
				Touch t = Input.touches[touchCount];

				switch(t.phase)
				{
				case TouchPhase.Began:
					if(touchID == -1)
					{
						touchID = t.fingerId;
					}

					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if(t.fingerId == touchID)
					{
						touchID = -1;
					}
					break;
				case TouchPhase.Moved:
					if(t.fingerId == touchID)
					{
						rotateHori += aimAlter * t.deltaPosition.x * Time.deltaTime;
						// Pitch is held between -80 and 20 degrees.
						rotateVert = Mathf.Clamp(rotateVert - (aimAlter * t.deltaPosition.y * Time.deltaTime), -80, 20);
					}
					break;
				}
			}
		}

		if(upgradeShowTime > 0)
		{
			upgradeShowTime -= Time.deltaTime;
			if(upgradeShowTime <= 0)
				weaponUpgradeNotifText.gameObject.SetActive(false);
		}
				
		// Recoil is taken from the pitch and added to the yaw, so a shot throws the view off the
		// aim point until it decays.
		euler.x = rotateVert - recoilY;
		euler.y = rotateHori + recoilX;

		// Shrinks recoil per frame rather than per second, e.g. 25 falls to about 8.7 after 10
		// frames.
		recoilY *= 0.9f;
		recoilX *= 0.9f;

		fireRate -= Time.deltaTime;

		// The field of view moves 300 degrees per second, so a zoom from 60 to 4 takes about 0.19
		// seconds.
		Main.instance.raceCam.camera.fieldOfView = Mathf.MoveTowards(Main.instance.raceCam.camera.fieldOfView, targetFOV, 300 * Time.deltaTime);
		Main.instance.carControl.sniperCamera.transform.localRotation  = Quaternion.Euler(euler);
		// The race camera eases toward the sniper mount rather than jumping, at 10 for position
		// and 4 for rotation per second of frame time.
		Main.instance.raceCam.transform.position = Vector3.Lerp(Main.instance.raceCam.transform.position, Main.instance.carControl.sniperCamera.transform.position, 10 * Time.deltaTime);
		Main.instance.raceCam.transform.rotation = Quaternion.Lerp(Main.instance.raceCam.transform.rotation, Main.instance.carControl.sniperCamera.transform.rotation, 4 * Time.deltaTime);

	}
}
