/*
 * Sets the object's main texture from the saved "col" index and prints that index.
 */
using System;
using UnityEngine;

[Serializable]
public class CarColorSelector : MonoBehaviour {
    public Texture2D[] atvtextures;
    public CarColorSelector() => atvtextures = new Texture2D[5];
    public virtual void Start() {
        renderer.material.mainTexture = atvtextures[PlayerPrefs.GetInt("col")];
        print(PlayerPrefs.GetInt("col"));
    }
    public virtual void Update() {
    }
}
