/*
 * Feeds player input into the kit's car controller base each frame and tracks crashes, water and
 * lights. Buttons set steer, accel and brake flags, which Update maps to throttle or brake
 * depending on the gear before base.Update runs. Collisions forwarded through checkImpact lower
 * the health from 2, and at zero the car can show smoke. Start registers the car as
 * Main.instance.carControl and as the race camera's target.
 */
using UnityEngine;
using RacingGameKit.RGKCar.CarControllers;

[RequireComponent(typeof(RacingGameKit.RGKCar.RGKCar_Engine))]
public class carController : RGKCar_C2_ControllerControllerBase
{
	public bool useAcceleroMeter;
	
	public GameObject smoke;
	
	public GameObject frontLightObject, brakeLightObject, reverseLightObject;

	public RacingGameKit.RGKCar.RGKCar_Wheel backWheelR,backWheelL;


	public AudioSource splash;
	/// <summary>
	/// True while inside a trigger on layer 4, Unity's built-in Water layer.
	/// </summary>
	bool underwater = false;
	
	public Transform cameraAnchor;
	
	public GameObject sniperCamera;
	
	public float speed;
	
	private int health;
	
	public bool enableInput = true;
	
	public bool canCrash;
	
	private bool accelMode = false;
	private bool brakeMode = false;
	
	private bool steerLeft = false;
	private bool steerRight = false;

	private float steerCurrent;

	/// <summary>
	/// Two impacts bring getHealth from 1 to 0.
	/// </summary>
	private int maxHealth = 2;

	private float rainBrakeAlter = 1;
	
	// Use this for initialization
	void Start () 
	{	
		base.Start();
		health = maxHealth;
		Main.instance.raceCam.target = cameraAnchor;
		
		Main.instance.raceCam.transform.position = cameraAnchor.transform.position + Vector3.up * 5;
		Main.instance.carControl = this;
		smoke.SetActive(false);
	}
	
	void Awake () 
	{

	}

	public void setSteerLeft(bool value)
	{
		steerLeft = value;
	}

	public void setSteerRight(bool value)
	{
		steerRight = value;
	}

	public void setBrake(bool value)
	{
		brakeMode = value;
	}

	public void setAccel(bool value)
	{
		accelMode = value;
	}
	
	public void OnCollisionExit(Collision col)
	{
		// The high angular drag after leaving contact damps spinning, and it is lowered again on
		// the next contact.
		rigidbody.angularDrag = 10;
	}
	
	public void OnCollisionEnter(Collision col)
	{
		rigidbody.angularDrag = 0.05f;
	}
	
	public void OnCollisionStay(Collision col)
	{



	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.gameObject.layer == 4)
		{
			// The splash plays only on a change of state, so overlapping water triggers do not
			// repeat it.
			if(underwater == false)
			{
				splash.Play();
			}

			underwater = true;
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		if (other.gameObject.layer == 4)
		{
			if(underwater == true)
			{
				splash.Play();
			}

			underwater = false;
		}
	}



	public void checkImpact(Collision col)
	{
		// Once health reaches zero further impacts are ignored. An obstacle counts only when
		// canCrash is set.
		if(health > 0)
		{
			if(col.gameObject.tag == "Human")
			{
				initGameOver(false);
			}
			else if(canCrash && col.gameObject.tag == "Obstacle")
			{
				initGameOver(true);
			}
		}
	}

	
	private float prevSpeed;
	
	private bool isCollision;
	
	private void initGameOver(bool smoking)
	{
		
		health--;
		// Records the speed just before the crash; isCollision stops Update overwriting it on the
		// next frame.
		prevSpeed = rigidbody.velocity.magnitude;
		isCollision = true;	
		
		if(health <= 0)
		{
			smoke.SetActive(smoking);
		}
	}
	
	public void stopCar()
	{
		enableInput = false;
		throttleInput = 0;
		brake = 1;
		handbrake = 1;
		ThrottlePressed = false;
		BrakePressed = true;
		rigidbody.drag = 10000;
		
	}
	
	public float getHealth()
	{
		return (float)health / maxHealth;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Flags are cleared every frame, so each input must be held to take effect.
		BrakePressed = false;
		ThrottlePressed = false;
		
		handbrake = 0;
		
		if(enableInput)
		{
			if(brakeMode)
			{
				// In reverse or neutral the brake button drives the car, while in a forward gear
				// it brakes with the handbrake.
				if(CarEngine.CurrentGear <= 0)
					ThrottlePressed = true;
				else
				{
					BrakePressed = true;
					handbrake = 1;
				}
			}
			else if(accelMode)
			{
				// Forward gears accelerate. Otherwise the accel button brakes and applies the
				// handbrake.
				if(CarEngine.CurrentGear > 0)
					ThrottlePressed = true;
				else
				{
					BrakePressed = true;
					handbrake = 1;
				}
			}
		}
		
		// Both values are scaled by 1, which leaves them unchanged.
		brake *= rainBrakeAlter;

		handbrake *= rainBrakeAlter;
		
		if(isCollision)
			isCollision = false; 
		else
			prevSpeed = rigidbody.velocity.magnitude;
		
		
		speed = CarEngine.SpeedAsKM;
		
		reverseLightObject.SetActive(isReverseLightsOn);
		brakeLightObject.SetActive(isBrakeLightsOn);

		if(underwater)
		{
			Vector3 v = rigidbody.velocity;
			// In water the fall speed is capped at 5 units per second.
			v.y = Mathf.Max(v.y, -5);
			rigidbody.velocity = v;
		}

		// Runs last, so the base controller sees this frame's flags.
		base.Update();
	}
}
