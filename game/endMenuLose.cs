/*
 * End-of-level screen. On start it hides the in-game controls and window, freezes the player and
 * sets the time scale to 0, then waits for a first tap or click on the main-menu or restart
 * button. Either button shows the controls again, unfreezes the player, destroys this menu, loads
 * a scene and sets the time scale back to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class endMenuLose : MonoBehaviour {
    public GameObject mainMenu;
    public GameObject resumeOrNextLevel;
    public GameObject restart;
    public GameObject arrowLeftRight;
    public GameObject arrowUpDown;
    public GameObject windowInGame;
    public GameObject scooter;
    public Texture2D resumeTexture;
    public virtual void Start() {
        // These name lookups overwrite any inspector values, so objects with these exact names
        // must exist when this starts.
        arrowLeftRight = GameObject.Find("Left(Right");
        arrowUpDown = GameObject.Find("throttle_brake");
        windowInGame = GameObject.Find("menuWindowInGame");
        if (GameObject.Find("inGamePointsWindow")) Destroy(GameObject.Find("inGamePointsWindow"));
        arrowLeftRight.transform.active = false;
        arrowUpDown.transform.active = false;
        windowInGame.transform.active = false;
        scooter = GameObject.Find("player");
        // A kinematic body together with a time scale of 0 holds the player still until a button
        // undoes both.
        scooter.rigidbody.isKinematic = true;
        Time.timeScale = 0;
        // Adds one to the saved currentLevel only when the resume/next button is not showing
        // resumeTexture and the saved value is at most the current scene index. For example, a
        // saved 3 in scene 3 becomes 4, while a saved 5 in scene 3 stays 5.
        if (resumeOrNextLevel.GetComponent<GUITexture>().texture != resumeTexture && PlayerPrefs.GetInt("currentLevel") <= Application.loadedLevel) PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("currentLevel") + 1);
    }
    public virtual void Update() {
        // On Android and iPhone only the first touch is read, and only in its Began phase. Other
        // platforms react to a left mouse press.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if (Input.touchCount > 0) if (Input.GetTouch(0).phase == TouchPhase.Began) {
                // Main menu loads the scene named "menu".
                if (mainMenu.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position)) {
                    arrowLeftRight.transform.active = true;
                    arrowUpDown.transform.active = true;
                    scooter.rigidbody.isKinematic = false;
                    windowInGame.transform.active = true;
                    Destroy(gameObject);
                    Application.LoadLevel("menu");
                    Time.timeScale = 1;
                }
                // Restart reloads the current scene by index. Both hit tests are checked in the
                // same frame.
                if (restart.GetComponent<GUITexture>().HitTest(Input.GetTouch(0).position)) {
                    arrowLeftRight.transform.active = true;
                    arrowUpDown.transform.active = true;
                    windowInGame.transform.active = true;
                    scooter.rigidbody.isKinematic = false;
                    Destroy(gameObject);
                    Application.LoadLevel(Application.loadedLevel);
                    Time.timeScale = 1;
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
            if (restart.GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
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
