using UnityEngine;

public class cameraController : MonoBehaviour
{
	public Transform target;
	public float smooth = 5f;
	
	// carMotor sets the target every frame: the crash view while crashed, else the normal one.
	public void LateUpdate ()
	{
		transform.position = Vector3.Lerp(transform.position, target.position, smooth*Time.deltaTime);
		transform.rotation = target.rotation;
	}
}
