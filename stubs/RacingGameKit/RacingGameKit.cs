// Stand-in for the car kit plug-in: a follow camera, an engine that holds gear and speed, and the
// base controller that drives the car from the inputs its subclasses set. No physics engine: the
// car moves along its forward, slowed by its rigidbody's drag, and its velocity says so.
using UnityEngine;

namespace RacingGameKit
{
    public class Race_Camera : MonoBehaviour
    {
        public Transform target;

        void LateUpdate()
        {
            if (target == null) return;
            transform.position = target.position;
            transform.rotation = target.rotation;
        }
    }
}

namespace RacingGameKit.RGKCar
{
    public class RGKCar_Engine : MonoBehaviour
    {
        /// <summary>1 drives forward, 0 is reverse.</summary>
        public int CurrentGear = 1;
        public float SpeedAsKM;
    }

    public class RGKCar_Wheel : MonoBehaviour { }
}

namespace RacingGameKit.RGKCar.CarControllers
{
    public class RGKCar_C2_ControllerControllerBase : MonoBehaviour
    {
        public RGKCar_Engine CarEngine;
        public float throttleInput, brake, handbrake, steer, steerInput;
        public bool ThrottlePressed, BrakePressed, isBrakeLightsOn, isReverseLightsOn;

        protected void Start()
        {
            CarEngine = GetComponent<RGKCar_Engine>();
        }

        protected void Update()
        {
            float dt = Time.deltaTime;
            float speed = Vector3.Dot(rigidbody.velocity, transform.forward);
            if (BrakePressed)
            {
                // Braking at a standstill puts the car in the other gear.
                if (Mathf.Abs(speed) < 0.1f)
                {
                    CarEngine.CurrentGear = CarEngine.CurrentGear > 0 ? 0 : 1;
                    speed = 0;
                }
                else
                    speed = Mathf.MoveTowards(speed, 0, (10 + 20 * Mathf.Max(brake, handbrake)) * dt);
            }
            else if (ThrottlePressed)
                speed = Mathf.MoveTowards(speed, CarEngine.CurrentGear > 0 ? 30 : -10, 8 * dt);
            else
                speed = Mathf.MoveTowards(speed, 0, 2 * dt);
            speed /= 1 + rigidbody.drag * dt;

            steer = Mathf.MoveTowards(steer, steerInput, 2 * dt);
            transform.Rotate(Vector3.up * steer * speed * 2 * dt);
            rigidbody.velocity = transform.forward * speed;
            transform.position = transform.position + rigidbody.velocity * dt;

            CarEngine.SpeedAsKM = Mathf.Abs(speed) * 3.6f;
            isBrakeLightsOn = BrakePressed;
            isReverseLightsOn = CarEngine.CurrentGear == 0;
        }
    }
}
