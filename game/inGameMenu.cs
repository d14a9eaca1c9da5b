/*
 * Pauses play behind a three-button overlay and acts on the button pressed. Start finds the
 * driving controls and the in-game window by name and hides them, makes the player body kinematic
 * and sets the global time scale to zero. Update reads a fresh first touch on Android or iPhone,
 * or a left-button press elsewhere, and hit-tests the main menu, resume-or-next and restart
 * textures. A hit restores controls, physics and time, destroys this overlay, then loads the menu
 * scene, keeps playing, advances a level or reloads the current one.
 */
using UnityEngine;

public class inGameMenu : MonoBehaviour {

	public GameObject mainMenu;
	public GameObject resumeOrNextLevel;
    public GameObject restart;
	public GameObject arrowLeftRight;
	public GameObject arrowUpDown;
	public GameObject windowInGame;
	public GameObject scooter;
	public Texture2D resumeTexture;
	
	public void Start () {
		
		arrowLeftRight = GameObject.Find("Left(Right");
		arrowUpDown = GameObject.Find("throttle_brake");
		windowInGame = GameObject.Find("menuWindowInGame");
		
		arrowLeftRight.transform.active = false;
		arrowUpDown.transform.active = false;
		windowInGame.transform.active = false;
		
		scooter = GameObject.Find("player");
		// Kinematic stops physics from moving the player while the overlay is up; each button path
		// sets it back to false.
		scooter.rigidbody.isKinematic = true;
		Time.timeScale = 0;
		
		// A resume-or-next button that does not show the resume texture means this overlay offers
		// the next level. Saved progress then rises by one, but only when it is not ahead of the
		// loaded level: currentLevel 3 on level 3 becomes 4, while 5 on level 3 stays 5.
		if(resumeOrNextLevel.GetComponent<GUITexture>().texture != resumeTexture && PlayerPrefs.GetInt("currentLevel") <= Application.loadedLevel) 
			PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("currentLevel") + 1);
	}
	
	public void Update () 
	{

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			if (Input.touchCount > 0)
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				if (mainMenu.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position))
				{
					arrowLeftRight.transform.active = true;
					arrowUpDown.transform.active = true;
					scooter.rigidbody.isKinematic = false;
					windowInGame.transform.active = true;
					// Destroy takes effect after this frame, so the checks below still run in the
					// same Update.
					Destroy(gameObject);
					Application.LoadLevel("menu");
					// Time.timeScale is global and outlives scene loads, so each path resets it to
					// 1.
					Time.timeScale = 1;
					
				}
				
				if (resumeOrNextLevel.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position))
				if (resumeOrNextLevel.GetComponent<GUITexture>().texture == resumeTexture)
				{
					arrowLeftRight.transform.active = true;
					arrowUpDown.transform.active = true;
					scooter.rigidbody.isKinematic = false;
					windowInGame.transform.active = true;
					Destroy(gameObject);
					Time.timeScale = 1;
				} else
				{
					arrowLeftRight.transform.active = true;
					arrowUpDown.transform.active = true;
					windowInGame.transform.active = true;
					scooter.rigidbody.isKinematic = false;
					Destroy(gameObject);
					Time.timeScale = 1;
					// Level 15 wraps back to scene 1, and any other index advances by one, e.g.
					// level 7 loads 8.
					if (Application.loadedLevel != 15)
						Application.LoadLevel(Application.loadedLevel + 1);
					else
						Application.LoadLevel(1);
					
				}
				
				if (restart.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position))
				{
					arrowLeftRight.transform.active = true;
					arrowUpDown.transform.active = true;
					windowInGame.transform.active = true;
					scooter.rigidbody.isKinematic = false;
					Destroy(gameObject);
					Application.LoadLevel(Application.loadedLevel);
					Time.timeScale = 1;
				}
			} 
		}else 
		if(Input.GetMouseButtonDown(0))
		{
			if (mainMenu.GetComponent<GUITexture>().HitTest(Input.mousePosition))
			{
				arrowLeftRight.transform.active = true;
				arrowUpDown.transform.active = true;
				windowInGame.transform.active = true;
				scooter.rigidbody.isKinematic = false;
				Destroy(gameObject);
				Application.LoadLevel("menu");
				Time.timeScale = 1;
				
			}
			
			if (resumeOrNextLevel.GetComponent<GUITexture>().HitTest(Input.mousePosition))
			if (resumeOrNextLevel.GetComponent<GUITexture>().texture == resumeTexture)
			{
				arrowLeftRight.transform.active = true;
				arrowUpDown.transform.active = true;
				windowInGame.transform.active = true;
				scooter.rigidbody.isKinematic = false;
				Destroy(gameObject);
				Time.timeScale = 1;
			} else
			{
				arrowLeftRight.transform.active = true;
				arrowUpDown.transform.active = true;
				windowInGame.transform.active = true;
				scooter.rigidbody.isKinematic = false;
				Destroy(gameObject);
				if (Application.loadedLevel != 15)
					Application.LoadLevel(Application.loadedLevel + 1);
				else
					Application.LoadLevel(1);
				Time.timeScale = 1;
			}
			
			if (restart.GetComponent<GUITexture>().HitTest(Input.mousePosition))
			{
				arrowLeftRight.transform.active = true;
				arrowUpDown.transform.active = true;
				windowInGame.transform.active = true;
				scooter.rigidbody.isKinematic = false;
				Destroy(gameObject);
				Application.LoadLevel(Application.loadedLevel);
				Time.timeScale = 1;
			}
			
		}
		
		
	}
	
}
