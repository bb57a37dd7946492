using UnityEngine;

/// <summary>
/// Removes the spark object 0.1 s after it appears.
/// </summary>
public class SparkDestroy : MonoBehaviour
{
	void Start () 
	{
		Destroy(gameObject, 0.1f);
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
