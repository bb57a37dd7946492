/*
 * Alternates a light between two intensities every delay seconds. The first switch comes after
 * initialTimer seconds, which allows several lights to be staggered.
 */
using UnityEngine;

public class emergencyLight : MonoBehaviour 
{
	public float initialTimer;
	private float timer;

	private Light light;

	public float delay = 0.3f;
	public float offIntensity = 0.2f;
	public float onIntensity = 1;
	public bool isOn = true;
	
	// Use this for initialization
	void Start () 
	{
		timer = initialTimer;
		light = GetComponent<Light>();
		updateLightState();
	}

	private void updateLightState()
	{
		if(isOn)
		{
			light.intensity = onIntensity;
		}
		else
		{
			light.intensity = offIntensity;
		}

		// Flipped after applying, so isOn names the state to apply next, not the current one.
		isOn = !isOn;
	}


	// Update is called once per frame
	void Update () 
	{
		if(timer <= 0)
		{
			updateLightState();
			timer = delay;
		}
		else
			timer -= Time.deltaTime;
	}
}
