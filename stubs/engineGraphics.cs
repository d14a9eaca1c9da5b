// Plain stand-in for the Unity engine (UnityEngine): what the scripts draw with and animate, kept
// as values; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TextAlignment { Left, Right }
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}

	public class Shader { }

	public class Texture {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
	}

	public class Material {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class GUIText : Behaviour {
		public string text = "";
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public int fontSize;
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;

		// On screen it covers its position, as a fraction of the screen, plus pixelInset.
		public bool HitTest (Vector3 screenPosition) {
			Vector3 at = transform.position;
			return new Rect(at.x * Screen.width + pixelInset.x, at.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> values = new Dictionary<string, bool>();
		public float speed = 1;

		public bool GetBool (string name) { bool value; values.TryGetValue(name, out value); return value; }
		public void SetBool (string name, bool value) { values[name] = value; }
	}
}
