// Stand-in for the paid IK asset's BipedIK (RootMotion.FinalIK): it keeps the weights, positions
// and rotations set for each goal and the spine's target, and solves no IK.
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK {
	public class BipedIK : MonoBehaviour {
		public BipedIKSolvers solvers = new BipedIKSolvers();
		public Dictionary<AvatarIKGoal, float> positionWeights = new Dictionary<AvatarIKGoal, float>();
		public Dictionary<AvatarIKGoal, float> rotationWeights = new Dictionary<AvatarIKGoal, float>();
		public Dictionary<AvatarIKGoal, Vector3> positions = new Dictionary<AvatarIKGoal, Vector3>();
		public Dictionary<AvatarIKGoal, Quaternion> rotations = new Dictionary<AvatarIKGoal, Quaternion>();

		public void SetIKPositionWeight (AvatarIKGoal goal, float weight) { positionWeights[goal] = weight; }
		public void SetIKRotationWeight (AvatarIKGoal goal, float weight) { rotationWeights[goal] = weight; }
		public void SetIKPosition (AvatarIKGoal goal, Vector3 position) { positions[goal] = position; }
		public void SetIKRotation (AvatarIKGoal goal, Quaternion rotation) { rotations[goal] = rotation; }
	}

	public class BipedIKSolvers {
		public IKSolverSpine spine = new IKSolverSpine();
	}

	public class IKSolverSpine {
		public Vector3 IKPosition;
	}
}
