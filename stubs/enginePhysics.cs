// Plain stand-in for the Unity engine (UnityEngine): physics without a simulation. The ground is
// the plane y = 0, which rays and wheels hit; nothing moves by itself: the host sets velocities,
// wheel rpm and slips, and delivers collisions with SendMessage("OnCollisionEnter", ...).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RigidbodyConstraints { None }

	public struct Bounds {
		public Vector3 extents;
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit {
		public Vector3 point, normal;
	}

	public struct WheelHit {
		public Vector3 point;
		public float sidewaysSlip, forwardSlip;
	}

	public struct WheelFrictionCurve {
		public float stiffness;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float angularDrag;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
		// Each force given, kept for the host in place of a simulation.
		public List<Vector3[]> forces = new List<Vector3[]>();

		public void AddForceAtPosition (Vector3 force, Vector3 position) { forces.Add(new[] { force, position }); }
	}

	public class Collider : Component {
		public Bounds bounds;
	}

	public class WheelCollider : Collider {
		public float motorTorque, brakeTorque, steerAngle, suspensionDistance, radius;
		public WheelFrictionCurve sidewaysFriction, forwardFriction;
		public Vector3 center;
		// Set by the host in place of a simulation.
		public float rpm, sidewaysSlip, forwardSlip;

		public bool isGrounded { get { WheelHit hit; return GetGroundHit(out hit); } }

		// Grounded when the ray down from the wheel's centre meets the ground within suspension
		// and radius.
		public bool GetGroundHit (out WheelHit hit) {
			RaycastHit ray;
			bool grounded = Physics.Raycast(transform.TransformPoint(center), -transform.up, out ray, suspensionDistance + radius);
			hit = grounded ? new WheelHit { point = ray.point, sidewaysSlip = sidewaysSlip, forwardSlip = forwardSlip } : new WheelHit();
			return grounded;
		}
	}

	public static class Physics {
		static HashSet<int> ignored = new HashSet<int>();

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask = ~4) {
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		// The ground lies on the default layer (0).
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~4) {
			hitInfo = new RaycastHit();
			float down = -direction.normalized.y;
			if ((layerMask & 1) == 0 || down <= 0 || origin.y < 0 || origin.y / down > maxDistance) return false;
			hitInfo.point = origin + direction.normalized * (origin.y / down);
			hitInfo.normal = Vector3.up;
			return true;
		}

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore) {
			if (ignore) ignored.Add(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
			else ignored.Remove(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}
		public static bool GetIgnoreLayerCollision (int layer1, int layer2) { return ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }
	}
}
