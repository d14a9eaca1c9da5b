/*
 * Drives the title screen as a string-keyed state machine, where menuType picks which handler
 * Update calls each frame. Any first tap or click on the main screen opens the colour screen.
 * There, picking a swatch repaints the vehicle model and saves its index, and the play button
 * moves to the mission screen, which only shows its panel.
 */
using UnityEngine;

public class menu : MonoBehaviour {

	public string menuType;
	public GameObject atvModel;
	public Texture2D[] textures;
	public Texture2D[] atvTextures;
		
	public GameObject mainMenu;
	public GameObject colorMenu;
	public GameObject menuMission;

	public void Start () {
		
		menuType = "mainMenu";
		mainMenu.transform.active = true;
		colorMenu.transform.active = false;
		// The saved colour index is reset to 0 whenever this scene starts, so it only changes if a
		// swatch is picked here.
		PlayerPrefs.SetInt("col",0);
	}
	
	
	public void Update () {
		
		// Any other menuType value leaves every panel as it is.
		if (menuType == "mainMenu")
			mainMenuFuction();
		else
		if (menuType == "colorMenu")
			colorMenuFuction();
		else
		if (menuType == "missionMenu")
			missionMenuFuction();
	}
	
	public void mainMenuFuction () {
        menuMission.transform.active = false;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
			if (Input.touchCount > 0)
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				mainMenu.transform.active = false;
				colorMenu.transform.active = true;
				menuType = "colorMenu";
			}
		} else
		
		if (Input.GetMouseButtonDown(0))
		{
			mainMenu.transform.active = false;
			colorMenu.transform.active = true;
			menuType = "colorMenu";
		}
		
	}
	
	public void colorMenuFuction () {
		
		mainMenu.transform.active = false;
		colorMenu.transform.active = true;

        menuMission.transform.active = false;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
			if (Input.touchCount > 0)
			{	
				if (GameObject.Find("clikcHereToPlay").GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position))
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				menuType = "missionMenu";
				
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				foreach (Transform child in colorMenu.transform)
					if (child.gameObject.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position))
				{
					// Swatches are matched by texture against textures, whose indexes must line up
					// with atvTextures. A child showing textures[2] applies atvTextures[2] and
					// saves 2, and a child matching none changes nothing.
					for (int x = 0; x < textures.Length; x++)
						if (child.gameObject.GetComponent<GUITexture>().texture == textures[x])
						{
							atvModel.renderer.material.mainTexture = atvTextures[x];
			                PlayerPrefs.SetInt("col",x);
						}		
				}
			} 
		}else 
		if(Input.GetMouseButtonDown(0))
		{	
			// The mouse branch needs no phase check, because GetMouseButtonDown is true only on
			// the frame of the press.
			if (GameObject.Find("clikcHereToPlay").GetComponent<GUITexture>().HitTest(Input.mousePosition))
			menuType = "missionMenu";
			
			foreach (Transform child in colorMenu.transform)
				if (child.gameObject.GetComponent<GUITexture>().HitTest(Input.mousePosition))
			{
				for (int x = 0; x < textures.Length; x++)
					if (child.gameObject.GetComponent<GUITexture>().texture == textures[x])
					{
						atvModel.renderer.material.mainTexture = atvTextures[x];
						PlayerPrefs.SetInt("col",x);
					}		
			}
		}
	}

    public void missionMenuFuction () {

        mainMenu.transform.active = false;
        colorMenu.transform.active = false;
        menuMission.transform.active = true;

    }

}
