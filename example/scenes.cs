// The host's part, which Unity plays in the game: it builds each level's objects in code through
// the engine stand-in (level 0 the menu, 1 to 30 a mission each), sets the scripts' fields as the
// scenes would, and gives the frames a player's input. The tests build on the same scenes.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using RootMotion.FinalIK;

public static class scenes {
	/// <summary>
	/// Zero means the ad server has not started yet, so the server and the proxy are set up once
	/// per process, however many times boot runs.
	/// </summary>
	static int adPort;

	// Starts the house-ad stand-in behind the proxy setting, clears the saved values and loads
	// the menu.
	public static void boot (RuntimePlatform platform) {
		if (adPort == 0) {
			adPort = adServer.Start();
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + adPort);
		}
		Application.platform = platform;
		// Index 0 is "menu" and 1 to 30 are "mission1" to "mission30", which makes 31 levels in
		// all.
		Application.levels = new[] { "menu" }.Concat(Enumerable.Range(1, 30).Select(n => "mission" + n)).ToArray();
		// The builder gets the level index: 0 builds the menu and any other index builds the same
		// mission scene.
		Application.builder = level => { if (level == 0) menuScene(); else missionScene(); };
		// Saved values such as the chosen colour are wiped, so each boot starts from a fresh
		// player.
		PlayerPrefs.DeleteAll();
		// carMotor scales its friction stiffness and steering damp times by the time scale, so
		// this puts them back at their plain values.
		Time.timeScale = 1;
		// Any touch or held mouse button left over from an earlier session is cleared before the
		// menu loads.
		release();
		Engine.Load(0);
	}

	// The mission table, read from its data file as Unity reads a serialized field.
	public static mission.Mission[] missionTable () {
		// Each call builds a fresh array, so no two scenes share mission objects. The first line
		// is a header and is skipped, and the trick column holds space-separated numbers, so "1 3"
		// becomes {1, 3]. An empty trick field makes int.Parse throw.
		using (var reader = new StreamReader(typeof(mission).Assembly.GetManifestResourceStream("missions.csv")))
			return reader.ReadToEnd().Trim().Split('\n').Skip(1).Select(line => line.Split(',')).Select(f => new mission.Mission {
				isSecondMission = bool.Parse(f[0]), maxSecond = int.Parse(f[1]),
				isTrickMission = bool.Parse(f[2]), trickToDo = new mission.Tricks { trick = f[3].Split(' ').Select(int.Parse).ToArray() },
				isDontCrashGame = bool.Parse(f[4]), isPointGame = bool.Parse(f[5]), pointToDo = int.Parse(f[6]),
				thingsOnWindow = int.Parse(f[7]) }).ToArray();
	}

	static void menuScene () {
		Texture2D[] swatches = blanks(5), atvTextures = blanks(5);
		GameObject atv = make("atvModel", null, 0, 0);
		atv.AddComponent<Renderer>();
		GameObject colorMenu = make("colorMenu", null, 0, 0);
		// The five swatches sit at x 0.2, 0.35, 0.5, 0.65 and 0.8 on the row y 0.6, so "colour2"
		// is at the centre column.
		for (int x = 0; x < 5; x++) button("colour" + x, colorMenu, 0.2f + 0.15f * x, 0.6f, swatches[x]);
		button("clikcHereToPlay", colorMenu, 0.5f, 0.2f, blank());
		GameObject menuMission = make("menuMission", null, 0, 0);
		button("leftMainMenu", menuMission, 0.2f, 0.5f, blank());
		button("rightMainMenu", menuMission, 0.8f, 0.5f, blank());
		button("clikcHereToPlayMission", menuMission, 0.5f, 0.2f, blank());
		text("missionText", menuMission, 0.5f, 0.7f);
		// The mission page starts inactive under the colour page.
		menuMission.active = false;

		menu m = make("menu", null, 0, 0).AddComponent<menu>();
		m.atvModel = atv;
		m.textures = swatches;
		m.atvTextures = atvTextures;
		m.mainMenu = button("title", null, 0.5f, 0.5f, blank());
		m.colorMenu = colorMenu;
		m.menuMission = menuMission;
		mission missions = make("mission", null, 0, 0).AddComponent<mission>();
		missions.missions = missionTable();
		missions.currentMission = 1;

		GameObject ancestor = null;
		// The chain UI Root > Camera > Anchor > Panel gives the banner its four ancestors.
		// houseadnew.Start renames the fourth one up, UI Root, to "housead".
		foreach (string name in new[] { "UI Root", "Camera", "Anchor", "Panel" }) ancestor = make(name, ancestor, 0, 0);
		// loadbanner writes the downloaded image into this material, so it must be set before that
		// runs.
		make("banner", ancestor, 0, 0).AddComponent<houseadnew>().tempmat = new Material();
		button("studioPage", null, 0.9f, 0.1f, blank()).AddComponent<fb_link>();
		make("ads", null, 0, 0).AddComponent<showad>();
	}

	static void missionScene () {
		GameObject player = make("player", null, 0, 0.5f);
		// carMotor.Start takes distToGround from the y extent, 0.5, so IsGrounded casts 0.5 + 1.4
		// = 1.9 units down.
		player.AddComponent<Collider>().bounds.extents = new Vector3(0.6f, 0.5f, 1);
		player.AddComponent<Rigidbody>();
		player.AddComponent<Renderer>();
		player.AddComponent<CarColorSelector>().atvtextures = blanks(5);
		carMotor motor = player.AddComponent<carMotor>();
		// carMotor starts in gear 0, ratio 2.5, so full throttle gives 600 * 2.5 = 1500 torque on
		// each drive wheel.
		motor.gears = new[] { 2.5f, 1.6f, 1.1f, 0.8f };
		// Mask 1 is layer 0 alone, and the auto-respawn ground check only hits objects on that
		// layer.
		motor.myLayerMask = 1;
		motor.canRespawn = true;
		motor.wheels = new Wheels[4];
		for (int i = 0; i < 4; i++) {
			// Even indices sit at x -0.6 and odd ones at +0.6; indices 0 and 1 sit at z 1 and 2
			// and 3 at z -1. So wheels 0 and 1 are the front pair and 2 and 3 the rear pair.
			WheelCollider wheel = make("wheel" + i, player, i % 2 == 0 ? -0.6f : 0.6f, 0, i < 2 ? 1 : -1).AddComponent<WheelCollider>();
			wheel.radius = 0.35f;
			wheel.suspensionDistance = 0.3f;
			motor.wheels[i] = new Wheels { collider = wheel, wheelPref = make("wheelModel" + i, player, 0, 0).transform, driveWheel = i >= 2, steerWheel = i < 2, rearWheel = i >= 2 };
		}
		// One anti-roll bar joins wheels 0 and 1 and another joins wheels 2 and 3.
		for (int i = 0; i < 4; i += 2) {
			Antiroll_Bar bar = player.AddComponent<Antiroll_Bar>();
			bar.WheelL = motor.wheels[i].collider;
			bar.WheelR = motor.wheels[i + 1].collider;
		}
		motor.cameraTargetNormal = make("cameraTargetNormal", player, 0, 2, -4).transform;
		motor.cameraTargetCrash = make("cameraTargetCrash", player, 0, 6, -8).transform;
		// carMotor finds the camera by the name "camera" every frame to set its target.
		make("camera", null, 0, 2.5f, -4).AddComponent<cameraController>();

		GameObject leftRight = make("Left(Right", null, 0, 0);
		// carMotor reads these controls by name ("leftJoy", "rightJoy", "brake", "throttle"), so
		// renaming one silences that input.
		joystick("leftJoy", leftRight, 0.1f);
		joystick("rightJoy", leftRight, 0.3f);
		GameObject throttleBrake = make("throttle_brake", null, 0, 0);
		joystick("brake", throttleBrake, 0.7f);
		joystick("throttle", throttleBrake, 0.9f);
		GameObject jumps = make("jumpGUIs", null, 0, 0);
		string[] tricks = { "airwalk", "flip", "handlebarsit", "superman" };
		// The trick buttons sit at x 0.2, 0.4, 0.6 and 0.8 on the row y 0.35, so "flip" is the
		// second one.
		for (int i = 0; i < 4; i++) button(tricks[i], jumps, 0.2f + 0.2f * i, 0.35f, blank());

		GameObject rider = make("Rider", player, 0, 0.8f);
		animations riding = rider.AddComponent<animations>();
		riding.anim = rider.AddComponent<Animator>();
		riding.bipedIK = rider.AddComponent<BipedIK>();
		riding.footTargetBipedLeft = make("footLeft", player, -0.3f, 0.3f).transform;
		riding.footTargetBipedRight = make("footRight", player, 0.3f, 0.3f).transform;
		riding.handTargetBipedLeft = make("handLeft", player, -0.4f, 1.2f, 0.8f).transform;
		riding.handTargetBipedRight = make("handRight", player, 0.4f, 1.2f, 0.8f).transform;
		riding.spineStartTarget = make("spineStart", player, 0, 1.6f).transform;
		riding.spineRightTarget = make("spineRight", player, 0.5f, 1.6f).transform;
		riding.spineLeftTarget = make("spineLeft", player, -0.5f, 1.6f).transform;
		riding.handleBarTarget = make("handleBar", player, 0, 1.1f, 0.7f).transform;
		riding.normalPositionTarget = make("normalPosition", player, 0, 0.8f).transform;
		riding.root = make("ragdoll", rider, 0, 0);
		riding.root.active = false;
		riding.jumpGUis = jumps;
		riding.leftRightGUis = leftRight;
		// carMotor.Start reads the rider's Animator, so the rider must be set before that Start
		// runs.
		motor.rider = rider;

		// carMotor finds this button by name for the manual respawn.
		button("respawnButton", null, 0.95f, 0.9f, blank());
		Texture2D resume = blank();
		pauseButton pause = button("pauseButton", null, 0.05f, 0.9f, blank()).AddComponent<pauseButton>();
		// pauseButton instantiates this prefab; the clone it creates is named "mainMenu(Clone)".
		pause.prefabMenuNormal = menuPrefab<inGameMenu>("mainMenu", resume, resume);
		GameObject window = button("menuWindowInGame", null, 0.85f, 0.95f, blank());
		// The inset is one 30-pixel line laid out for a 1024x768 screen, which is the form
		// arrowsScaleAndPosition scales from.
		window.guiTexture.pixelInset = new Rect(-150, -30, 300, 30);
		window.AddComponent<arrowsScaleAndPosition>().enabled = false;
		GameObject points = make("inGamePointsWindow", null, 0.5f, -0.07f);
		points.AddComponent<pointWindowAnimation>();

		mission play = make("mission", null, 0, 0).AddComponent<mission>();
		play.missions = missionTable();
		play.trickDone = new mission.Tricks();
		play.inGameMissionText = text("missionHud", window, 0, 0);
		play.pointWindow = points;
		play.trickText = text("trickText", points, 0, 0.02f);
		play.pointText = text("pointText", points, 0, -0.02f);
		points.active = false;
		play.winPref = menuPrefab<endMenuWin>("winMenu", resume, blank());
		play.losePref = menuPrefab<endMenuLose>("loseMenu", resume, blank());

		make("road", null, 0, 0).tag = "road";
		GameObject ramp = make("ramp", null, 0, 0, 10);
		// carMotor reads the tags "road" and "ramps" to tell leaving a ramp and landing apart from
		// a crash.
		ramp.tag = "ramps";
		ramp.AddComponent<collision>();
		make("tree", null, 3, 0, 20);
		// carMotor.Start finds the skid mark renderer by its type, not by its name.
		make("Skidmarks", null, 0, 0).AddComponent<Skidmarks>();
	}

	// The pause, win and lose windows: main menu, resume or next level, and restart.
	static GameObject menuPrefab<T> (string name, Texture2D resumeTexture, Texture2D buttonTexture) where T : MonoBehaviour {
		GameObject root = make(name, null, 0, 0);
		// The three window types share field names but no base type, so the fields are set by name
		// at run time. A type without one of them throws at this point.
		dynamic window = root.AddComponent<T>();
		window.mainMenu = button("mainMenuButton", root, 0.3f, 0.6f, blank());
		window.resumeOrNextLevel = button("resumeOrNextLevel", root, 0.5f, 0.6f, buttonTexture);
		window.restart = button("restart", root, 0.7f, 0.6f, blank());
		window.resumeTexture = resumeTexture;
		return Engine.Prefab(root);
	}

	static GameObject make (string name, GameObject parent, float x, float y, float z = 0) {
		var go = new GameObject(name);
		// A null parent makes the object a root. For GUI objects, x and y are screen fractions.
		go.transform.parent = parent ? parent.transform : null;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A button 80 pixels wide centred at (x, y), fractions of the screen.
	static GameObject button (string name, GameObject parent, float x, float y, Texture2D texture) {
		GameObject go = make(name, parent, x, y);
		GUITexture face = go.AddComponent<GUITexture>();
		face.texture = texture;
		// The inset runs from -40 to 40 on each axis around the object's point, which gives an 80
		// by 80 pixel square.
		face.pixelInset = new Rect(-40, -40, 80, 80);
		return go;
	}

	static GameObject text (string name, GameObject parent, float x, float y) {
		GameObject go = make(name, parent, x, y);
		GUIText label = go.AddComponent<GUIText>();
		label.fontSize = 20;
		// Labels are drawn 10 pixels right of and 10 pixels below their point.
		label.pixelOffset = new Vector2(10, -10);
		go.AddComponent<fontScale>();
		return go;
	}

	// An on-screen control: its Joystick is off until fontScale has placed its label.
	static void joystick (string name, GameObject parent, float x) {
		GameObject go = button(name, parent, x, 0.15f, blank());
		go.AddComponent<GUIText>().fontSize = 16;
		go.AddComponent<Joystick>().enabled = false;
		go.AddComponent<fontScale>();
	}

	// Placeholder art.
	static Texture2D blank () { return new Texture2D(1, 1); }
	/// <summary>
	/// Each entry is a separate 1x1 texture.
	/// </summary>
	static Texture2D[] blanks (int count) { return Enumerable.Range(0, count).Select(i => blank()).ToArray(); }

	// A player's input: where a button is on the screen, a tap (a touch that begins, or a left
	// click off the touch platforms) for one frame, and a press held until release.
	public static Vector2 at (string name) {
		// This uses the world position, so a parent's offset is added. For example, "colour2"
		// under colorMenu at (0, 0) is at (0.5, 0.6), which becomes (512, 460.8) on a 1024x768
		// screen.
		Vector3 p = GameObject.Find(name).transform.position;
		return new Vector2(p.x * Screen.width, p.y * Screen.height);
	}
	public static void press (Vector2 point) {
		// Only the Linux player gets the mouse; every other platform gets a touch.
		if (Application.platform == RuntimePlatform.LinuxPlayer) {
			Input.mouseHeld = Input.mouseClicked = true;
			Input.mousePosition = point;
		} else {
			Input.touches.Add(new Touch { phase = TouchPhase.Began, position = point });
		}
	}
	public static void press (string name) { press(at(name)); }
	public static void release () {
		// Every touch and the held mouse button are cleared.
		Input.touches.Clear();
		Input.mouseHeld = false;
	}
	public static void tap (Vector2 point) {
		press(point);
		// The press lasts exactly one engine step.
		Engine.Step();
		release();
	}
	public static void tap (string name) { tap(at(name)); }
	/// <summary>
	/// Each count advances the engine one step.
	/// </summary>
	public static void frames (int count) { for (int i = 0; i < count; i++) Engine.Step(); }
}
