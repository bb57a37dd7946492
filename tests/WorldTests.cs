/*
 * Runs the level's moving parts in the game scene by placing the car at set positions and waiting.
 * Each check reads state the scene changes on its own: animation clips, rigidbody flags, tags,
 * PlayerPrefs kill counts and sounds counted in the log. Positions are compared as rounded Vector3
 * strings where a near match is enough.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level's animals, birds, props, rain and camera-facing parts in the game scene.</summary>
public class WorldTests
{
    [Fact] // job 24
    public void AnimalFleesIsCrushedAndRespawns()
    {
        var car = Play.Drive(out var main);
        var rabbit = main.currentLevel.animals[Animal.RABBIT];
        Vector3 home = rabbit.transform.position;
        car.transform.position = new Vector3(0, 0, 15);
        Play.Do("wait 0.5");
        // With the car at z = 15 the rabbit flees past z = 41.
        Assert.True(rabbit.transform.position.z > 41);

        // From one unit behind, the car runs the rabbit over: its body turns kinematic and
        // rabbitKilled reaches 1.
        car.transform.position = rabbit.transform.position - Vector3.forward;
        Play.Do("wait 0.1");
        Assert.True(rabbit.rigidbody.isKinematic);
        Assert.Equal(1, PlayerPrefs.GetInt("rabbitKilled"));
        car.transform.position = new Vector3(0, 0, -200);
        // With the car out of reach, 31 s brings the rabbit back with physics and a solid
        // collider.
        Play.Do("wait 31");
        Assert.False(rabbit.rigidbody.isKinematic || rabbit.collider.isTrigger);
        // Far from home and the car, it goes home after ten seconds of wandering (within ~350 s).
        rabbit.transform.position = home + Vector3.right * 100;
        float frame = Host.FrameSeconds;
        // Quarter-second frames make each 5 s wait 20 steps, and the loop stops once the rabbit is
        // within 10 of home; the old frame length is put back afterwards.
        Host.FrameSeconds = 0.25f;
        for (int i = 0; i < 80 && (rabbit.transform.position - home).magnitude > 10; i++) Play.Do("wait 5");
        Host.FrameSeconds = frame;
        Assert.True((rabbit.transform.position - home).magnitude <= 10);
        car.transform.position = rabbit.transform.position - Vector3.forward;
        Play.Do("wait 0.1");
        // A second run-over counts 2, so the respawned rabbit can be killed again.
        Assert.Equal(2, PlayerPrefs.GetInt("rabbitKilled"));
    }

    [Fact] // job 25
    public void BirdTakesOffAndComesBack()
    {
        var car = Play.Drive(out var main);
        var bird = main.currentLevel.birds[0];
        Vector3 perch = bird.transform.position;
        // Five units behind the perch, the car scares the bird into its fly clip and more than 10
        // units away.
        car.transform.position = perch - Vector3.forward * 5;
        Play.Do("wait 2");
        Assert.Same(bird.fly, bird.animation.clip);
        Assert.True((bird.transform.position - perch).magnitude > 10);
        car.transform.position = new Vector3(0, 0, -200);
        Play.Do("wait 21");
        // After 21 s away from the car the bird is back on its perch, matched as rounded strings.
        Assert.Equal(perch.ToString(), bird.transform.position.ToString());
    }

    [Fact] // job 26
    public void PropBreaksWhenHitFastAndResets()
    {
        var car = Play.Drive(out _);
        var crate = GameObject.Find("crate");
        car.transform.position = new Vector3(0, 0, 85);
        // At z = 85, moving forward at 10, the car hits the crate fast enough to break it: tag
        // cleared, physics on, one crate sound.
        car.rigidbody.velocity = Vector3.forward * 10;
        Play.Do("wait 0.5");
        Assert.Equal("Untagged", crate.tag);
        Assert.False(crate.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(1, Play.Count("sound: crate"));
        car.transform.position = new Vector3(0, 0, -100);
        Play.Do("wait 0.1");
        // Once the car is far back, the crate resets to Obstacle and kinematic.
        Assert.Equal("Obstacle", crate.tag);
        Assert.True(crate.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact] // job 28
    public void RainFollowsTheCameraWithLightningAndDrops()
    {
        Play.Drive(out var main);
        var rain = GameObject.Find("rain").GetComponent<rainHandler>();
        float brightest = 0;
        for (int i = 0; i < 600; i++)
        {
            Host.Step();
            brightest = Math.Max(brightest, rain.light.intensity);
        }
        // Over 600 steps at least one lightning flash brings the light to between 1.5 and 2.
        Assert.InRange(brightest, 1.5f, 2);
        // The rain sits one unit above the race camera.
        Assert.Equal((main.raceCam.transform.position + Vector3.up).ToString(), rain.transform.position.ToString());
        Assert.Contains(Host.Scene, o => o.name == "raindrop(Clone)");
    }

    [Fact] // job 30
    public void SignFacesTheCameraAndBloomRendersEachFrame()
    {
        Play.Drive(out var main);
        var sign = GameObject.Find("sign").transform;
        // Clearing the active render texture first means a non-null value afterwards comes from
        // rendering during the wait.
        RenderTexture.active = null;
        Play.Do("wait 0.1");
        Assert.True(Vector3.Angle(sign.forward, main.raceCam.transform.position - sign.position) < 0.1f);
        Assert.NotNull(RenderTexture.active);
    }
}
