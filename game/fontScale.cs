using System;
using UnityEngine;

[Serializable]
public class fontScale : MonoBehaviour {
    public Int32 posX;
    public Int32 posY;
    public Int32 fontSize;
    /// <summary>
    /// Caches the authored offset and font size as the 1024×768 layout, then scales them once.
    /// </summary>
    public virtual void Start() {
        posX = (Int32) ((GUIText) gameObject.GetComponent(typeof(GUIText))).pixelOffset.x;
        posY = (Int32) ((GUIText) gameObject.GetComponent(typeof(GUIText))).pixelOffset.y;
        fontSize = ((GUIText) gameObject.GetComponent(typeof(GUIText))).fontSize;
        rePositionAndScale();
    }
    public virtual void Update() {
    }
    public virtual void rePositionAndScale() {
        // Multiplying before dividing keeps small values from truncating to 0. E.g. posX 100 at
        // 2048 wide gives 200.
        Int32 scaledX = posX * Screen.width / 1024;
        Vector2 offsetX = guiText.pixelOffset;
        Int32 scaledY;
        Vector2 offsetY;
        float newX;
        offsetX.x = newX = scaledX;
        Vector2 appliedX;
        guiText.pixelOffset = appliedX = offsetX;
        scaledY = posY * Screen.height / 768;
        offsetY = guiText.pixelOffset;
        float newY;
        offsetY.y = newY = scaledY;
        Vector2 appliedY;
        guiText.pixelOffset = appliedY = offsetY;
        // Font size follows screen height only. E.g. 20 at 1536 high gives 40.
        guiText.fontSize = fontSize * Screen.height / 768;
        if (gameObject.GetComponent(typeof(Joystick))) ((Joystick) gameObject.GetComponent(typeof(Joystick))).enabled = true;
    }
}
