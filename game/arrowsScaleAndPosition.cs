using UnityEngine;

/// <summary>
/// The in-game mission window. Its pixelInset is laid out for a 1024x768 screen with one line of
/// text; mission.Start sets hWind to the lines the window must hold, then enables this.
/// </summary>
public class arrowsScaleAndPosition : MonoBehaviour {
	
	public int hWind ;
	
	// The top edge stays where the layout puts it and the window grows down.
	void Start () 
	{
		Rect inset = guiTexture.pixelInset ;
		float line = inset.height ;
		
		inset.x = inset.x * Screen.width / 1024 ;
		inset.width = inset.width * Screen.width / 1024 ;
		inset.y = ( inset.y + line - line * hWind ) * Screen.height / 768 ;
		inset.height = line * hWind * Screen.height / 768 ;
		
		guiTexture.pixelInset = inset ;
	}
}
