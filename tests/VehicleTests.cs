/*
 * Tests the car parts in a bare scene with gravity off: the anti-roll axle, the brakes, the crash
 * sounds and the following camera. Wheel state such as `groundHit` is set by hand so each frame's
 * result can be checked exactly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests
{
    public VehicleTests() { Scene.New(); }

    [Fact]
    public void AxleSpinsAndLowersTheWheelsPushesAgainstRollAndRestoresFrictionAfterASkid()
    {
        GameObject car = Scene.Make("Car");
        Rigidbody body = car.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.mass = 1000;
        var axle = car.AddComponent<AxeStableBar>();
        // Each wheel turns at 60 rpm, steers 15 degrees and has a sideways friction extremum of 1.
        WheelCollider Wheel(float x)
        {
            var w = Scene.Add<WheelCollider>(parent: car.transform);
            w.transform.localPosition = new Vector3(x, 0, 0);
            w.suspensionSpring.spring = 1000;
            w.sidewaysFriction.extremumValue = 1;
            w.rpm = 60;
            w.steerAngle = 15;
            return w;
        }
        axle.wheelLeft = Wheel(-1);
        axle.wheelRight = Wheel(1);
        axle.wheelLeftObject = Scene.Make(parent: car.transform);
        axle.wheelRightObject = Scene.Make(parent: car.transform);
        axle.NewCenterOfMass = Scene.Make(parent: car.transform).transform;
        axle.NewCenterOfMass.localPosition = new Vector3(0, -0.5f, 0.25f);
        // Only the left wheel touches the ground. Its 0.5 sideways slip lowers friction to 0.7.
        axle.wheelLeft.groundHit = new WheelHit { point = new Vector3(-1, -0.6f, 0), sidewaysSlip = 0.5f };
        Engine.Frame();
        Assert.Equal(new Vector3(0, -0.5f, 0.25f), body.centerOfMass);
        // One frame at 60 rpm spins the visual wheel by -7.2 degrees on x, combined with the 15
        // degree steer. The grounded left wheel sits at y -0.1 and the airborne right wheel at y
        // -0.3.
        Assert.True(Quaternion.Angle(Quaternion.Euler(-7.2f, 15, 0), axle.wheelLeftObject.transform.localRotation) < 0.1f);
        Assert.Equal(-0.1f, axle.wheelLeftObject.transform.localPosition.y, 3);
        Assert.Equal(-0.3f, axle.wheelRightObject.transform.localPosition.y, 3);
        // The one-sided contact makes the axle push the body upward.
        Assert.True(body.velocity.y > 0);
        Assert.Equal(0.7f, axle.wheelLeft.sidewaysFriction.extremumValue, 3);
        // With the right visual removed the axle still runs. A skid with no ground contact leaves
        // friction at 0.7, and grip with no slip restores it to 1.
        axle.wheelRightObject = null;
        axle.wheelLeft.groundHit = new WheelHit { sidewaysSlip = -1 };
        Engine.Frame();
        Assert.Equal(0.7f, axle.wheelLeft.sidewaysFriction.extremumValue);
        axle.wheelLeft.groundHit = new WheelHit { point = new Vector3(-1, -0.6f, 0) };
        Engine.Frame();
        Assert.Equal(1f, axle.wheelLeft.sidewaysFriction.extremumValue);
    }

    [Fact]
    public void BrakesSetEveryListedWheelToItsShareOfTheTorque()
    {
        var brakes = Scene.Add<BrakesController>();
        brakes.BrakeTorque = 1000;
        brakes.BrakeWheels = new[] { Scene.Add<WheelCollider>(), Scene.Add<WheelCollider>() };
        // A 0.25 input on 1000 torque gives each listed wheel 250.
        brakes.SetBrakeTorque(0.25f);
        Assert.All(brakes.BrakeWheels, w => Assert.Equal(250, w.brakeTorque));
    }

    [Fact]
    public void CrashSoundPlaysOneOfItsSoundsAtRandom()
    {
        var crash = Scene.Add<CrashSoundController>();
        crash.CrashSounds = new[] { Scene.Add<AudioSource>(), Scene.Add<AudioSource>(), Scene.Add<AudioSource>() };
        // The seed makes the 10 plays repeatable: they must start at least two of the three
        // sources.
        Random.seed = 3;
        for (int n = 0; n < 10; n++) crash.PlayChrashSound();
        Assert.InRange(crash.CrashSounds.Count(s => s.isPlaying), 2, 3);
    }

    [Fact]
    public void CameraFollowsAtItsDistanceTurnsWithinAboutTwentyDegreesAndSwingsBehind()
    {
        GameObject car = Scene.Make("Car");
        car.AddComponent<Rigidbody>().useGravity = false;
        car.transform.position = new Vector3(0, 0, 10);
        var follow = Scene.Add<CameraController_for_asset>("MainCamera");
        follow.gameObject.AddComponent<Camera>();
        follow.FollowObject = car;
        follow.distance = 5;
        follow.turnSpeed = 1;
        // With the car at z 10 and distance 5, the camera settles at z 5.
        Engine.Frame();
        Assert.True(Vector3.Distance(new Vector3(0, 0, 5), follow.transform.position) < 0.01f);
        // Five turns of 8 request 40 degrees, but only 24 degrees are applied.
        for (int n = 0; n < 5; n++) follow.turnCamera(8);
        Engine.Frame();
        Vector3 turned = car.transform.position + Quaternion.Euler(0, 24, 0) * new Vector3(0, 0, -5);
        Assert.True(Vector3.Distance(turned, follow.transform.position) < 0.01f);
        // After the car drives along +x for 300 frames, the camera has swung behind it to more
        // than 4 units on the -x side.
        car.rigidbody.velocity = new Vector3(5, 0, 0);
        Engine.Frame(300);
        Vector3 offset = follow.transform.position - car.transform.position;
        Assert.True(offset.x < -4, offset.ToString());
    }
}
