// Stand-in for the NGUI asset: the types that houseadnew names. UITexture keeps the material and
// shader it is given and draws nothing.
using UnityEngine;

public class UIButton : MonoBehaviour { }

public class EventDelegate { }

public class UITexture : MonoBehaviour {
	public Material material;
	public Shader shader;
}
