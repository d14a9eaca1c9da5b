// The start: loads the menu (level 0) and plays one short session on a phone as a player would,
// printing what the game's scripts show.
using System;
using UnityEngine;

public static class Program {
	public static void Main () {
		// Booting as Android makes every script read touches, so each press and tap below arrives
		// as a touch rather than a mouse click.
		scenes.boot(RuntimePlatform.Android);
		scenes.frames(5);
		// This tap goes to a raw screen point; every later tap finds its button's screen position
		// by name through scenes.at.
		scenes.tap(new Vector2(512, 384));
		scenes.tap("colour2");
		// The colour index saved under "col" is read right after the colour2 tap.
		show("colour saved", PlayerPrefs.GetInt("col"));
		scenes.tap("clikcHereToPlay");
		scenes.frames(2);
		// The mission text is read before and after the right arrow tap, so the two lines show
		// what that tap changed.
		show("menu", GameObject.Find("missionText").guiText.text);
		scenes.tap("rightMainMenu");
		scenes.frames(1);
		show("menu", GameObject.Find("missionText").guiText.text);
		scenes.tap("clikcHereToPlayMission");
		scenes.frames(2);
		show("level", Application.loadedLevel);
		show("HUD", GameObject.Find("missionHud").guiText.text);

		GameObject atv = GameObject.Find("player");
		carMotor motor = atv.GetComponent<carMotor>();
		// While the throttle is held, carMotor lerps gas toward 1. Wheel 2 is a rear drive wheel,
		// so its torque is power times the current gear ratio times gas.
		scenes.press("throttle");
		scenes.frames(40);
		show("gas", motor.gas.ToString("f2") + ", rear wheel torque " + motor.wheels[2].collider.motorTorque.ToString("f0"));
		scenes.release();
		// The ramp carries the tag "ramps", so this exit sets carMotor.inAir. The next line lifts
		// the ATV off the ground.
		atv.SendMessage("OnCollisionExit", new Collision { gameObject = GameObject.Find("ramp") });
		atv.transform.position = new Vector3(0, 3, 12);
		scenes.frames(2);
		show("in the air", motor.inAir);
		scenes.tap("jumpGUIs/flip");
		scenes.frames(70);
		atv.transform.position = new Vector3(0, 0.5f, 20);
		// Touching the road while in the air either lands the ATV or crashes it, depending on
		// whether carMotor's down ray finds ground.
		atv.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find("road") });
		scenes.frames(2);
		show("popup", GameObject.Find("trickText").guiText.text + ", " + GameObject.Find("pointText").guiText.text);
		show("HUD", GameObject.Find("missionHud").guiText.text);
		scenes.frames(90);
		// The win window is looked up by the name of its instantiated clone.
		show("end of the mission", GameObject.Find("winMenu(Clone)") ? "win window" : "no window");
		scenes.tap("winMenu(Clone)/resumeOrNextLevel");
		show("level", Application.loadedLevel);
	}

	static void show (string what, object value) { Console.WriteLine(what + ": " + value); }
}
