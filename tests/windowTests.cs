/*
 * Drives the pause, win and lose windows through the play and scenes helpers, then checks pause
 * state, the loaded level and the saved "currentLevel" progress. Each test starts a level on a
 * platform, opens a window by the route open picks, taps one of its buttons by path under the
 * window's clone, and reads Time.timeScale, Application.loadedLevel and PlayerPrefs. A mission
 * captured before the tap reads false afterwards only once its scene has been unloaded, which is
 * how a reload is told from a resume.
 */
using UnityEngine;
using Xunit;
using static play;
using static scenes;

public class windowTests {
	/// <summary>
	/// Paused means timeScale 0, a kinematic ATV, and the throttle/brake and menuWindowInGame
	/// objects not both found; unpaused means all three reversed.
	/// </summary>
	static void paused (bool paused) {
		Assert.Equal(paused ? 0 : 1, Time.timeScale);
		Assert.Equal(paused, atv.rigidbody.isKinematic);
		Assert.Equal(!paused, GameObject.Find("throttle_brake") && GameObject.Find("menuWindowInGame"));
	}

	static void open (string window) {
		if (window == "mainMenu") tap("pauseButton");
		else if (window == "winMenu") game.win = true;
		else {
			// The lose window is reached by crashing: the ATV leaves the ramp and lands on the
			// tree.
			takeOff();
			land("tree");
		}
		// Waits at most 1000 frames for the clone, then one more before the caller reads state.
		until(() => GameObject.Find(window + "(Clone)"));
		frames(1);
	}

	[Fact]
	public void thePauseButtonOpensOneMenuAtATime () {
		start(5);
		// A tap away from the pause button opens nothing.
		tap(new Vector2(300, 700));
		Assert.Null(GameObject.Find("mainMenu(Clone)"));
		tap("pauseButton");
		tap("pauseButton");
		// Destroy takes effect at the frame's end, so Find after one frame would still see a
		// second clone if the two taps had made one.
		UnityEngine.Object.Destroy(GameObject.Find("mainMenu(Clone)"));
		frames(1);
		Assert.Null(GameObject.Find("mainMenu(Clone)"));
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, 5, "resumeOrNextLevel", false, 5, false)]
	[InlineData(RuntimePlatform.LinuxPlayer, 5, "resumeOrNextLevel", false, 5, false)]
	[InlineData(RuntimePlatform.Android, 5, "resumeOrNextLevel", true, 6, true)]
	[InlineData(RuntimePlatform.LinuxPlayer, 5, "resumeOrNextLevel", true, 6, true)]
	[InlineData(RuntimePlatform.Android, 15, "resumeOrNextLevel", true, 1, true)]
	[InlineData(RuntimePlatform.LinuxPlayer, 15, "resumeOrNextLevel", true, 1, true)]
	[InlineData(RuntimePlatform.Android, 5, "mainMenuButton", false, 0, true)]
	[InlineData(RuntimePlatform.LinuxPlayer, 5, "mainMenuButton", false, 0, true)]
	[InlineData(RuntimePlatform.Android, 5, "restart", false, 5, true)]
	[InlineData(RuntimePlatform.LinuxPlayer, 5, "restart", false, 5, true)]
	public void theInGameMenuPausesAndEachButtonDoesAsNamed (RuntimePlatform platform, int from, string button, bool nextLevel, int level, bool reloaded) {
		start(from, platform);
		// Giving the prefab's resume button a fresh texture makes these rows expect a next level
		// instead: 5 goes to 6, 15 wraps to 1, and currentLevel is saved as 1.
		if (nextLevel)
			foreach (Transform part in GameObject.Find("pauseButton").GetComponent<pauseButton>().prefabMenuNormal.transform)
				if (part.name == "resumeOrNextLevel") part.guiTexture.texture = new Texture2D(1, 1);
		mission before = game;
		open("mainMenu");
		paused(true);
		tap("mainMenu(Clone)/" + button);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(level, Application.loadedLevel);
		// A mission from an unloaded scene compares false, so !before is true only after a reload.
		Assert.Equal(reloaded, !before);
		Assert.Equal(nextLevel ? 1 : 0, PlayerPrefs.GetInt("currentLevel"));
		if (!reloaded) paused(false);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, 15, "resumeOrNextLevel", 1)]
	[InlineData(RuntimePlatform.LinuxPlayer, 15, "resumeOrNextLevel", 1)]
	[InlineData(RuntimePlatform.Android, 7, "resumeOrNextLevel", 8)]
	[InlineData(RuntimePlatform.LinuxPlayer, 7, "resumeOrNextLevel", 8)]
	[InlineData(RuntimePlatform.Android, 7, "mainMenuButton", 0)]
	[InlineData(RuntimePlatform.LinuxPlayer, 7, "mainMenuButton", 0)]
	public void theWinWindowGoesOnAndWrapsFromFifteenToOne (RuntimePlatform platform, int level, string button, int next) {
		start(level, platform);
		open("winMenu");
		tap("winMenu(Clone)/" + button);
		Assert.Equal(next, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "restart", 4)]
	[InlineData(RuntimePlatform.LinuxPlayer, "restart", 4)]
	[InlineData(RuntimePlatform.Android, "mainMenuButton", 0)]
	[InlineData(RuntimePlatform.LinuxPlayer, "mainMenuButton", 0)]
	public void theLoseWindowRestartsOrLeaves (RuntimePlatform platform, string button, int next) {
		start(4, platform);
		mission before = game;
		open("loseMenu");
		paused(true);
		tap("loseMenu(Clone)/" + button);
		Assert.Equal(next, Application.loadedLevel);
		// Both buttons load a scene, so the old mission is always gone here.
		Assert.False(before);
		Assert.Equal(1, Time.timeScale);
	}

	// Progress goes up by one only when the window offers no resume and the saved level isn't
	// past this one; a tap beside the buttons changes nothing.
	[Theory]
	[InlineData("winMenu", 3, 3, 4)]
	[InlineData("winMenu", 4, 2, 4)]
	[InlineData("loseMenu", 4, 4, 5)]
	[InlineData("loseMenu", 9, 4, 9)]
	[InlineData("mainMenu", 3, 3, 3)]
	public void progressIsSavedUpToThePlayedLevel (string window, int saved, int level, int expected) {
		// Worked rows: winMenu with saved 3 on level 3 saves 4, but saved 4 on level 2 stays 4;
		// mainMenu, which offers resume, leaves 3 as it was.
		start(level);
		PlayerPrefs.SetInt("currentLevel", saved);
		open(window);
		Assert.Equal(expected, PlayerPrefs.GetInt("currentLevel"));
		// The corner point lies beside the buttons, so the window, level and pause must all hold.
		tap(new Vector2(5, 5));
		frames(1);
		Assert.NotNull(GameObject.Find(window + "(Clone)"));
		Assert.Equal(level, Application.loadedLevel);
		paused(true);
	}
}
