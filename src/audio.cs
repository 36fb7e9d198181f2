/*
 * Clicking this object's collider loads the levelMenu scene.
 */
using UnityEngine;

public class audio : MonoBehaviour {
	void OnMouseDown(){
		Application.LoadLevel("levelMenu");
	}
}
