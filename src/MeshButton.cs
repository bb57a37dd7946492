using UnityEngine;

public class MeshButton : MonoBehaviour {

	private Main trigger;
	public string message;

	// Use this for initialization
	void Start () {
		trigger = Main.instance;
	}

	void OnMouseDown(){
		// Forwards the configured message to Main. OnMouseDown needs a collider on this object.
		trigger.registerPress(message);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
