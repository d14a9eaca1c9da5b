// Stand-in for the mobile joystick asset (Joystick), of which the game reads only tapCount and
// enabled. Each frame tapCount is the number of touches on its own GUITexture; on desktop it is 1
// while the left mouse button is held over it.
using UnityEngine;

public class Joystick : MonoBehaviour {
	public int tapCount;

	void Update () {
		tapCount = 0;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			for (int i = 0; i < Input.touchCount; i++)
				if (guiTexture.HitTest(Input.GetTouch(i).position)) tapCount++;
		} else if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition)) {
			tapCount = 1;
		}
	}
}
