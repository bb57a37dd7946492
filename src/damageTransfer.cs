/*
 * Forwards collisions on this object to the linked car controller's impact check.
 */
using UnityEngine;

public class damageTransfer : MonoBehaviour 
{
	public carController transferTarget;
	// Use this for initialization
	void Start () {
	
	}
	
	public void OnCollisionEnter(Collision col)
	{
		transferTarget.checkImpact(col);
	}
	
	public void OnCollisionStay(Collision col)
	{
	}
	
	void Update () 
	{
	
	}
}
