/*
 * Simulates a storm that follows the race camera. It adds lightning flashes, where a random timer
 * bumps the light intensity and it then fades, and spawns rain drop objects at random intervals.
 */
using UnityEngine;

public class rainHandler : MonoBehaviour {

	public GameObject rainDrop;
	public Light light;

	private float intensity;
	private float delay;
	private float dropDelay;
	
	// Use this for initialization
	void Start () 
	{
		light.intensity = intensity;
		delay = 10 + Random.value * 2;
		dropDelay = 4 + Random.value * 15;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = Main.instance.raceCam.transform.position + Vector3.up;

		if(delay <= 0)
		{
			// A flash only raises the intensity, to 1.6 to about 1.93, and never cuts a brighter
			// one short.
			intensity = Mathf.Max(Random.value/3 + 1.6f, intensity);
			delay = Random.value * 12;
		}
		else
			delay -= Time.deltaTime;
		
		
		
		if(dropDelay <= 0)
		{
			Instantiate(rainDrop);
			dropDelay = 8 + Random.value * 5;
		}
		else
			dropDelay -= Time.deltaTime;
		
		if(intensity > 0)
		{
			// Fades by 6% per frame, e.g. 1.8 falls below 0.1 after about 47 frames.
			intensity *= 0.94f;
			light.intensity = intensity;
		}
	}
}
