/*
 * Draws a button that toggles the car's geri flag and shows the ileri or geri texture to match.
 */
using UnityEngine;

public class vites : MonoBehaviour {
	public Texture2D ileri;
	public Texture2D geri;
	public CarController car;
	public GUIStyle vitesstyle;
	void Start () {
	
		if (!car.geri) {
			vitesstyle.normal.background=ileri;
		}

	}
	void OnGUI(){
		// Scales a 480x320 layout to the actual screen size.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(Screen.width/480f,Screen.height/320f,1f));
		if (GUI.Button(new Rect(400,55,50,100),"",vitesstyle)) {
			if (!car.geri){
				car.geri=true;
				vitesstyle.normal.background=geri;
			}
			else{
				car.geri=false;
				vitesstyle.normal.background=ileri;
				
			}
		}

			
		
	}
}
