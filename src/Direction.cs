using UnityEngine;

/// <summary>
/// On-screen steering wheel in the bottom left corner: a touch that begins on it takes hold, and the
/// wheel turns as that finger turns around its centre, up to maxAngle either way; when the finger
/// lifts, it turns back to the centre.
/// </summary>
public class Direction : MonoBehaviour {
	public Texture2D texture;
	public float maxAngle = 90f;
	private Rect wheelRect = new Rect(20,180,120,120);	// in vites' 480×320 layout
	private int finger = -1;	// fingerId of the touch holding the wheel, -1 when none does
	private float angle;		// degrees, positive anticlockwise
	private float fingerAngle;	// where that finger stood around the centre at its last move

	// steering on a scale of -1 to +1, positive anticlockwise (left)
	public float GetAngle(){
		return angle/maxAngle;
	}
	void Update(){
		foreach(Touch t in Input.touches){
			// screen pixels (y up) into the 480×320 layout (y down)
			Vector2 p = new Vector2(t.position.x*480f/Screen.width,320f-t.position.y*320f/Screen.height);
			float a = Mathf.Atan2(wheelRect.center.y-p.y,p.x-wheelRect.center.x)*Mathf.Rad2Deg;
			if(t.phase == TouchPhase.Began && wheelRect.Contains(p)){
				finger = t.fingerId;
				fingerAngle = a;
			}
			else if(t.fingerId == finger){
				if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled){
					finger = -1;
					angle = 0;
				}
				else{
					angle = Mathf.Clamp(angle+Mathf.DeltaAngle(fingerAngle,a),-maxAngle,maxAngle);
					fingerAngle = a;
				}
			}
		}
	}
	void OnGUI(){
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(Screen.width/480f,Screen.height/320f,1f));
		// GUI space has y down, so turning anticlockwise is a negative rotation there.
		GUIUtility.RotateAroundPivot(-angle,wheelRect.center);
		GUI.DrawTexture(wheelRect,texture);
	}
}
