// Stand-in for the AdMob interstitial plugin (an ad service, not to be had here): it shows no ad and
// logs that the game asked for one.
using UnityEngine;

/// <summary>
/// The plugin's one member that the game calls.
/// </summary>
public class AdmobVNTIS_Interstitial {
	public static void _showInterstitial(){
		Debug.Log("interstitial asked for (no ad service here, none shown)");
	}
}
