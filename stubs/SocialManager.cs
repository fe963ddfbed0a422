// Stand-in for the game's ad service: each call prints one line, and no ad is shown.
using System;

public class SocialManager
{
	public static SocialManager Instance = new SocialManager ();

	public void ShowBanner () { Console.WriteLine ("ad: show banner"); }
	public void HideBanner () { Console.WriteLine ("ad: hide banner"); }
	public void RequestInterstitial () { Console.WriteLine ("ad: request interstitial"); }
	public void ShowInterstitialAds () { Console.WriteLine ("ad: show interstitial"); }
}
