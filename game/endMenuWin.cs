/*
 * End-of-level screen with three buttons. Start hides the in-game controls and window, freezes the
 * player and sets the time scale to 0. Main menu loads "menu". The resume/next button behaves
 * according to the texture it currently shows: with resumeTexture it only closes the menu and
 * unfreezes play in the same scene. With any other texture it unfreezes and loads the next scene
 * by index. Every choice restores the hidden objects and destroys this menu.
 */
using System;
using UnityEngine;

[Serializable]
public class endMenuWin : MonoBehaviour {
    public GameObject mainMenu;
    public GameObject resumeOrNextLevel;
    public GameObject restart;
    public GameObject arrowLeftRight;
    public GameObject arrowUpDown;
    public GameObject windowInGame;
    public GameObject scooter;
    public Texture2D resumeTexture;
    public virtual void Start() {
        // The objects are found by name, so the scene must contain these exact names before this
        // Start runs.
        arrowLeftRight = GameObject.Find("Left(Right");
        arrowUpDown = GameObject.Find("throttle_brake");
        windowInGame = GameObject.Find("menuWindowInGame");
        if (GameObject.Find("inGamePointsWindow")) Destroy(GameObject.Find("inGamePointsWindow"));
        arrowLeftRight.transform.active = false;
        arrowUpDown.transform.active = false;
        windowInGame.transform.active = false;
        scooter = GameObject.Find("player");
        // Kinematic body plus a time scale of 0 keep the player frozen until a button restores
        // both.
        scooter.rigidbody.isKinematic = true;
        Time.timeScale = 0;
        // Advances the saved currentLevel only when the button is not in resume mode and the saved
        // value is at most this scene's index. For example, a saved 4 in scene 4 becomes 4+1=5.
        if (resumeOrNextLevel.GetComponent<GUITexture>().texture != resumeTexture && PlayerPrefs.GetInt("currentLevel") <= Application.loadedLevel) PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("currentLevel") + 1);
    }
    public virtual void Update() {
        // On mobile, only the first touch in its Began phase counts; elsewhere a left mouse press
        // is used.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if (Input.touchCount > 0) if (Input.GetTouch(0).phase == TouchPhase.Began) {
                if (mainMenu.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position)) {
                    arrowLeftRight.transform.active = true;
                    arrowUpDown.transform.active = true;
                    scooter.rigidbody.isKinematic = false;
                    windowInGame.transform.active = true;
                    Destroy(gameObject);
                    Application.LoadLevel("menu");
                    Time.timeScale = 1;
                }
                // The else pairs with the texture check, not the hit test. So a hit either resumes
                // (resumeTexture) or advances, and no hit does nothing.
                if (resumeOrNextLevel.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position)) if (resumeOrNextLevel.GetComponent<GUITexture>().texture == resumeTexture) {
                    arrowLeftRight.transform.active = true;
                    arrowUpDown.transform.active = true;
                    scooter.rigidbody.isKinematic = false;
                    windowInGame.transform.active = true;
                    Destroy(gameObject);
                    Time.timeScale = 1;
                } else {
                    arrowLeftRight.transform.active = true;
                    arrowUpDown.transform.active = true;
                    windowInGame.transform.active = true;
                    scooter.rigidbody.isKinematic = false;
                    Destroy(gameObject);
                    Time.timeScale = 1;
                    // Scene index 15 goes back to index 1; any other index loads the next, for
                    // example 7 loads 8.
                    if (Application.loadedLevel != 15) Application.LoadLevel(Application.loadedLevel + 1); else Application.LoadLevel(1);
                }
            }
        } else if (Input.GetMouseButtonDown(0)) {
            if (mainMenu.GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
                arrowLeftRight.transform.active = true;
                arrowUpDown.transform.active = true;
                windowInGame.transform.active = true;
                scooter.rigidbody.isKinematic = false;
                Destroy(gameObject);
                Application.LoadLevel("menu");
                Time.timeScale = 1;
            }
            // Same resume-or-advance choice for the mouse. Here the next scene is requested before
            // the time scale is reset.
            if (resumeOrNextLevel.GetComponent<GUITexture>().HitTest(Input.mousePosition)) if (resumeOrNextLevel.GetComponent<GUITexture>().texture == resumeTexture) {
                arrowLeftRight.transform.active = true;
                arrowUpDown.transform.active = true;
                windowInGame.transform.active = true;
                scooter.rigidbody.isKinematic = false;
                Destroy(gameObject);
                Time.timeScale = 1;
            } else {
                arrowLeftRight.transform.active = true;
                arrowUpDown.transform.active = true;
                windowInGame.transform.active = true;
                scooter.rigidbody.isKinematic = false;
                Destroy(gameObject);
                if (Application.loadedLevel != 15) Application.LoadLevel(Application.loadedLevel + 1); else Application.LoadLevel(1);
                Time.timeScale = 1;
            }
        }
    }
}
