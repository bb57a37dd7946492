using UnityEngine;

/// <summary>
/// Horizontal slider: the offset from centre steers.
/// </summary>
public class steerInterface : MonoBehaviour 
{
	public GameObject pointer;

	public void init()
	{
		gameObject.SetActive(true);

		float steer = AdvanceCarController.instance.steer;
		
		pointer.transform.localPosition = new Vector3(steer * 1.5f, 0, -1f);
	}

	public void updateTouch (Vector3 pos)
	{
		// Offset is clamped to -1..1 and doubles as steerInput.
		float x = Mathf.Clamp(pos.x - transform.position.x, -1f, 1f);

		pointer.transform.localPosition = new Vector3(x * 1.5f, 0, -1f);

		AdvanceCarController.instance.steerInput = x;
	}
}
