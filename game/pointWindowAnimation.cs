/*
 * Eases this object up toward y 0.05 each frame. Once it reaches 0.042 it snaps back to y -0.07
 * and deactivates itself.
 */
using UnityEngine;

public class pointWindowAnimation : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
		
		if (this.gameObject.active)
		{
			Vector3 position = transform.position;
			// Lerp closes 1.5 times deltaTime of the remaining gap each frame.
			position.y = Mathf.Lerp(transform.position.y, 0.05f, 1.5f * Time.deltaTime);
			transform.position = position;
		}
	
		if(transform.position.y >= 0.042f)
		{
			Vector3 position = transform.position;
			position.y = -0.07f;
			transform.position = position;
			this.gameObject.SetActive(false);
		}
	
	}
}
