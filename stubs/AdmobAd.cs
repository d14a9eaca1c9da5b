// Stand-in for the AdMob ad service (AdmobAd): it keeps the ad unit id and counts the
// interstitials asked for, and shows none.
using System;

public class AdmobAd {
	static AdmobAd instance = new AdmobAd();
	public string unitId;
	public int interstitialsAsked;

	public static AdmobAd Instance () { return instance; }

	public void Init (string unitId) { this.unitId = unitId; }

	public void LoadInterstitialAd () {
		interstitialsAsked++;
		Console.WriteLine("interstitial asked for " + unitId);
	}
}
