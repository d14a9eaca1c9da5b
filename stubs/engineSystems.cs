// Plain stand-in for the Unity engine (UnityEngine): time, screen, input, levels, saved values and
// the web. The host sets the platform, the screen size, each frame's input and the level builder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum TouchPhase { Began, Stationary }
	public enum TextureFormat { RGB565 }

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen {
		public static int width = 1024, height = 768;
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// The host sets the input for the coming frame; a touch that began is held after it, while
	// a mouse click and a key press last one frame.
	public static class Input {
		public static List<Touch> touches = new List<Touch>();
		public static bool mouseHeld, mouseClicked;
		public static Vector3 mousePosition;
		public static string keyPressed = "";
		public static float horizontal;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches[index]; }
		public static bool GetMouseButtonDown (int button) { return mouseClicked; }
		public static bool GetMouseButton (int button) { return mouseHeld; }
		public static bool GetKeyDown (string name) { return keyPressed == name; }
		public static float GetAxis (string axisName) { return horizontal; }

		internal static void next () {
			touches = touches.Select(t => new Touch { phase = TouchPhase.Stationary, position = t.position }).ToList();
			mouseClicked = false;
			keyPressed = "";
		}
	}

	public static class Application {
		static int pending = -1;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int loadedLevel;
		// The host's: the level names by build index, and what builds a level's objects.
		public static string[] levels = { "menu" };
		public static Action<int> builder;
		public static string openedURL;

		public static void LoadLevel (int index) { pending = index; }
		public static void LoadLevel (string name) { pending = Array.IndexOf(levels, name); }

		// There is no browser: the URL is printed and kept for the host.
		public static void OpenURL (string url) {
			Console.WriteLine("open " + url);
			openedURL = url;
		}

		// At the end of a frame: the scene's objects go and the level's builder makes the next.
		internal static void load () {
			if (pending < 0) return;
			foreach (GameObject go in GameObject.scene.ToList()) Engine.destroy(go);
			loadedLevel = pending;
			pending = -1;
			builder(loadedLevel);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt (string key) { int value; values.TryGetValue(key, out value); return value; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void DeleteAll () { values.Clear(); }
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// A real HTTP GET through the machine's proxy setting (HttpClient.DefaultProxy). It finishes
	// before the constructor returns, so a coroutine that yields it goes on in the next frame.
	public class WWW {
		public string text = "";
		byte[] bytes = new byte[0];

		public WWW (string url) {
			try {
				using (var client = new HttpClient()) bytes = client.GetByteArrayAsync(url).Result;
				text = Encoding.UTF8.GetString(bytes);
			} catch (Exception e) {
				Console.WriteLine("WWW " + url + ": " + e.GetBaseException().Message);
			}
		}

		// Takes the image's size from its PNG header.
		public void LoadImageIntoTexture (Texture2D tex) {
			if (bytes.Length < 24) return;
			tex.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
			tex.height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
		}
	}
}
