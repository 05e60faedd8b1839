/*
 * Rides the example's bike in level 1 and checks how it reacts. Each test starts a scene from
 * key=value settings with Play, advances scaled time with Run or with RunUntil until a condition
 * holds, and feeds key, drag, spin, slip and click commands through Execute. It then checks the
 * controller's wheel colliders, speed, gear, effects, audio and stored PlayerPrefs.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The bike: RMCRealisticMotorcycleController and BreakZoneCollision in the example's scene.
/// </summary>
public class BikeTests : SceneTest
{
    [Fact]
    public void RideGainsSpeedAndGearsUpToMaxSpeed()
    {
        Game game = Play("Level=1");
        RMCRealisticMotorcycleController bike = game.Bike;
        game.Run(1);
        Assert.True(bike.FrontWheelCollider.motorTorque > 0);
        Assert.InRange(bike.Speed, 10, 60);

        // After 4.5 s in all, the speed has to sit near a 100 cap. The booster's startSpeed tracks
        // speed / 20, so a speed of 100 gives 5.
        game.Run(3.5f);
        Assert.True(bike.currentGear >= 2);
        Assert.InRange(bike.Speed, 95, 101);
        Assert.Equal(bike.Speed * 10 / 200, bike.Booster[0].startSpeed, 3);
    }

    [Fact]
    public void GearShiftTakesHalfASecond()
    {
        Game game = Play("Level=1");
        RMCRealisticMotorcycleController bike = game.Bike;
        RunUntil(game, () => bike.changingGear, 3);
        int gear = bike.currentGear;
        // The two runs add up to 0.54 s and bracket the 0.5 s shift: the gear is unchanged after
        // 0.4 s and one higher after 0.54 s.
        game.Run(0.4f);
        Assert.Equal(gear, bike.currentGear);
        game.Run(0.14f);
        Assert.Equal(gear + 1, bike.currentGear);
    }

    [Fact]
    public void SteerNarrowsWithSpeedAndSwipesSteerWithoutKeys()
    {
        Game game = Play("Level=1");
        RMCRealisticMotorcycleController bike = game.Bike;
        game.Execute("key left");
        game.Run(0.02f);
        // Steering at standstill reaches -40 degrees, and the front tyre's sideways stiffness
        // drops to 0.5 while steering.
        Assert.Equal(-40, bike.FrontWheelCollider.steerAngle, 3);
        Assert.Equal(0.5f, bike.FrontWheelCollider.sidewaysFriction.stiffness);

        game.Execute("key none");
        game.Run(4);
        Assert.Equal(1, bike.RearWheelCollider.forwardFriction.stiffness);
        game.Execute("key right");
        game.Run(0.02f);
        // At high speed the same full key press gives only 5 degrees of steer.
        Assert.Equal(5, bike.FrontWheelCollider.steerAngle, 3);

        game.Execute("key none");
        game.Execute("drag -200");
        game.Run(0.04f);
        Assert.Equal(-1, bike.steerInput);
        game.Execute("drag -100");
        game.Run(0.04f);
        // A drag of -100 gives half of the -1 that a drag of -200 reaches, so the swipe input is
        // proportional until it clamps.
        Assert.Equal(-0.5f, bike.steerInput, 3);
        game.Execute("release");
        game.Run(0.04f);
        Assert.Equal(0, bike.steerInput);
    }

    [Fact]
    public void SlowDownZoneBrakesForASecond()
    {
        Game game = Play("Level=1");
        RMCRealisticMotorcycleController bike = game.Bike;
        RunUntil(game, () => bike.RearWheelCollider.brakeTorque > 0, 8);
        // The slow-down zone triggers at about distance 100, braking with 2500 on the rear and 500
        // on the front.
        Assert.InRange(EasyTouchSwipe.dis, 95, 105);
        Assert.Equal(2500, bike.RearWheelCollider.brakeTorque);
        Assert.Equal(500, bike.FrontWheelCollider.brakeTorque);
        float braked = Time.time;
        float speed = bike.Speed;

        RunUntil(game, () => bike.RearWheelCollider.brakeTorque == 0, 2);
        // The brake has to last one second of scaled time, give or take 0.1 s.
        Assert.InRange(Time.time - braked, 0.9f, 1.1f);
        Assert.True(bike.Speed < speed - 20);
        game.Run(1);
        Assert.True(bike.FrontWheelCollider.motorTorque > 0);
    }

    [Fact]
    public void SlowDownZoneIgnoresOtherColliders()
    {
        Game game = Play("Level=1");
        game.Run(0.1f);
        GameObject cone = new GameObject("Cone");
        cone.AddComponent<Rigidbody>().isKinematic = true;
        cone.AddComponent<BoxCollider>();
        // A kinematic box placed on the zone must not brake the bike, because the zone only reacts
        // to the bike.
        cone.transform.position = GameObject.Find("BreakZone").transform.position;
        game.Run(0.1f);
        Assert.Equal(0, game.Bike.RearWheelCollider.brakeTorque);
    }

    [Fact]
    public void FinishStartsLevelCompleteOnceAndBrakes()
    {
        Game game = Play("Level=1", "Bike=0");
        RMCRealisticMotorcycleController bike = game.Bike;
        RunUntil(game, () => !game.PlayArea.PlayAreaMenu.enabled, 20);
        // The finish lies at about distance 300 and brakes harder than the slow-down zone does.
        Assert.InRange(EasyTouchSwipe.dis, 295, 305);
        game.Run(0.02f);
        Assert.Equal(3000, bike.RearWheelCollider.brakeTorque);
        Assert.Equal(600, bike.FrontWheelCollider.brakeTorque);

        string status = game.Execute("run 5");
        Assert.Contains("speed=0", status);
        Assert.Contains("panels=LevelCompleteAlert", status);
        // Finishing level 1 stores the next level, 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void LeaningPastTheLimitDuringATrickThrowsTheRiderOff()
    {
        Game game = Play("Level=1", "HighestDistance1=1000");
        RMCRealisticMotorcycleController bike = game.Bike;
        game.Run(1);
        game.Execute("click AnimationPlay");
        game.Execute("key left");
        game.Execute("spin -10");
        // PlayerPrefs "Character" set to 123 marks that the rider has been thrown off; steering
        // and a trick together with a lean past the limit cause it.
        RunUntil(game, () => PlayerPrefs.GetInt("Character") == 123, 1.5f);

        Assert.False(EZReplayManager.get.recording);
        Assert.NotNull(GameObject.Find("Character(Clone)"));
        // The rider is swapped for a ragdoll-style clone, so nothing tagged Character is left.
        Assert.Null(GameObject.FindGameObjectWithTag("Character"));
        Assert.False(bike.GetComponent<BikeCollision>().MZ);
        game.Run(0.02f);
        Assert.True(bike.crashed);

        // The bike goes free: its roll is no longer reset.
        bike.transform.eulerAngles = new Vector3(0, bike.transform.eulerAngles.y, 10);
        Assert.Contains("panels=CrashedAlert", game.Execute("run 2"));
        Assert.Equal(10, bike.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void NoThrowOffWithoutATrickOrSteering()
    {
        Game game = Play("Level=1");
        game.Run(1);
        // Here the lean and the steering come before the trick and stop before it, so both never
        // hold at once and MZ must stay true.
        game.Execute("spin -10");
        game.Execute("key left");
        game.Run(1.5f);
        game.Execute("click AnimationPlay");
        game.Execute("key none");
        game.Run(1.5f);
        Assert.True(game.Bike.GetComponent<BikeCollision>().MZ);
    }

    [Fact]
    public void SoundsAndEffectsFollowTheRide()
    {
        Game game = Play("Level=1");
        RMCRealisticMotorcycleController bike = game.Bike;
        game.Run(0.1f);
        Assert.NotNull(bike.engineAudio);
        Assert.True(bike.normalExhaustGas[0].emit);
        Assert.True(bike.heavyExhaustGas[0].emit);

        game.Execute("slip 0.5");
        game.Run(2);
        // The skid volume follows the slip value, and while the wheels slip the normal exhaust
        // turns off.
        Assert.Equal(0.5f, GameObject.Find("skidSound").GetComponent<AudioSource>().volume, 3);
        Assert.True(GameObject.Find("WheelSlip(Clone)").GetComponent<ParticleEmitter>().emit);
        Assert.False(bike.normalExhaustGas[0].emit);

        game.Execute("slip 0");
        game.Run(0.1f);
        Assert.False(GameObject.Find("WheelSlip(Clone)").GetComponent<ParticleEmitter>().emit);
        Assert.True(GameObject.Find("skidSound").GetComponent<AudioSource>().volume < 0.5f);
    }

    [Fact]
    public void EngineSoundsOffWithSoundImage1()
    {
        Game game = Play("Level=1", "soundImage1=1");
        game.Run(1);
        // With soundImage1=1 the bike gets no engine audio and no skid sound, yet it still moves.
        Assert.Null(game.Bike.engineAudio);
        Assert.Null(GameObject.Find("skidSound"));
        Assert.True(game.Bike.Speed > 0);
    }
}
