using System.IO;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;
using static play;
using static scenes;

public class drivingTests {
	/// <summary>
	/// The asserts treat wheel 0 as a steered front wheel with no torque, and wheel 2 as a driven
	/// rear wheel with no steering.
	/// </summary>
	static WheelCollider wheel (int i) { return motor.wheels[i].collider; }

	[Fact]
	public void throttleAndSteeringDriveTheWheels () {
		start(1);
		press("throttle");
		frames(30);
		Assert.True(motor.gas > 0.95f);
		// The torque is 600 times a factor that depends on the revs times gas. With gas near 1
		// this is about 1500. The next test shows the factor dropping to 1.6 at 500 rpm and
		// returning to 2.5 at 100 rpm.
		Assert.Equal(600 * 2.5f * motor.gas, wheel(2).motorTorque, 3);
		Assert.Equal(0, wheel(0).motorTorque);
		release();
		press("rightJoy");
		frames(100);
		float slow = wheel(0).steerAngle;
		Assert.True(motor.side > 0.95f && slow > 20);
		Assert.Equal(0, wheel(2).steerAngle);
		// Over 20 degrees of steer at rest must fall under 11 at a speed of 60, so the steering
		// narrows as speed rises.
		atv.rigidbody.velocity = new Vector3(0, 0, 60);
		frames(100);
		Assert.True(wheel(0).steerAngle < 11);
		release();
		press("brake");
		frames(30);
		Assert.True(motor.gas < -0.95f);
		release();
		press("leftJoy");
		frames(100);
		Assert.True(motor.side < -0.95f && wheel(0).steerAngle < 0);
	}

	[Fact]
	public void aWheelSpinningAgainstTheGasIsBrakedAndGearsFollowTheRevs () {
		start(1);
		press("throttle");
		frames(30);
		// Only the rear wheel turning against the gas, at -50 rpm, gets the 1000 brake torque.
		// Wheel 3, at +100 rpm, gets none.
		wheel(2).rpm = -50;
		wheel(3).rpm = 100;
		frames(1);
		Assert.Equal(1000, wheel(2).brakeTorque);
		Assert.Equal(0, wheel(3).brakeTorque);
		wheel(2).rpm = wheel(3).rpm = 500;
		frames(2);
		Assert.Equal(600 * 1.6f * motor.gas, wheel(2).motorTorque, 3);
		wheel(2).rpm = wheel(3).rpm = 100;
		frames(2);
		Assert.Equal(600 * 2.5f * motor.gas, wheel(2).motorTorque, 3);
	}

	[Theory]
	[InlineData(7, false, 2300)]
	[InlineData(12, true, 2300)]
	[InlineData(17, false, 0)]
	public void aBurnoutIsFullSteerAndGasBetweenEightAndSixteen (float speed, bool burnout, float rearBrake) {
		start(1);
		atv.rigidbody.velocity = new Vector3(0, 0, speed);
		press("throttle");
		press("rightJoy");
		frames(80);
		Assert.Equal(burnout, motor.isDoingABurnOut);
		Assert.Equal(rearBrake, wheel(2).brakeTorque);
	}

	[Fact]
	public void fullGasOrBrakeInTheAirPitchesTheAtv () {
		start(1);
		takeOff();
		press("throttle");
		frames(50);
		// After one second of full gas in the air, the rotation is between 60 and 100 and the ATV
		// pitches with positive x angular velocity. Holding the brake reverses both.
		Assert.InRange(motor.rotation, 60, 100);
		Assert.True(atv.rigidbody.angularVelocity.x > 0);
		release();
		press("brake");
		frames(100);
		Assert.True(motor.rotation < 0 && atv.rigidbody.angularVelocity.x < 0);
	}

	[Fact]
	public void rampTakeOffAndUprightLandingEndTheAir () {
		start(1);
		takeOff();
		Assert.True(motor.inAir);
		land("ramp");
		Assert.False(motor.inAir);
		Assert.False(motor.crash);
	}

	[Theory]
	[InlineData("tree", 0, "")]
	[InlineData("road", 180, "")]
	[InlineData("road", 0, "flip")]
	public void badLandingsCrashAndTheCameraFollowsTheCrash (string on, float roll, string trick) {
		start(1);
		takeOff();
		if (trick != "") tap("jumpGUIs/" + trick);
		atv.transform.localEulerAngles = new Vector3(0, 0, roll);
		land(on);
		frames(1);
		Assert.True(motor.crash);
		Assert.Same(motor.cameraTargetCrash, GameObject.Find("camera").GetComponent<cameraController>().target);
		int over = until(() => !motor.crash);
		// The crash lasts about three seconds. When it ends, the camera has reached the crash
		// target within 0.01. It switches back to the normal target one frame later.
		Assert.InRange(over, 145, 152);
		Assert.True((GameObject.Find("camera").transform.position - motor.cameraTargetCrash.position).magnitude < 0.01f);
		frames(1);
		Assert.Same(motor.cameraTargetNormal, GameObject.Find("camera").GetComponent<cameraController>().target);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.LinuxPlayer)]
	public void theRespawnButtonLiftsAndStraightensThenRests (RuntimePlatform platform) {
		start(1, platform);
		atv.transform.localEulerAngles = new Vector3(0, 0, 90);
		tap("respawnButton");
		Assert.Equal(3, atv.transform.position.y, 3);
		Assert.Equal(1, atv.transform.up.y, 3);
		// A second tap right away leaves the height at 3. The button can be used again only once
		// canRespawn turns true, after about three seconds.
		tap("respawnButton");
		Assert.Equal(3, atv.transform.position.y, 3);
		Assert.InRange(until(() => motor.canRespawn), 145, 152);
		tap(new Vector2(5, 5));
		Assert.Equal(3, atv.transform.position.y, 3);
	}

	[Fact]
	public void noGroundForThreeSecondsRespawns () {
		start(1);
		atv.transform.position = new Vector3(0, 10, 0);
		// At a height of 10 the wheels' downward rays miss the ground. After about three seconds
		// the ATV is lifted to 12.5, which is 2.5 above where it was put.
		Assert.InRange(until(() => atv.transform.position.y > 10), 148, 152);
		Assert.Equal(12.5f, atv.transform.position.y, 3);
	}

	[Fact]
	public void wheelModelsFollowTheirCollidersAndSkiddingLeavesMarks () {
		start(1);
		Assert.Equal(0.35f, motor.wheels[0].wheelPref.position.y, 3);
		Assert.Equal(1, motor.wheels[0].wheelPref.position.z, 3);
		// Three frames of sideways slip on a rear wheel leave three marks on the ground. The first
		// mark is joined to nothing (-1) and each later one to the mark before it. With the slip
		// back to 0, the wheel's chain ends at -1.
		wheel(2).sidewaysSlip = 10;
		frames(3);
		Skidmarks skid = GameObject.Find("Skidmarks").GetComponent<Skidmarks>();
		Assert.Equal(3, skid.marks.Count);
		Assert.Equal(new[] { -1, 0, 1 }, skid.joinedTo);
		Assert.Equal(0, skid.marks[2].y);
		wheel(2).sidewaysSlip = 0;
		frames(1);
		Assert.Equal(-1, motor.wheels[2].lastSkidmark);
		atv.transform.position = new Vector3(0, 1, 0);
		frames(1);
		Assert.Equal(0.7f, motor.wheels[0].wheelPref.position.y, 3);
	}

	[Fact]
	public void theAntiRollBarPushesTheCompressedWheelUp () {
		start(1);
		GameObject.Find("wheel1").transform.localPosition = new Vector3(0.6f, 0.12f, 1);
		atv.rigidbody.forces.Clear();
		frames(1);
		Vector3[] left = atv.rigidbody.forces[0], right = atv.rigidbody.forces[1];
		Assert.Equal(2000, left[0].y, 1);
		Assert.Equal(-0.6f, left[1].x, 3);
		Assert.Equal(-2000, right[0].y, 1);
		GameObject.Find("wheel1").transform.localPosition = new Vector3(0.6f, 1, 1);
		atv.rigidbody.forces.Clear();
		frames(1);
		Assert.Equal(2500, atv.rigidbody.forces[0][0].y, 1);
		Assert.Equal(-1, atv.rigidbody.forces[1][1].z);
	}

	[Theory]
	[InlineData("flip", "j", 59)]
	[InlineData("handlebarsit", "h", 116)]
	[InlineData("airwalk", "g", 106)]
	[InlineData("superman", "f", 111)]
	public void eachTrickEasesTheRiderOutAndBackInItsOwnTime (string trick, string key, int length) {
		// Each trick is checked on both platforms. On Android it is a tap on its jumpGUIs button,
		// and on desktop a key press. The trick flag stays on for length - 1 frames while the left
		// foot's IK weight is below 0.8. Afterwards the weights are back at 0.8 and 1.
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.LinuxPlayer }) {
			start(1, platform);
			takeOff();
			if (platform == RuntimePlatform.Android) {
				Assert.True(GameObject.Find("jumpGUIs/" + trick) && !GameObject.Find("Left(Right"));
				tap("jumpGUIs/" + trick);
			} else {
				Input.keyPressed = key;
				// One frame is stepped directly, because the key press is cleared at the end of a
				// frame.
				Engine.Step();
			}
			Assert.True(rider.GetBool(trick));
			BipedIK ik = GameObject.Find("Rider").GetComponent<BipedIK>();
			frames(length - 1);
			Assert.True(rider.GetBool(trick) && ik.positionWeights[AvatarIKGoal.LeftFoot] < 0.8f);
			frames(1);
			Assert.False(rider.GetBool(trick));
			Assert.Equal(0.8f, ik.positionWeights[AvatarIKGoal.LeftFoot]);
			Assert.Equal(1f, ik.positionWeights[AvatarIKGoal.RightHand]);
		}
	}

	[Fact]
	public void aCrashThrowsTheRiderOffForTwoSecondsAndTheSpineLeans () {
		start(1);
		takeOff();
		land("tree");
		frames(1);
		GameObject body = GameObject.Find("Rider");
		Assert.False(rider.enabled || body.GetComponent<BipedIK>().enabled);
		Assert.Null(body.transform.parent);
		Assert.NotNull(GameObject.Find("ragdoll"));
		// The rider stays off the ATV for about two seconds (100 frames). After that it is
		// parented to the ATV again and the ragdoll is gone.
		Assert.InRange(until(() => rider.enabled), 98, 102);
		Assert.Same(atv.transform, body.transform.parent);
		Assert.Null(GameObject.Find("ragdoll"));
		Assert.True(GameObject.Find("Left(Right") && !GameObject.Find("jumpGUIs"));
		press("rightJoy");
		frames(100);
		Assert.Equal(0.5f, body.GetComponent<BipedIK>().solvers.spine.IKPosition.x, 2);
		release();
		press("leftJoy");
		frames(100);
		Assert.Equal(-0.5f, body.GetComponent<BipedIK>().solvers.spine.IKPosition.x, 2);

		// A desktop scene without the on-screen joysticks leans on the arrow keys.
		start(1, RuntimePlatform.LinuxPlayer);
		// Destroy takes effect at the end of the next frame, so the joysticks are gone from the
		// first of the 100 frames onward.
		UnityEngine.Object.Destroy(GameObject.Find("rightJoy"));
		UnityEngine.Object.Destroy(GameObject.Find("leftJoy"));
		body = GameObject.Find("Rider");
		Input.horizontal = 1;
		frames(100);
		Assert.Equal(0.5f, body.GetComponent<BipedIK>().solvers.spine.IKPosition.x, 2);
		Input.horizontal = -1;
		frames(100);
		// Input.horizontal is static and is never cleared between frames, so it is reset here by
		// hand.
		Input.horizontal = 0;
		Assert.Equal(-0.5f, body.GetComponent<BipedIK>().solvers.spine.IKPosition.x, 2);
	}

	[Fact]
	public void theCollisionLoggerNamesWhatHitsIt () {
		start(1);
		var output = new StringWriter();
		TextWriter before = System.Console.Out;
		// Console output is captured, so the text the logger writes can be compared with the
		// expected name.
		System.Console.SetOut(output);
		GameObject.Find("ramp").SendMessage("OnCollisionEnter", new Collision { gameObject = atv });
		System.Console.SetOut(before);
		Assert.Equal("player", output.ToString().Trim());
		// Layer 8 must be set to ignore collisions with itself once the level is running.
		Assert.True(Physics.GetIgnoreLayerCollision(8, 8));
	}
}
