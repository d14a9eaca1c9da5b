/*
 * Turns off layer 8 self-collisions and logs each touching object's name.
 */
using UnityEngine;

public class collision : MonoBehaviour
{
    void Start()
    {
		Physics.IgnoreLayerCollision (8, 8, true);

    }
    void OnCollisionEnter(Collision collision)
    {
        print(collision.gameObject.name);
    }

}
