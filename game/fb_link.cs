/*
 * Component whose public handler opens a fixed web page in the device browser.
 */
using UnityEngine;

public class fb_link : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void on_fb_link()
	{
		Application.OpenURL(@"https://www.facebook.com/examplestudio");
	}
}
