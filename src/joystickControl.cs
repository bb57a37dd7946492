using UnityEngine;

/// <summary>
/// Turns itself off at start, so Update never runs.
/// </summary>
public class joystickControl : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		enabled = false;
	}

	private float prevX;
	private float prevY;
	
	private bool ButtonSquare, ButtonTriangle, ButtonCircle, ButtonX;

	private string joystickName;
	private bool haveJoystick = false;
	// Update is called once per frame
	void Update () 
	{
	}
}
