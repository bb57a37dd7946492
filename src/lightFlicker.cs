using UnityEngine;

/// <summary>
/// Blinks the renderer on and off every delay seconds.
/// </summary>
public class lightFlicker : MonoBehaviour {

	private float timer;

	public bool state = true;

	public float delay = 0.3f;
	// Use this for initialization
	void Start ()
	{
		timer = delay;
		renderer.enabled = state;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(timer <= 0)
		{
			state = !state;
			renderer.enabled = state;
			timer = delay;
		}
		else
			timer -= Time.deltaTime;
	}
}
