/*
 * Turns one finger circling a steering wheel graphic into the car's steer value. A touch that
 * starts within half the screen width of the wheel's screen position is tracked. Its angle
 * relative to the starting angle is accumulated, with wrap-around, into a rotation capped at ±450
 * degrees. Once the finger lifts, the rotation springs back to zero. The smoothed rotation turns
 * the graphic and is written to carControl.steer as a value from -1 to 1.
 */
using UnityEngine;

public class SteerTouch : MonoBehaviour 
{
	private int fingerID = -1;

	private Vector2 pos;
	private float targetAngle = 0;
	private float prevAngle = 0;
	private float currentAngle = 0;
	private float totalRotation;
	private float targetRotation;

	private float prevZ;

	private float maxRotation = 450;
	/// <summary>
	/// Holds Screen.width until Start halves it to a grab radius of half the screen width.
	/// </summary>
	private float distance = Screen.width;

	void Start () 
	{
		distance *= 0.5f;
		Vector3 p = Main.instance.UICam.ScreenCamera.WorldToScreenPoint(transform.position);
		pos = new Vector2(p.x, p.y);
	}

	void Update () 
	{
		int touchCount = Input.touchCount;

		if(touchCount == 0)
		{
			fingerID = -1;
			targetAngle = 0;
		}
		else
		{
			while(touchCount > 0)
			{
				touchCount--;
				Touch t = Input.touches[touchCount];
				

				switch(t.phase)
				{
				case TouchPhase.Began:
					if(fingerID == -1)
					{
						Vector2 d = t.position - pos;

						if(d.magnitude < distance)
						{
							fingerID = t.fingerId;
							// Reference angle in radians; later moves are measured relative to it.
							prevAngle = Mathf.Atan2(t.position.y - pos.y, t.position.x - pos.x);
						}
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if(fingerID == t.fingerId)
					{
						fingerID = -1;
						targetAngle = 0;
					}
					break;
				case TouchPhase.Moved:
					if(fingerID == t.fingerId)
						targetAngle = Mathf.Atan2(t.position.y - pos.y, t.position.x - pos.x) - prevAngle;
					break;
				}
			}
		}
		
		if(fingerID == -1)
		{
			prevZ = 0;
			// Without a finger the wheel returns to centre by up to 15 degrees per frame.
			totalRotation = Mathf.MoveTowards(totalRotation, 0, 15f);
		}
		else
		{
			float angle = targetAngle * 180 / Mathf.PI;
			// Wraps the frame's change across ±180, e.g. prevZ 170 and angle -175 give 345, which
			// becomes -15, so crossing the atan2 seam does not spin the wheel.
			float deltaCheck = prevZ - angle;
			
			if(deltaCheck >= 180)
				deltaCheck -= 360;
			else if(deltaCheck <= -180)
				deltaCheck += 360;
			
			prevZ = angle;
			
			totalRotation = Mathf.Clamp(totalRotation - deltaCheck, -maxRotation, maxRotation);
		}
		
		// Closes 54% of the remaining gap each frame to smooth the displayed rotation.
		targetRotation = Mathf.Lerp(targetRotation, totalRotation, 0.54f);
		
		Quaternion target = Quaternion.Euler( Vector3.forward * targetRotation);
		
		transform.rotation = target;
		
		if(Main.instance.carControl != null)
		{
			// Negated so that the sign matches the car's steering; ±450 degrees maps to ∓1.
			Main.instance.carControl.steer = -targetRotation / maxRotation;
		}
	}
}
