/*
 * Turns multi-touch input into steering and throttle for a car controller base class. A touch that
 * starts on the left half of the screen claims steering, and one on the right half claims
 * throttle; each claimed finger moves its own on-screen widget. Finger IDs link later Moved, Ended
 * and Canceled events back to the right widget. After the touch loop, any unclaimed control
 * decays: throttle shrinks and the brake is set, while steering is held briefly and then zeroed.
 * base.Update runs last.
 */
using UnityEngine;
using RacingGameKit.RGKCar;
using RacingGameKit.RGKCar.CarControllers;

public class AdvanceCarController : RGKCar_C2_ControllerControllerBase {

	public static AdvanceCarController instance;
    public Camera cam;
    public RacingGameKit.Race_Camera raceCam;
    public steerInterface steerGUI;
    public accelInterface accelGUI;
    public static float maxSteerAngle = 30.0f;

    private float steerCounter = 0;
    private float reverseTimeCounter = 0;

    /// <summary>
    /// -1 marks a control as free. The Began case claims a control only while its ID is negative.
    /// </summary>
    private int steerTouchID = -1;
    private int accelTouchID = -1;

    private Vector3 steerInit;

    void Start()
    {
        Debug.Log(name);
        instance = this;
        steerGUI.gameObject.SetActive(false);
        accelGUI.gameObject.SetActive(false);
        base.Start();
    }

    void Update()
    {
        int touchAmount = Input.touchCount;
        // With no touches, both widgets hide and both claims are dropped in one step.
        if (touchAmount == 0)
        {
            steerGUI.gameObject.SetActive(false);
            accelGUI.gameObject.SetActive(false);
            accelTouchID = -1;
            steerTouchID = -1;
        }
        else
        {
            while (touchAmount > 0)
            {
                touchAmount--; // 0 based index
                Touch curTouch = Input.touches[touchAmount];
                Vector2 pos = curTouch.position;
                switch (curTouch.phase)
                {
                    case TouchPhase.Began:
                        if (pos.x <= Screen.width / 2)
                        {
                            if (steerTouchID < 0)
                            {
                                // This fingerId check stops one finger from owning both controls.
                                if (curTouch.fingerId != accelTouchID)
                                {
                                    Vector3 panPos = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
                                    // Shifting the widget by the current steer value makes its
                                    // position reflect the steering already in effect when the
                                    // finger lands.
                                    panPos.x -= steer;
                                    panPos.z = 0;
                                    steerGUI.transform.position = panPos;
                                    steerGUI.init();
                                    steerTouchID = curTouch.fingerId;
                                    // This gives half a second of grace: after this finger lifts,
                                    // steerInput is kept until the counter below runs out.
                                    steerCounter = 0.5f;
                                }
                            }
                        }
                        else
                        {
                            if (accelTouchID < 0)
                            {
                                if (curTouch.fingerId != steerTouchID)
                                {
                                    Vector3 panPos = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
                                    panPos.y -= throttleInput;
                                    panPos.z = 0;
                                    accelGUI.transform.position = panPos;
                                    accelGUI.init();
                                    accelTouchID = curTouch.fingerId;
                                }
                            }
                        }
                        break;
                    case TouchPhase.Moved:
                        if (curTouch.fingerId == steerTouchID)
                        {
                            Vector3 panPos = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
                            steerGUI.updateTouch(panPos);
                        }
                        else if (curTouch.fingerId == accelTouchID)
                        {
                            Vector3 panPos = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
                            accelGUI.updateTouch(panPos);
                        }
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        if (curTouch.fingerId == steerTouchID)
                        {
                            steerGUI.gameObject.SetActive(false);
                            steerTouchID = -1;
                        }
                        else if (curTouch.fingerId == accelTouchID)
                        {
                            accelGUI.gameObject.SetActive(false);
                            accelTouchID = -1;
                        }
                        break;
                }
            }
        }
        if (accelTouchID < 0)
        {
            // With no throttle finger, throttle shrinks by a factor each frame while the brake is
            // set: 1.0 becomes 0.3, then 0.09, then 0.027.
            throttleInput *= 0.3f;
            BrakePressed = true;
        }

        if (steerTouchID < 0)
        {
            if (steerCounter <= 0)
            {
                steerInput = 0;
            }
            else
            {
                steerCounter -= Time.deltaTime;
            }
        }
        // It is called after the touch handling so the base class works with the inputs set in
        // this frame.
        base.Update();
    }
}
