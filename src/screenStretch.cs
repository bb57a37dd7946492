using UnityEngine;

/// <summary>
/// Scales once at start from the anchor's position, then disables itself.
/// </summary>
public class screenStretch : MonoBehaviour 
{
	public Transform anchor;

	public float width = 100, height = 100;

	// Use this for initialization
	void Start () 
	{
		transform.localScale = new Vector3( Mathf.Abs(anchor.position.x * 200/width), Mathf.Abs(anchor.position.y * 200/height), 1);
		enabled = false;
	}

	// Update is called once per frame
	void Update () { }

}
