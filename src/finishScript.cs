/*
 * Checks the object's position every frame in each known scene. Once the position passes that
 * scene's threshold, it stores the next stage's flag in PlayerPrefs and loads the level menu. The
 * scene name is read once in Start, so Update compares against that cached name.
 */
using UnityEngine;

public class finishScript : MonoBehaviour {
	string levelname;
	
	// Use this for initialization
	void Start () {
		levelname = Application.loadedLevelName;
	}
	
	// Update is called once per frame
	void Update () {
		// Scene N sets the key for stage N+1. Of the scenes that load levelMenu, only scene1 and
		// scene2 show no interstitial.
		if(levelname == "scene1"){
		if(transform.position.z > -409f){
			// Save is called before the scene change so the new flag is written to storage.
			PlayerPrefs.SetInt("sahne2",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			}
		}
		if(levelname == "scene2"){
		if(transform.position.z >= -242){
			PlayerPrefs.SetInt("sahne3",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			}
		}
		if(levelname == "scene4"){
		if(transform.position.z > 19 ){
			PlayerPrefs.SetInt("sahne5",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			AdmobVNTIS_Interstitial._showInterstitial();
			}
		}
					if(levelname == "scene5"){
		if(transform.position.z > -820){
			PlayerPrefs.SetInt("sahne6",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			AdmobVNTIS_Interstitial._showInterstitial();
			}
		}
								if(levelname == "scene6"){
		if(transform.position.z > 200){
			PlayerPrefs.SetInt("sahne7",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			AdmobVNTIS_Interstitial._showInterstitial();
			}
		}
										if(levelname == "scene7"){
		if(transform.position.z > 1040){
			PlayerPrefs.SetInt("sahne8",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			AdmobVNTIS_Interstitial._showInterstitial();
			}
		}
										if(levelname == "scene8"){
		// Both z and y must be exceeded, so reaching z above 440 while below height 228 does not
		// count.
		if(transform.position.z > 440 && transform.position.y > 228){
			PlayerPrefs.SetInt("sahne9",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			AdmobVNTIS_Interstitial._showInterstitial();
			}
		}
		// The last scene sets no flag and loads mainMenu instead of levelMenu.
		if(levelname == "scene10"){
        if(transform.position.z > 4998){
            Application.LoadLevel("mainMenu");
			AdmobVNTIS_Interstitial._showInterstitial();
        }
    }
		if(levelname == "scene3"){
		// This scene finishes by moving far enough toward negative x, not forward along z.
		if(transform.position.x < -220){
			PlayerPrefs.SetInt("sahne4",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			AdmobVNTIS_Interstitial._showInterstitial();
			}
		}
						if(levelname == "scene9"){
		if(transform.position.z > 2655.299){
			PlayerPrefs.SetInt("sahne10",1);
			PlayerPrefs.Save();
			Application.LoadLevel("levelMenu");
			AdmobVNTIS_Interstitial._showInterstitial();
			}
		}
	}
}
