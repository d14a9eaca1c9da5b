// Stand-in for the analytics service (Analytics.gua): it keeps and prints each event hit and
// sends nothing.
using System;
using System.Collections.Generic;

public class Analytics {
	public static Analytics gua = new Analytics();
	public List<string> hits = new List<string>();

	public void sendEventHit (string category, string action, string label, int value) {
		hits.Add(category + " / " + action);
		Console.WriteLine("analytics: " + category + " / " + action);
	}
}
