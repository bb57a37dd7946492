/*
 * Updates a minimap marker each frame from the car's world position and heading.
 */
using UnityEngine;

public class MapPointer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 pos = Main.instance.carControl.transform.position;

        // World x and z are scaled by 1/200 into local x and y, so x 400, z -200 gives (2, -1).
        pos.x = pos.x / 200;
        pos.y = pos.z / 200;
        pos.z = -1;

        Vector3 forward = Main.instance.carControl.transform.forward;
        float angle = Mathf.Atan2(forward.z, forward.x) * 180 / Mathf.PI;

        transform.localPosition = pos;
        transform.rotation =Quaternion.Euler(new Vector3(0, 0, angle));
	}
}
