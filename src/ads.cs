using UnityEngine;

public class ads : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Tapping this object opens the store page, then shows an interstitial ad.
	/// </summary>
	void OnMouseDown(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.featuredgame");
		AdmobVNTIS_Interstitial._showInterstitial();
	}
}
