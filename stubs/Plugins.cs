// Stand-ins for the game's outside plug-ins: the ad service (GoogleAds), the analytics service
// (GoogleAnalyticsV4), the grey-scale shader effect (_2dxFX_GrayScale), the promotion overlay
// (PrintHelper) and the ad types that IAdLoaderClient names. No ad, report or effect is made here:
// each prints what it was asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAds : MonoBehaviour {
	public static GoogleAds ins;

	void Awake() {
		ins = this;
	}

	/// <summary>
	/// Asks for an interstitial ad; none is shown.
	/// </summary>
	public void ShowFull() {
		Debug.Log("ad: interstitial asked for");
	}
}

public class GoogleAnalyticsV4 : MonoBehaviour {
	public void LogScreen(string title) {
		Debug.Log("analytics: screen " + title);
	}
}

/// <summary>
/// Holds the grey-scale amount, 0 for none and 1 for full grey; nothing is drawn.
/// </summary>
public class _2dxFX_GrayScale : MonoBehaviour {
	public float _EffectAmount;
}

public class PrintHelper : MonoBehaviour {
	public static PrintHelper instance;
	public readonly HashSet<string> hidden = new HashSet<string>();

	void Awake() {
		instance = this;
	}

	public void HideByName(string item) {
		hidden.Add(item);
		Debug.Log("overlay: " + item + " hidden");
	}
}

namespace GoogleMobileAds.Api {
	public class AdRequest {
	}

	public class AdFailedToLoadEventArgs : EventArgs {
	}

	public class CustomNativeEventArgs : EventArgs {
	}
}
