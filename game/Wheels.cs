/*
 * Holds one wheel's collider, model, roles, spin angle and skid trail index, where -1 means no
 * trail.
 */
using UnityEngine;

[System.Serializable]
public class Wheels
{
	public WheelCollider collider;
	public Transform wheelPref;
	public bool driveWheel;
	public bool steerWheel;
	public bool rearWheel;
	public float rotationValue;
	public int lastSkidmark = -1;
}
