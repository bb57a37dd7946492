using UnityEngine;

/// <summary>
/// Blinks the projector on and off every delay seconds.
/// </summary>
public class projectorFlicker : MonoBehaviour {
	
	private float timer;
	
	public bool state = true;
	
	public float delay = 0.3f;
	
	private Projector obj;
	
	// Use this for initialization
	void Start () 
	{
		timer = delay;

		obj = GetComponent<Projector>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(timer <= 0)
		{
			state = !state;
			obj.enabled = state;
			timer = delay;
		}
		else
			timer -= Time.deltaTime;
	}
}
