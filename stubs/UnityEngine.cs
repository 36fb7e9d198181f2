// Stand-in for the Unity 4 engine, which can't be had here: only the types and members that src/, the
// example and the tests call. No physics, rendering or sound: where the engine would compute a value,
// the host (the example or a test) sets it, and drawing draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// A scene object: its name, whether it is active, its transform and its components.
	/// </summary>
	public class GameObject {
		public string name;
		public bool active = true;
		public Transform transform;
		List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
		}
		public Component AddComponent(Type type){
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component GetComponent(Type type){
			return components.Find(c => type.IsInstanceOfType(c));
		}
		// Calls the method, public or not, on each component that has it: how the host delivers Start,
		// Update, FixedUpdate, OnGUI, OnMouseDown and OnCollisionEnter.
		public void SendMessage(string methodName, object value = null){
			foreach(Component c in components.ToArray()){
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(m != null)
					m.Invoke(c, value == null ? null : new object[]{value});
			}
		}
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component {
		public GameObject gameObject;
		public Transform transform{ get{ return gameObject.transform; }}
		public Rigidbody rigidbody{ get{ return (Rigidbody)GetComponent(typeof(Rigidbody)); }}
		public Component GetComponent(Type type){ return gameObject.GetComponent(type); }
	}

	/// <summary>
	/// The base of the game's scripts.
	/// </summary>
	public class MonoBehaviour : Component {}

	/// <summary>
	/// Place in the hierarchy; no rotation is modelled, so up is the world's up.
	/// </summary>
	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent{
			get{ return parentTransform; }
			set{ parentTransform = value; value.children.Add(this); }
		}
		public Vector3 position{
			get{ return parent == null ? localPosition : parent.position + localPosition; }
			set{ localPosition = parent == null ? value : value - parent.position; }
		}
		public Vector3 up{ get{ return new Vector3(0, 1, 0); }}
		public Transform GetChild(int index){ return children[index]; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero{ get{ return new Vector3(0, 0, 0); }}
		public float magnitude{ get{ return (float)Math.Sqrt(Dot(this, this)); }}
		public static float Dot(Vector3 a, Vector3 b){ return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){ this.x = x; this.y = y; }
	}

	/// <summary>
	/// A rotation kept as the Euler angles it was made from.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity{ get{ return new Quaternion(); }}
		public static Quaternion Euler(float x, float y, float z){ return new Quaternion{ eulerAngles = new Vector3(x, y, z) }; }
	}

	/// <summary>
	/// Keeps the scale of a TRS, all that the scripts' GUI matrix holds.
	/// </summary>
	public struct Matrix4x4 {
		public Vector3 scale;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s){ return new Matrix4x4{ scale = s }; }
	}

	public static class Mathf {
		public const float Rad2Deg = 57.29578f;
		public static float Abs(float f){ return Math.Abs(f); }
		public static float Atan2(float y, float x){ return (float)Math.Atan2(y, x); }
		public static float Clamp(float value, float min, float max){ return Math.Clamp(value, min, max); }
		public static float Repeat(float t, float length){ return t - (float)Math.Floor(t / length) * length; }
		public static float DeltaAngle(float current, float target){
			float d = Repeat(target - current, 360f);
			return d > 180f ? d - 360f : d;
		}
	}

	/// <summary>
	/// Clocks that the host advances.
	/// </summary>
	public static class Time {
		public static float time, timeSinceLevelLoad;
		public static float fixedDeltaTime = 0.02f;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, centerOfMass;
	}

	public struct JointSpring {
		public float spring, damper;
	}

	public struct WheelFrictionCurve {
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct WheelHit {
		public Vector3 point;
	}

	/// <summary>
	/// Holds the settings the car writes; the host sets rpm in place of the physics engine, and no
	/// ground is modelled, so GetGroundHit answers false.
	/// </summary>
	public class WheelCollider : Component {
		public float motorTorque, brakeTorque, steerAngle, rpm, radius, mass, suspensionDistance;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		public bool GetGroundHit(out WheelHit hit){
			hit = new WheelHit();
			return false;
		}
	}

	/// <summary>
	/// Plays nothing; keeps the pitch and whether it would play.
	/// </summary>
	public class AudioSource : Component {
		public float pitch = 1f;
		public bool isPlaying{ get; private set; }
		public void Play(){ isPlaying = true; }
		public void Stop(){ isPlaying = false; }
	}

	public class Collision {
		public GameObject gameObject;
	}

	/// <summary>
	/// Records the level loaded and logs it; the host builds the level's objects when told.
	/// </summary>
	public static class Application {
		static List<string> levels = new List<string>();	// in the order first loaded, for the index
		public static string loadedLevelName;
		public static int loadedLevel;
		public static Action<string> levelLoaded;

		public static void LoadLevel(string name){
			if(!levels.Contains(name))
				levels.Add(name);
			LoadLevel(levels.IndexOf(name));
		}
		public static void LoadLevel(int index){
			loadedLevel = index;
			loadedLevelName = levels[index];
			Time.timeSinceLevelLoad = 0;
			Debug.Log("LoadLevel " + loadedLevelName);
			if(levelLoaded != null)
				levelLoaded(loadedLevelName);
		}
		public static void OpenURL(string url){ Debug.Log("OpenURL " + url); }
	}

	/// <summary>
	/// Ints by key; Save writes them to a file in the working folder that the next start reads back.
	/// </summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
			: new Dictionary<string, int>();

		public static void SetInt(string key, int value){ values[key] = value; }
		public static int GetInt(string key){
			int value;
			values.TryGetValue(key, out value);
			return value;
		}
		public static void Save(){ File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value)); }
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
	}

	/// <summary>
	/// Set by the host.
	/// </summary>
	public static class Screen {
		public static int width, height;
	}

	public class Texture2D {
		public Texture2D(int width, int height){}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height){ this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center{ get{ return new Vector2(x + width / 2, y + height / 2); }}
		public bool Contains(Vector2 p){ return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;	// screen pixels, y up
		public TouchPhase phase;
	}

	/// <summary>
	/// Touches set by the host each frame.
	/// </summary>
	public static class Input {
		public static Touch[] touches = new Touch[0];
	}

	/// <summary>
	/// Buttons answer touches, taken from screen pixels (y up) into GUI space (y down) through matrix.
	/// </summary>
	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

		// True for a touch that ends inside the rect: a tap.
		public static bool Button(Rect position, string text, GUIStyle style){ return Touched(position, true); }
		// True while a touch is held inside the rect.
		public static bool RepeatButton(Rect position, string text, GUIStyle style){ return Touched(position, false); }
		public static void DrawTexture(Rect position, Texture2D image){}

		static bool Touched(Rect r, bool tap){
			foreach(Touch t in Input.touches){
				Vector2 p = new Vector2(t.position.x / matrix.scale.x, (Screen.height - t.position.y) / matrix.scale.y);
				if(r.Contains(p) && (tap ? t.phase == TouchPhase.Ended : t.phase < TouchPhase.Ended))
					return true;
			}
			return false;
		}
	}

	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivot){}
	}
}
