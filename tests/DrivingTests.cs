/*
 * Drives the game-scene car through Play: Play.Drive starts Main, taps start game and returns
 * main.carControl, and text commands then act on the car. After each step the tests check car,
 * camera and scene state. Each test begins from a new scene, data folder and log. Trigger areas
 * are reached by setting the car's transform directly, and Play.Count counts how often a line such
 * as a sound name reached the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Driving the car in the game scene: buttons, wheel, crashes, water, jump and minimap.</summary>
public class DrivingTests
{
    [Fact] // job 13
    public void ButtonsDriveBrakeAndReverse()
    {
        var car = Play.Drive(out _);
        // Two seconds of throttle must carry the car past speed 50 and beyond z = 10.
        Play.Do("hold accel", "wait 2");
        Assert.True(car.speed > 50 && car.transform.position.z > 10);
        Play.Do("release accel", "hold brake", "wait 0.1");
        Assert.True(car.brakeLightObject.activeSelf);
        // Holding brake for three more seconds after the car stops is expected to drop into gear
        // 0, light the reverse lamp and move it backwards, so velocity along its own forward turns
        // negative.
        Play.Do("wait 3");
        Assert.Equal(0, car.CarEngine.CurrentGear);
        Assert.True(car.reverseLightObject.activeSelf);
        Assert.True(Vector3.Dot(car.rigidbody.velocity, car.transform.forward) < 0);
    }

    [Fact] // job 14
    public void SteeringWheelTurnsTheSteer()
    {
        var car = Play.Drive(out _);
        // The wheel's centre is at (190, 140) on the screen; the drag turns it a quarter left.
        Play.Do("touch began 0 290 140");
        // Sending the same point five times keeps the finger at that angle for several steps
        // before steer is read; a left turn reads as negative steer.
        for (int i = 0; i < 5; i++) Play.Do("touch moved 0 190 240");
        Assert.True(car.steer < -0.1f);
        Play.Do("touch ended 0 190 240", "wait 1");
        // Once the finger lifts, steer must settle back to 0, to two decimals, within a second.
        Assert.Equal(0, car.steer, 2);
    }

    [Fact] // job 16
    public void CrashesCostHealth()
    {
        var car = Play.Drive(out var main);
        var rock = new GameObject("rock");
        rock.AddComponent<Collider>();
        foreach (var tag in new[] { "Obstacle", "Human" })
        {
            rock.tag = tag;
            // One health a crash, however long the contact lasts.
            for (int crash = 1; crash <= 2; crash++)
            {
                rock.transform.position = new Vector3(0, 0, 3);
                Play.Do("wait 0.2");
                // Health starts at 1 and each hit takes half, so crash 1 expects 0.5 and crash 2
                // expects 0; lifting the rock 50 up between hits ends the contact so the next
                // placement counts as a new crash.
                Assert.Equal(1 - crash / 2f, car.getHealth());
                rock.transform.position = Vector3.up * 50;
                Play.Do("wait 0.1");
            }
            // Only the Obstacle tag turns on the smoke; a Human hit costs health without it.
            Assert.Equal(tag == "Obstacle", car.smoke.activeSelf);
            Play.Do("tap restart", "wait 0.2");
            // Restart replaces the car, so the reference is read again from Main.
            car = main.carControl;
        }
        Play.Do("hold accel", "wait 2");
        Assert.True(car.speed > 10);
        car.stopCar();
        Play.Do("wait 0.2");
        // stopCar must bring speed to 0, to one decimal, within 0.2 s, even right after full
        // throttle.
        Assert.Equal(0, car.speed, 1);
    }

    [Fact] // job 17
    public void WaterSplashesAndDropsOnTheCamera()
    {
        var car = Play.Drive(out var main);
        var view = main.raceCam.GetComponent<GameCamera>();
        // z = 200 lies in the water and 0 on dry land; each crossing plays one splash, so the
        // count goes 1 then 2.
        car.transform.position = new Vector3(0, 0, 200);
        Play.Do("wait 0.1");
        Assert.Equal(1, Play.Count("sound: splash"));
        Assert.True(view.underwater.gameObject.activeSelf && view.audioFilter.enabled);
        car.transform.position = Vector3.zero;
        Play.Do("wait 0.1");
        Assert.Equal(2, Play.Count("sound: splash"));
        Assert.False(view.audioFilter.enabled);
        // Leaving the water turns the audio filter off and leaves six water drop clones in the
        // scene.
        Assert.Equal(6, Host.Scene.Count(o => o.name == "water drop(Clone)"));
    }

    [Fact] // job 18
    public void JumpCameraPlaysInSlowMotion()
    {
        var car = Play.Drive(out var main);
        // z = 130 is the jump trigger; the car is moved back at once, yet the slow-motion shot
        // keeps running.
        car.transform.position = new Vector3(0, 0, 130);
        Play.Do("wait 0.1");
        car.transform.position = Vector3.zero;
        Assert.Equal(0.5f, Time.timeScale);
        Assert.NotNull(GameObject.Find("eagle"));
        Assert.False(main.raceCam.enabled);
        // During the jump the race camera is disabled and parked at the jump camera point's x.
        Assert.Equal(GameObject.Find("jump camera point").transform.position.x, main.raceCam.transform.position.x);
        Play.Do("wait 4.5");
        // After 4.5 s the time scale, the eagle's removal and the race camera with its collider
        // are all restored.
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("eagle"));
        Assert.True(main.raceCam.enabled && main.raceCam.collider.enabled);
    }

    [Fact] // job 19
    public void MapPointerFollowsTheCar()
    {
        var car = Play.Drive(out _);
        // A 90° yaw points the car along +x, so throttle and coasting move it in x.
        car.transform.Rotate(new Vector3(0, 90, 0));
        Play.Do("hold accel", "wait 1", "release accel", "wait 5");
        var pointer = GameObject.Find("map pointer").transform;
        // The minimap scale is 1/200: a car at x = 40 puts the pointer at local x 0.2, checked to
        // three decimals.
        Assert.Equal(car.transform.position.x / 200, pointer.localPosition.x, 3);
        Assert.Equal(0, pointer.rotation.eulerAngles.z, 1);
    }
}
