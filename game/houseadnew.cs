/*
 * Fetches a banner ad and turns this GameObject into a clickable NGUI texture. Start renames an
 * ancestor and runs loadbanner, which requests ad info and splits the reply on "-vg-" into a click
 * URL and an image URL. It then downloads the image and attaches it through a UITexture that uses
 * tempmat. A click runs makeclick, which asks the click URL for a link and opens it only if it is
 * an absolute http or https address.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew : MonoBehaviour	
{
	public int timer = 0;
	public bool destroyads = false;
	string bannerid = "YOUR_BANNER_ID";
	
	Texture2D bannerimg;
	string bannerurl;
	bool loadedinfo;
	float ratioscale;
	public int bwidth = 200;
	public int bheight = 166;
	public float bxp = 0.75f;
	public float byp = 0.4f;
	float newObjectWidth;
	float newObjectHeight;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	static public UIButton current;

	public Material tempmat;
	
	void Start () {
	// Needs at least four levels of parents above this object; with fewer, this line throws before
	// the banner load starts.
	transform.parent.transform.parent.transform.parent.transform.parent.gameObject.name = "housead";
	StartCoroutine(loadbanner());
	}
	
	void OnClick () 
	{
		print ("click");
		StartCoroutine(makeclick());//opens browser
	}
	
	IEnumerator loadbanner(){
		print(" loadhttp://ads.example/md.request.php?s=" + bannerid + "&o=YOUR_DEVICE_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		WWW www = new WWW("http://ads.example/md.request.php?s=" + bannerid + "&o=YOUR_DEVICE_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		yield return www;
		string[] arr = www.text.Split(new string[] { "-vg-" }, System.StringSplitOptions.None);
		// Fewer than three parts means there is no usable ad, so nothing is shown and bannerurl
		// stays unset.
		if (arr.Length < 3)
			yield break;
		bannerurl = arr[1];
		
		www = new WWW(arr[2]);
		bannerimg = new Texture2D (300, 250, TextureFormat.RGB565, false);
		yield return www;
		www.LoadImageIntoTexture(bannerimg);
		print("start "+Screen.width);
		
		newObjectWidth = bwidth;
		newObjectHeight = bheight;
		loadedinfo = true;

		print ("loadbanner");
		gameObject.AddComponent(typeof(UITexture));
		tempmat.mainTexture = bannerimg;
		gameObject.GetComponent<UITexture>().material = tempmat;
		gameObject.GetComponent<UITexture>().shader=null;
	}
	
	IEnumerator makeclick()
	{
		WWW www = new WWW(bannerurl + "&givelink=1");
		yield return www;
		
		if( isWebLink(www.text) )
			Application.OpenURL(www.text.Trim());
	}
	
	static bool isWebLink(string link)
	{
		System.Uri uri;
		if( string.IsNullOrEmpty(link) || !System.Uri.TryCreate(link.Trim(), System.UriKind.Absolute, out uri) )
			return false;
		return uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps;
	}
	
	void OnDestroy(){
		print ("bye ads");
	}
}
