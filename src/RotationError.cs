using UnityEngine;

public class RotationError : MonoBehaviour {

    public Transform checker;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float angleReading;
        Vector3 axisReading;
        checker.rotation.ToAngleAxis(out angleReading, out axisReading);

        transform.rotation = checker.rotation;
        // Copies the checker's rotation, then adds an extra spin about local up equal to the
        // rotation's total angle.
        transform.Rotate(Vector3.up * angleReading);
	}
}
