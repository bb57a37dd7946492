/*
 * Runs a bird that waits at its spot, takes off when initFly is called or the car comes within 10
 * units, then flies forward. While the take-off clip plays it moves at 8 units per second, then it
 * switches to the fly loop at 15 units per second for 20 seconds. Afterwards it resets to its
 * start pose with a random idle clip, but only once the car is at least 50 units from that spot.
 */
using UnityEngine;

public class birdHandler : MonoBehaviour 
{
	private Vector3 initPos;
	private Quaternion initRot;

	private bool isRun;
	private float flyTimer;

	private bool isGrounded = true;

	public AnimationClip[] idle;
	public AnimationClip fly, flyInit;

	public AudioSource audio;

	// Use this for initialization
	void Start () 
	{
		initPos = transform.position;
		initRot = transform.rotation;
	}

	public void initFly()
	{
		// Ignored while already flying, so repeated shots do not restart the take-off.
		if(!isRun)
		{
			animation.clip = flyInit;
			animation.Play();
			isGrounded = true;

			isRun = true;

			flyTimer = 0;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 distance = transform.position - Main.instance.carControl.transform.position;
		
		if(isRun)
		{			
			if(isGrounded)
			{
				// The end of the take-off clip switches the bird to the fly loop, tilts it
				// slightly upward and plays the flap sound.
				if(animation.isPlaying == false)
				{
					audio.Play();
					transform.LookAt(transform.position + transform.forward + transform.up * 0.3f);
					animation.clip = fly;
					animation.Play();				
					isGrounded = false;
				}
				else
				{
					transform.position = transform.position + transform.forward * 8 * Time.deltaTime;
				}
			}
			else
			{
				if(flyTimer >= 20)
				{
					// The reset waits until the car is 50 units or more away from the start point.
					if((initPos - Main.instance.carControl.transform.position).magnitude >= 50)
					{
						transform.position = initPos;
						transform.rotation = initRot;
						animation.clip = idle[Random.Range(0,idle.Length)];
						animation.Play();
						isRun = false;
					}
				}
				else
				{
					flyTimer += Time.deltaTime;
					transform.position = transform.position + transform.forward * 15 * Time.deltaTime;
				}
			}
		}
		else if(distance.magnitude <= 10)
		{
			initFly();
		}
	}
}
