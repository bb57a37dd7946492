/*
 * Builds single scripts on bare objects in an empty scene from Play.Empty, without Main, and
 * checks their effect step by step. Frame adds touches to Host.Touches and runs one Host.Step, so
 * each call is one frame of touch input; Finger builds a Touch from a finger id, phase and screen
 * point. After setup, one step lets the scripts start before anything is checked. Static state, as
 * on AVAppLovin, is reset by hand because it outlives the scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RacingGameKit.RGKCar;
using UnityEngine;
using Xunit;

/// <summary>Scripts that run without Main, on objects built through the host API.</summary>
public class ScriptTests
{
    static void Frame(params Touch[] touches)
    {
        // Touches are added before the step, so the scripts read them in that frame.
        Host.Touches.AddRange(touches);
        Host.Step();
    }

    static Touch Finger(int id, TouchPhase phase, float x, float y) =>
        new Touch { fingerId = id, phase = phase, position = new Vector2(x, y) };

    [Fact] // job 15
    public void TouchPadsSteerOnTheLeftAndThrottleOnTheRight()
    {
        Play.Empty();
        var cam = new GameObject("pad camera").AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 3.6f;
        var car = new GameObject("car").AddComponent<AdvanceCarController>();
        car.gameObject.AddComponent<Rigidbody>();
        car.gameObject.AddComponent<RGKCar_Engine>();
        car.cam = cam;
        car.steerGUI = new GameObject("steer pad").AddComponent<steerInterface>();
        car.steerGUI.pointer = new GameObject("steer pointer");
        car.accelGUI = new GameObject("accel pad").AddComponent<accelInterface>();
        car.accelGUI.pointer = new GameObject("accel pointer");
        // An empty frame lets the car and pads start before any finger lands.
        Frame();

        // Finger 1 at x = 1000 is on the right, the throttle pad; finger 2 at x = 300 is on the
        // left, the steer pad.
        Frame(Finger(1, TouchPhase.Began, 1000, 360));
        Frame(Finger(1, TouchPhase.Moved, 1000, 460), Finger(2, TouchPhase.Began, 300, 360));
        Assert.Equal(1, car.throttleInput);
        Assert.True(car.ThrottlePressed);
        // A 100 px drag up gives full throttle 1, and the pad pointer moves 1.5 units per unit of
        // input, so it sits at y = 1.5.
        Assert.Equal(1.5f, car.accelGUI.pointer.transform.localPosition.y, 3);

        Frame(Finger(1, TouchPhase.Stationary, 1000, 460), Finger(2, TouchPhase.Moved, 250, 360));
        Assert.Equal(-0.5f, car.steerInput, 3);
        // Dragging the steer finger 50 px left gives input -0.5, and the pointer sits at -0.5 ×
        // 1.5 = -0.75.
        Assert.Equal(-0.75f, car.steerGUI.pointer.transform.localPosition.x, 3);
        Assert.True(car.steer < 0);

        // In gear 0 the same throttle drag counts as brake, not throttle.
        car.CarEngine.CurrentGear = 0;
        Frame(Finger(1, TouchPhase.Moved, 1000, 460), Finger(2, TouchPhase.Stationary, 250, 360));
        Assert.True(car.BrakePressed && !car.ThrottlePressed);

        Frame(Finger(1, TouchPhase.Ended, 1000, 460), Finger(2, TouchPhase.Ended, 250, 360));
        // Lifting both fingers leaves throttle at 0.3 and hides both pads.
        Assert.Equal(0.3f, car.throttleInput, 3);
        Assert.False(car.accelGUI.gameObject.activeSelf || car.steerGUI.gameObject.activeSelf);
    }

    [Fact] // job 27
    public void BlockDropsInAndLeaves()
    {
        Play.Empty();
        var block = new GameObject("block").AddComponent<GameBlock>();
        block.transform.position = new Vector3(0, 5, 0);
        block.forceDropTime = 0.5f;
        block.rigidBodies = new Rigidbody[0];
        var body = block.gameObject.AddComponent<Rigidbody>();
        Host.Step();

        block.init();
        Assert.False(block.gameObject.activeSelf);
        Assert.True(body.isKinematic);
        // startDrop puts the block 60 below its place, from y = 5 to -55.
        block.startDrop();
        Assert.Equal(-55, block.transform.position.y);
        Play.Do("wait 1");
        // Within a second (forceDropTime 0.5) it is back at y = 5 with physics on.
        Assert.Equal(5, block.transform.position.y);
        Assert.False(body.isKinematic);

        block.exit();
        Play.Do("wait 2");
        // exit sends it down to -55 again and deactivates it.
        Assert.Equal(-55, block.transform.position.y);
        Assert.False(block.gameObject.activeSelf);
    }

    [Fact] // job 29
    public void LightsBlink()
    {
        Play.Empty();
        var light = new GameObject("siren").AddComponent<Light>();
        light.gameObject.AddComponent<emergencyLight>().delay = 0.1f;
        var lamp = new GameObject("lamp").AddComponent<Renderer>();
        lamp.gameObject.AddComponent<lightFlicker>().delay = 0.1f;
        var projector = new GameObject("projector").AddComponent<Projector>();
        projector.gameObject.AddComponent<projectorFlicker>().delay = 0.1f;
        var seen = new HashSet<string>();
        // Twenty steps with a 0.1 delay let each script switch state; the set keeps each value
        // seen.
        for (int i = 0; i < 20; i++)
        {
            Host.Step();
            seen.UnionWith(new[] { "light " + light.intensity, "lamp " + lamp.enabled, "projector " + projector.enabled });
        }
        // The siren alternates intensity 0.2 and 1, while the lamp and projector switch between
        // enabled and disabled.
        Assert.Equal(new[] { "lamp False", "lamp True", "light 0.2", "light 1", "projector False", "projector True" }, seen.OrderBy(s => s));
    }

    [Fact] // job 30
    public void SmallBehaviours()
    {
        Play.Empty();
        var wheel = new GameObject("wheel").AddComponent<constantWheelTurn>();
        var marker = new GameObject("marker").AddComponent<RotationError>();
        marker.checker = wheel.transform;
        var stretch = new GameObject("background").AddComponent<screenStretch>();
        stretch.anchor = new GameObject("anchor").transform;
        stretch.anchor.position = new Vector3(6.4f, -3.6f, 0);
        var spark = new GameObject("spark");
        spark.AddComponent<SparkDestroy>();
        var joystick = new GameObject("joystick").AddComponent<joystickControl>();
        Host.Step();
        Host.Step();

        Assert.Equal(20, wheel.transform.rotation.eulerAngles.x, 2);
        Vector3 expected = Quaternion.Euler(new Vector3(20, 0, 0)) * Quaternion.Euler(new Vector3(0, 20, 0)) * Vector3.forward;
        // The marker's forward must equal forward turned by 20° of yaw and then the wheel's 20° of
        // pitch, within 0.1°.
        Assert.True(Vector3.Angle(expected, marker.transform.forward) < 0.1f);
        // The anchor sits at (6.4, -3.6), and the background scales to twice those, 12.8 by 7.2.
        Assert.Equal(12.8f, stretch.transform.localScale.x, 3);
        Assert.Equal(7.2f, stretch.transform.localScale.y, 3);
        // screenStretch and joystickControl are expected to disable themselves after running.
        Assert.False(stretch.enabled || joystick.enabled);
        Assert.True(spark != null);
        Play.Do("wait 0.2");
        // The spark survives the first steps and is gone by 0.2 s.
        Assert.True(spark == null);
    }

    [Fact] // job 31
    public void ScreenshotHidesAndShowsTheChosenObjects()
    {
        Play.Empty();
        var hud = new GameObject("hud");
        var logo = new GameObject("logo");
        logo.SetActive(false);
        var shooter = new GameObject("shooter").AddComponent<ScreenShooter>();
        shooter.notIncluded = new[] { hud };
        shooter.forceIncluded = new[] { logo };
        Host.Step();

        shooter.capture();
        // The hiding shows on the step after capture.
        Host.Step();
        Assert.False(hud.activeSelf);
        Assert.True(logo.activeSelf);
        var shot = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        // Exactly one JPEG named screen_shoot_* must be in the data folder, and LoadImage must
        // decode it at screen size.
        Assert.True(shot.LoadImage(File.ReadAllBytes(Directory.GetFiles(Play.Data, "screen_shoot_*.jpg").Single())));
        Assert.Equal((Screen.width, Screen.height), (shot.width, shot.height));
        // One more step puts each object back to its state before capture.
        Host.Step();
        Assert.True(hud.activeSelf);
        Assert.False(logo.activeSelf);
    }

    [Fact] // job 12
    public void AppLovinBannerAndInterstitial()
    {
        Play.Empty();
        // These static flags keep their values from earlier tests in the same process, so they are
        // cleared first.
        AVAppLovin.bannerShown = AVAppLovin.interstitialReady = false;
        new GameObject("AppLovin").AddComponent<AVAppLovin>().testMode = true;
        Play.Do("wait 0.1");
        Assert.True(AVAppLovin.bannerShown && AVAppLovin.interstitialReady);
        // Test mode draws a "[show interstitial]" GUI button.
        Assert.Contains("[show interstitial]", Host.GuiTexts);
        AVAppLovin.showBannerAd();
        Assert.Equal(1, Play.Count("banner shown"));

        AVAppLovin.showInterstitial();
        Host.Step();
        // Showing an interstitial ends with the HIDDENINTER event.
        Assert.Equal("HIDDENINTER", AVAppLovin.lastEvent);
        Assert.False(AVAppLovin.interstitialReady); // no new one loaded yet
        AVAppLovin.showInterstitial();
        AVAppLovin.showInterstitial();
        // Both calls made while none is ready leave one pending show.
        Assert.True(AVAppLovin.interstitialQueued);
        Play.Do("gui toggle banner");
        Assert.Equal(2, Play.Count("interstitial shows"));
        // Toggling the banner sends the queued show, so two "interstitial shows" are logged in
        // all, the queue is cleared and the banner is hidden.
        Assert.False(AVAppLovin.interstitialQueued || AVAppLovin.bannerShown);
    }
}
