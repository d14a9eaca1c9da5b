/*
 * Opens the pause window. On phones, the first touch beginning on this button's GUITexture opens
 * it; elsewhere a left click on it does. In both cases prefabMenuNormal is instantiated only if no
 * "mainMenu(Clone)" exists yet.
 */
using UnityEngine;

public class pauseButton : MonoBehaviour
{
	public GameObject prefabMenuNormal;
	public GameObject prefabMenuEndGame;
	public void Start () {
		
	}
	
	public void Update () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			if(Input.touchCount>0){
				if(Input.GetTouch(0).phase == TouchPhase.Began && !GameObject.Find("mainMenu(Clone)")){
					if(this.gameObject.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position)){
						Instantiate(prefabMenuNormal, Vector3.zero, Quaternion.identity);
					}
		        }
			} 
		}else if(Input.GetMouseButtonDown(0) && this.gameObject.GetComponent<GUITexture>().HitTest(Input.mousePosition) && !GameObject.Find("mainMenu(Clone)")){
			 Instantiate(prefabMenuNormal, Vector3.zero, Quaternion.identity);
		}
	}
}
