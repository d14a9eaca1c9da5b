using UnityEngine;


/// <summary>
/// Starts loading an interstitial as soon as this object's scene starts.
/// </summary>
public class showad : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
        AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		AdmobAd.Instance().LoadInterstitialAd();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
