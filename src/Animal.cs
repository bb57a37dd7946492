/*
 * Drives a huntable animal that flees the car, wanders at random, dies when hit or run over, and
 * later respawns at its start pose. It has three phases: alive while canCrush is true, dead while
 * deadTimer counts down from 30, and waiting until the car is far enough away to reset. Death
 * comes either from a collision with a Player collider or from checkHit, and both go through
 * initDead.
 */
using UnityEngine;

public class Animal : MonoBehaviour {
    public const int RABBIT = 0;
    public const int DEER = 1;

    public AnimationClip[] move;
    public AnimationClip[] idle;
    public AnimationClip dead;
    public float size = 0.02f;

    private Vector3 initPos;
    private Quaternion initRot;
    private bool isRun = false;
    private float runTime;
    private float idleTime;
    private bool canCrush = true;
    private float deadTimer;
    /// <summary>
    /// It counts down only while the animal runs. If it has run out when an idle spell ends, the
    /// animal may snap back to its start point.
    /// </summary>
    private float checkRespawn = 10;

    public int ID;
    public float speed = 5;

    private Vector3 targetRun;

    void Start() {
        initPos = transform.position;
        initRot = transform.rotation;
        tag = "Animal";
        idleTime = 60;
    }

    public void OnCollisionEnter(Collision col) {
        if (col.collider.tag == "Player" && canCrush) {
            initDead();
        }
    }

    /// <summary>
    /// A kinematic body and a trigger collider stop physical contact with the car, and clearing
    /// canCrush blocks a second kill.
    /// </summary>
    private void initDead() {
        Main.instance.snipeScreen.kill(ID);
        deadTimer = 30;
        rigidbody.isKinematic = true;
        collider.isTrigger = true;
        animation.clip = dead;
        animation.Play();
        canCrush = false;
    }

    public void checkHit() {
        if (canCrush) {
            // A hit needs the animal within zoomWindow of the viewport centre on both axes. For
            // example, size 0.02 and zoomState 4 give 0.08, so x and y must both lie strictly
            // between 0.42 and 0.58.
            Vector3 zoomPos = Main.instance.raceCam.camera.WorldToViewportPoint(transform.position);
            float zoomWindow = size * Main.instance.snipeScreen.zoomState;
            // This is set before the test, so a miss still makes the animal run for 4 seconds
            // along its last targetRun.
            runTime = 4.0f;
            if (Mathf.Abs(zoomPos.x - 0.5f) < zoomWindow &&
                Mathf.Abs(zoomPos.y - 0.5f) < zoomWindow) {
                Main.instance.snipeScreen.fleshImpactSound.Play();
                initDead();
            }
        }
    }

    void Update() {
        if (deadTimer <= 0) {
            Vector3 target = transform.position - Main.instance.carControl.transform.position;
            if (canCrush) {
                // Within 30 units of the car, the animal flees directly away from it for 2
                // seconds.
                if (target.magnitude <= 30) {
                    runTime = 2.0f;
                    checkRespawn = 10;
                    targetRun = target;
                }
                else {
                    if (idleTime <= 0) {
                        if (checkRespawn <= 0) {
                            checkRespawn = 10;

                            Vector3 initTarget = initPos - transform.position;
                            // The animal teleports home only when it is at least 70 units from
                            // home and at least 70 from the car.
                            if (initTarget.magnitude >= 70 && target.magnitude >= 70) {
                                transform.position = initPos;
                            }
                        }
                        else {
                            // Integer Random.Range excludes the upper bound, so each axis runs
                            // from -10 to 9. Likewise, the idle spells below last 5 to 29 whole
                            // seconds.
                            targetRun = new Vector3(Random.Range(-10, 10), 0, Random.Range(-10, 10));
                            runTime = 1;
                        }

                        idleTime = Random.Range(5, 30);
                    }
                    else {
                        idleTime -= Time.deltaTime;
                    }
                }

                if (runTime > 0) {
                    targetRun.y = 0;
                    Vector3 targetNext = transform.position + (targetRun.normalized * speed * Time.deltaTime);
                    transform.LookAt(targetNext);
                    transform.position = targetNext;

                    if (!isRun) {
                        animation.clip = move[Random.Range(0, move.Length)];
                        animation.Play();
                        isRun = true;
                    }
                    runTime -= Time.deltaTime;
                    checkRespawn -= Time.deltaTime;
                }
                else if (isRun) {
                    animation.clip = idle[Random.Range(0, idle.Length)];
                    animation.Play();
                    isRun = false;
                }
            }
            else if (target.magnitude >= 60) {
                Vector3 target2 = initPos - Main.instance.carControl.transform.position;

                // Respawn needs the car at least 60 units from the body and more than 60 from the
                // start point.
                if (target2.magnitude > 60) {
                    isRun = false;
                    animation.clip = idle[Random.Range(0, idle.Length)];
                    animation.Play();
                    transform.position = initPos;
                    transform.rotation = initRot;
                    rigidbody.isKinematic = false;
                    collider.isTrigger = false;
                    canCrush = true;
                }
            }
        }
        else {
            deadTimer -= Time.deltaTime;
        }
    }
}
