// Stands in for the ad network, which this machine lacks: every request fills at once, and an ad shown is only counted.
using UnityEngine;

public class AdsManager : MonoBehaviour {
	public bool bannerShown;
	public int interstitialShownCount;
	private bool interstitialLoaded, incentivizedLoaded;

	public void ShowBanner(){
		bannerShown = true;
	}

	public void HideBanner(){
		bannerShown = false;
	}

	public void FetchInterstitialAd(){
		interstitialLoaded = true;
	}

	public void FetchIncentivizedAd(){
		incentivizedLoaded = true;
	}

	public bool HasInterstitialAds(){
		return interstitialLoaded;
	}

	public bool HasIncentivizedAds(){
		return incentivizedLoaded;
	}

	public bool IsIncentivizedReady(){
		return HasIncentivizedAds ();
	}

	public void ShowInterstitialAds(){
		if(interstitialLoaded){
			interstitialLoaded = false;
			interstitialShownCount ++;
		}
	}
}
