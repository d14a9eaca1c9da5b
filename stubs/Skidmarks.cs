// Stand-in for the car asset's skid mark renderer (Skidmarks): it draws nothing and keeps the
// marks, each joined to the mark at lastIndex (-1 starts a new trail).
using System.Collections.Generic;
using UnityEngine;

public class Skidmarks : MonoBehaviour {
	public List<Vector3> marks = new List<Vector3>();
	public List<int> joinedTo = new List<int>();

	public int AddSkidMark (Vector3 pos, Vector3 normal, float intensity, int lastIndex) {
		marks.Add(pos);
		joinedTo.Add(lastIndex);
		return marks.Count - 1;
	}
}
