/*
 * Makes a prop that stays kinematic until hit at a relative speed above 1.4 by anything but an
 * animal. It then falls freely, plays its sound and stops counting as an obstacle. It is put back
 * once both it and its start point are more than 60 units from the car.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class destructable : MonoBehaviour 
{
	private bool canCrash = true;

	private Vector3 initPos;
	private Quaternion initRot;

	// Use this for initialization
	void Start () 
	{
		initPos = transform.position;
		initRot = transform.rotation;

		this.tag = "Obstacle";
	}



		
	public void OnCollisionEnter(Collision col)
	{
		// Only the first contact point's collider is checked for the Animal tag.
		if(canCrash && col.contacts[0].otherCollider.tag != "Animal")
		{
			if(col.relativeVelocity.magnitude > 1.4f)
			{
				rigidbody.isKinematic = false;
				AudioSource a = GetComponent<AudioSource>();
				if(a != null)
					a.Play();
				// Untagging stops the car counting this prop as a crash obstacle.
				this.tag = "Untagged";
				canCrash = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!canCrash)
		{
			// Both distances must reach 60, so the prop is not seen to snap back.
			if((transform.position - Main.instance.carControl.transform.position).magnitude >= 60)
			{
				Vector3 dist = initPos - Main.instance.carControl.transform.position;
				
				if(dist.magnitude > 60)
				{
					this.tag = "Obstacle";
					rigidbody.isKinematic = true;
					transform.position = initPos;
					transform.rotation = initRot;
					canCrash = true;
				}
			}
		}
	}
}
