using UnityEngine;

/// <summary>
/// On-screen gas and brake pedals: car.speed is 1 while the gas is held, car.brakeButton is true
/// while the brake is held.
/// </summary>
public class pedal : MonoBehaviour {
	public CarController car;
	public GUIStyle gazstyle;
	public GUIStyle frenstyle;
	void OnGUI(){
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(Screen.width/480f,Screen.height/320f,1f));
		car.speed = GUI.RepeatButton(new Rect(400,190,60,110),"",gazstyle) ? 1f : 0f;
		car.brakeButton = GUI.RepeatButton(new Rect(320,220,60,80),"",frenstyle);
	}
}
