using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The tests' side of the host: a level started on a platform, and the ATV flown and landed as
// the physics would report it.
static class play {
	public static GameObject atv { get { return GameObject.Find("player"); } }
	public static carMotor motor { get { return atv.GetComponent<carMotor>(); } }
	public static mission game { get { return GameObject.Find("mission").GetComponent<mission>(); } }
	public static Animator rider { get { return GameObject.Find("Rider").GetComponent<Animator>(); } }

	public static void start (int level, RuntimePlatform platform = RuntimePlatform.Android, int width = 1024, int height = 768) {
		Screen.width = width;
		Screen.height = height;
		scenes.boot(platform);
		if (level == 0) return;
		Application.LoadLevel(level);
		scenes.frames(3);
	}

	public static void hit (string what, string message) { atv.SendMessage(message, new Collision { gameObject = GameObject.Find(what) }); }

	public static void takeOff () {
		hit("ramp", "OnCollisionExit");
		atv.transform.position = new Vector3(0, 3, 12);
		scenes.frames(2);
	}

	public static void land (string on = "road") {
		atv.transform.position = new Vector3(0, 0.5f, 20);
		hit(on, "OnCollisionEnter");
		scenes.frames(1);
		hit(on, "OnCollisionStay");
	}

	// Frames run until the condition holds; how many it took.
	public static int until (Func<bool> condition, int most = 1000) {
		int count = 0;
		for (; !condition() && count < most; count++) Engine.Step();
		return count;
	}
}
