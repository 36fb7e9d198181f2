/*
 * Clicking this object's collider loads the levelMenu scene.
 */
using UnityEngine;

public class play : MonoBehaviour {
	
	void OnMouseDown(){
		Application.LoadLevel("levelMenu");
	}

}
