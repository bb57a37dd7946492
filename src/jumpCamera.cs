/*
 * A trigger that, when the player enters, slows time to half speed for 2 seconds. It also leaves
 * the sniper view and holds the race camera at a fixed point looking at the car while an eagle
 * flies past. The timer then restores normal time, the camera and both colliders.
 */
using UnityEngine;

public class jumpCamera : MonoBehaviour 
{
	public GameObject cameraPos;
	public GameObject sun, eagle;

	float camTimer;

	Vector3 eagleInit;
	// Use this for initialization
	void Start () 
	{
		eagle.SetActive(false);

		eagleInit = eagle.transform.position;

		sun.transform.LookAt(transform.position);
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			camTimer = 2;
			// The countdown below uses scaled delta time, so 2 seconds runs about 4 real seconds
			// at half speed.
			Time.timeScale = 0.5f;
			
			eagle.SetActive(true);
			eagle.transform.position = eagleInit;
			
			Main.instance.snipeScreen.exit();
			Main.instance.raceCam.enabled = false;
			Main.instance.raceCam.collider.enabled = false;
			// The trigger is disabled so it cannot fire again during the sequence.
			collider.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(camTimer > 0)
		{
			camTimer -= Time.deltaTime;
			
			// The camera is set by hand on every frame of the countdown while the race camera
			// script is off.
			if(camTimer <= 0)
			{				
				Time.timeScale = 1;
				eagle.SetActive(false);
				collider.enabled = true;
				Main.instance.raceCam.collider.enabled = true;
				Main.instance.raceCam.enabled = true;
			}
			else
			{
				
				eagle.transform.position += eagle.transform.forward * 30 * Time.deltaTime;
				
				Main.instance.raceCam.transform.position = cameraPos.transform.position;
				Main.instance.raceCam.transform.LookAt(Main.instance.carControl.transform.position);
				
			}
		}
	}
}
