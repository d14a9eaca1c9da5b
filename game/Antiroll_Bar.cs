/*
 * Each physics step, pushes the two wheels toward equal suspension travel by applying opposite
 * forces on the body at each grounded wheel.
 */
using System;
using UnityEngine;

[Serializable]
public class Antiroll_Bar : MonoBehaviour {
    public WheelCollider WheelL;
    public WheelCollider WheelR;
    public float AntiRoll;
    public Antiroll_Bar() => AntiRoll = 5000f;
    public virtual void Update() {
    }
    public virtual void FixedUpdate() {
        WheelHit hit;
        float travelL = 1f;
        float travelR = 1f;
        Boolean groundedL = WheelL.GetGroundHit(out hit);
        // Travel is the contact point's depth below the wheel, minus the radius, over the
        // suspension distance; an airborne wheel keeps 1.
        if (groundedL) travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
        Boolean groundedR = WheelR.GetGroundHit(out hit);
        if (groundedR) travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;
        // With AntiRoll 5000, travelL 0.3 and travelR 0.7 give -2000, so the left side is pushed
        // up 2000 and the right side down 2000.
        float antiRollForce = (travelL - travelR) * AntiRoll;
        if (groundedL) rigidbody.AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position);
        if (groundedR) rigidbody.AddForceAtPosition(WheelR.transform.up * antiRollForce, WheelR.transform.position);
    }
}
