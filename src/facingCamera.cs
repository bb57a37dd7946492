using UnityEngine;

/// <summary>
/// Turns this object to face the race camera every frame.
/// </summary>
public class facingCamera : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.LookAt(Main.instance.raceCam.transform.position);
	}
}
