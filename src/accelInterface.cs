/*
 * Positions a throttle slider pointer and writes throttle or brake to the car controller from the
 * touch height. Pressing above the slider's centre accelerates and pressing below brakes, with the
 * two swapped in gear 0.
 */
using UnityEngine;

public class accelInterface : MonoBehaviour 
{
	public GameObject pointer;
	// Use this for initialization
	void Start () 
	{

	}

	public void init()
	{
		gameObject.SetActive(true);

		float accel = AdvanceCarController.instance.throttleInput;
		
		pointer.transform.localPosition = new Vector3(0, accel * 1.5f, -1f);
	}

	public void updateTouch (Vector3 pos)
	{
		// The offset is clamped to ±1 and drawn 1.5 times larger on the pointer.
		float z = Mathf.Clamp(pos.y - transform.position.y, -1f, 1f);

		pointer.transform.localPosition = new Vector3(0, z * 1.5f, -1f);

		bool throttle = false;
		bool brake = true;

		if(z > 0)
		{
			throttle = true;
			brake = false;
		}

		// In gear 0 the meanings swap, so pressing below the centre sets the throttle flag
		// instead.
		if(AdvanceCarController.instance.CarEngine.CurrentGear == 0)
		{
			throttle = !throttle;
			brake = !brake;
		}

		AdvanceCarController.instance.ThrottlePressed = throttle;
		AdvanceCarController.instance.BrakePressed = brake;
		AdvanceCarController.instance.throttleInput = z;

	}

	// Update is called once per frame
	void Update ()
	{
	}
}
