using UnityEngine;

/// <summary>
/// Slides a block vertically between its resting height, recorded in Awake, and an exit height 60
/// units below or 20 above it. Its rigidbodies stay kinematic during the move. init must come
/// before startDrop, because startDrop overwrites the start height that init records. init hides
/// the block and freezes physics; startDrop places the block at the exit height and shows it, so
/// Update lerps it into place and then restores physics. exit moves the block back to the exit
/// height and deactivates it.
/// </summary>
public class GameBlock : MonoBehaviour {

    public Rigidbody[] rigidBodies;
    public bool fromBottom = true;
    public float forceDropTime = -99;
    private bool enter = true;
    private float dropTargetInit;
    private float dropTarget;
    private float dropTargetExit;
    private float dropTimerMax;
    private float dropTimer;

    private bool reEnableRigidBody;

	// Use this for initialization
	void Start () {
	
	}

    void Awake()
    {
        dropTarget = transform.position.y;
        if (fromBottom)
        {
            dropTargetExit = dropTarget - 60;
        }
        else
        {
            dropTargetExit = dropTarget + 20;
        }
    }

    public void startDrop()
    {
        Vector3 pos = transform.position;
        dropTargetInit = dropTargetExit;
        pos.y = dropTargetInit;
        transform.position = pos;
        enter = true;
        gameObject.SetActive(true);
    }

	public void init () {
        enabled = true;
        enter = false;
        dropTimer = 0;
        Vector3 pos = transform.position;
        dropTargetInit = pos.y;
        if (forceDropTime > 0)
        {
            dropTimerMax = forceDropTime;
        }
        else
        {
            // This gives between 0.1 and 0.225 seconds, since Random.value lies in [0, 1].
            dropTimerMax = 0.1f + Random.value / 8.0f;
        }

        gameObject.SetActive(false);
        if (rigidbody != null)
        {
            if (!rigidbody.isKinematic)
            {
                // Only the block's own body is remembered, and only if it was non-kinematic. Every
                // body in rigidBodies is made dynamic again unconditionally.
                reEnableRigidBody = !rigidbody.isKinematic;
                rigidbody.isKinematic = true;
            }
        }

        foreach (Rigidbody rb in rigidBodies)
        {
            rb.isKinematic = true;
        }
    }

    public void exit()
    {
        enabled = true;
        dropTimer = 0;
        Vector3 pos = transform.position;
        dropTargetInit = pos.y;
        dropTimerMax = 0.3f + Random.value;
        if (rigidbody != null)
        {
            rigidbody.isKinematic = true;
        }
        foreach (Rigidbody rb in rigidBodies)
        {
            rb.isKinematic = true;
        }
        enter = false;
    }
    void Update()
    {
        if (dropTimer < dropTimerMax)
        {
            dropTimer += Time.deltaTime;
            Vector3 pos = transform.position;
            if (enter)
            {
                // dropTimer is advanced first, so the last step may pass a ratio above 1;
                // Mathf.Lerp clamps it, so the block lands exactly on the target.
                pos.y = Mathf.Lerp(dropTargetInit, dropTarget, dropTimer / dropTimerMax);
            }
            else
            {
                pos.y = Mathf.Lerp(dropTargetInit, dropTargetExit, dropTimer / dropTimerMax);
            }
            transform.position = pos;
        }
        else
        {
            if (enter)
            {
                if (reEnableRigidBody)
                {
                    rigidbody.isKinematic = false;
                    // Sleep makes the restored bodies start at rest.
                    rigidbody.Sleep();
                }

                foreach (Rigidbody rb in rigidBodies)
                {
                    rb.isKinematic = false;
                    rb.Sleep();
                }
            }
            else
            {
                this.gameObject.SetActive(false);
            }
            // Disabling the component stops Update until init or exit enables it again.
            enabled = false;
        }
    }
}
