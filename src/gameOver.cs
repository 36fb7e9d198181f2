using UnityEngine;

public class gameOver : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Touching any object named engel reloads the current level and shows an ad.
	/// </summary>
	void OnCollisionEnter(Collision col){
		if(col.gameObject.name == "engel"){
			Application.LoadLevel(Application.loadedLevel);
			AdmobVNTIS_Interstitial._showInterstitial();
		}
	}
}
