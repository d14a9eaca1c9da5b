/*
 * Scales a GUIText's pixel offset and font size from a 1024x768 layout to the current screen, then
 * enables a Joystick on the same object if one exists.
 */
using System;
using UnityEngine;

[Serializable]
public class fontScale : MonoBehaviour {
    public Int32 posX;
    public Int32 posY;
    public Int32 fontSize;
    public virtual void Start() {
        // Original values are stored first, so every call to rePositionAndScale scales from the
        // authored numbers rather than from already-scaled ones.
        posX = (Int32) gameObject.GetComponent<GUIText>().pixelOffset.x;
        posY = (Int32) gameObject.GetComponent<GUIText>().pixelOffset.y;
        fontSize = gameObject.GetComponent<GUIText>().fontSize;
        rePositionAndScale();
    }
    public virtual void Update() {
    }
    public virtual void rePositionAndScale() {
        // Integer division truncates: a posX of 100 on a 1366-wide screen gives 136600/1024 = 133.
        Int32 scaledX = posX * Screen.width / 1024;
        Vector2 offsetX = guiText.pixelOffset;
        offsetX.x = scaledX;
        guiText.pixelOffset = offsetX;
        Int32 scaledY = posY * Screen.height / 768;
        Vector2 offsetY = guiText.pixelOffset;
        offsetY.y = scaledY;
        guiText.pixelOffset = offsetY;
        // A font size of 20 at 1080 pixels high becomes 21600/768 = 28.
        guiText.fontSize = fontSize * Screen.height / 768;
        if (gameObject.GetComponent<Joystick>()) gameObject.GetComponent<Joystick>().enabled = true;
    }
}
