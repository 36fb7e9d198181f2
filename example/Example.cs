// The start: does the engine's part with the stand-ins of stubs/, so that the game runs here.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each level's objects as the editor's scene would hold them, calls the scripts frame after
/// frame, delivers touches, taps and collisions, and in place of the physics engine turns the driven
/// wheels and places the tractor where driving takes it.
/// </summary>
class Example {
	const float startZ = -450f;	// the tractor's start in scene1, short of its finish line
	static List<GameObject> scene = new List<GameObject>();
	static string load;	// the level a script loaded in this frame, built at the frame's end
	static GameObject tractor;
	static CarController car;

	static void Main(){
		Screen.width = 480;
		Screen.height = 320;
		Application.levelLoaded = name => load = name;
		Application.LoadLevel("mainMenu");
		Build();
		Tap("ads");
		Tap("play");
		Application.LoadLevel("scene1");	// as levelMenu's button would
		Build();

		// Thumb 1 on the gas, thumb 2 takes the wheel at its top and turns it 45° left.
		Frame(T(1,430,250,TouchPhase.Began), T(2,80,190,TouchPhase.Began));
		Drive(150, T(1,430,250,TouchPhase.Stationary), T(2,44.6f,204.6f,TouchPhase.Moved));
		Debug.Log("tap the gear button: geri");
		Frame(T(1,430,250,TouchPhase.Stationary), T(3,425,105,TouchPhase.Ended));
		Drive(100, T(1,430,250,TouchPhase.Stationary));
		Debug.Log("gas lifted, brake held");
		Drive(50, T(4,350,260,TouchPhase.Stationary));

		Debug.Log("the tractor touches an engel");
		Deliver(tractor, "OnCollisionEnter", new Collision{ gameObject = new GameObject("engel") });

		Debug.Log("drive to the finish line");
		for(int i = 0; i < 5000 && Application.loadedLevelName == "scene1"; i += 50)
			Drive(50, T(1,430,250,TouchPhase.Stationary));
		Debug.Log("sahne2 unlocked: " + PlayerPrefs.GetInt("sahne2"));

		Application.LoadLevel("scene1");
		Build();
		Tap("audio");
	}

	// A touch at x, y of vites' 480×320 layout, in screen pixels (y up).
	static Touch T(int finger, float x, float y, TouchPhase phase){
		return new Touch{ fingerId = finger, position = new Vector2(x, 320 - y), phase = phase };
	}

	static void Tap(string name){
		Debug.Log("tap " + name);
		Deliver(scene.Find(g => g.name == name), "OnMouseDown", null);
	}

	static void Deliver(GameObject g, string message, object value){
		g.SendMessage(message, value);
		if(load != null)
			Build();
	}

	// Runs the frames with the same touches held, printing the tractor every second.
	static void Drive(int frames, params Touch[] touches){
		for(int i = 1; i <= frames && car != null; i++){
			Frame(touches);
			if(i % 50 == 0 && car != null){
				WheelCollider front = Wheel(0), back = Wheel(2);
				AudioSource sound = (AudioSource)tractor.GetComponent(typeof(AudioSource));
				Debug.Log(string.Format("gear {0}, motor {1:0} rpm, steer {2:0.0}°, torque {3:0.0}, brake {4:0}, pitch {5:0.00}, sound {6}, distance {7:0.0} m",
					car.CurrentGear, car.MotorRPM, front.steerAngle, back.motorTorque, back.brakeTorque, sound.pitch, sound.isPlaying ? "on" : "off", car.TotalDistance));
			}
		}
	}

	static void Frame(params Touch[] touches){
		Input.touches = touches;
		Time.time += Time.fixedDeltaTime;
		Time.timeSinceLevelLoad += Time.fixedDeltaTime;
		Send("FixedUpdate");
		if(car != null){
			for(int i = 0; i < 4; i++){
				// Torque turns the wheel, the brake holds it back, rolling slows it a little.
				WheelCollider c = Wheel(i);
				c.rpm = (c.rpm + c.motorTorque * 0.2f * Time.fixedDeltaTime) * (c.brakeTorque > 0 ? 0.9f : 0.998f);
			}
			// Along z by the car's own count of its distance.
			tractor.transform.position = new Vector3(0, 0, startZ + car.TotalDistance);
		}
		Send("Update");
		Send("OnGUI");
		if(load != null)
			Build();
	}

	static void Send(string message){
		foreach(GameObject g in scene.ToArray())
			g.SendMessage(message);
	}

	// The wheel colliders that CarController made, after the four wheels: FR, FL, BR, BL.
	static WheelCollider Wheel(int i){
		return (WheelCollider)tractor.transform.GetChild(4 + i).GetComponent(typeof(WheelCollider));
	}

	static T Add<T>(string name) where T : Component {
		GameObject g = new GameObject(name);
		scene.Add(g);
		return (T)g.AddComponent(typeof(T));
	}

	static Transform Part(string name, float x, float z){
		GameObject g = new GameObject(name);
		g.transform.parent = tractor.transform;
		g.transform.localPosition = new Vector3(x, 0, z);
		return g.transform;
	}

	static void Build(){
		string level = load;
		load = null;
		scene.Clear();
		car = null;
		if(level == "mainMenu"){
			Add<ads>("ads");
			Add<play>("play");
		}
		if(level == "scene1"){
			tractor = Add<Rigidbody>("tractor").gameObject;
			tractor.AddComponent(typeof(AudioSource));
			car = (CarController)tractor.AddComponent(typeof(CarController));
			tractor.AddComponent(typeof(finishScript));
			tractor.AddComponent(typeof(gameOver));
			tractor.transform.position = new Vector3(0, 0, startZ);
			car.isTractor = true;
			car.wheelDrive = JWheelDrive.Back;
			car.wheelFR = Part("wheelFR", 1, 2);
			car.wheelFL = Part("wheelFL", -1, 2);
			car.wheelBR = Part("wheelBR", 1, -1);
			car.wheelBL = Part("wheelBL", -1, -1);
			car.direksiyon = Add<Direction>("direksiyon");
			car.direksiyon.texture = new Texture2D(1, 1);
			vites gear = Add<vites>("vites");
			gear.car = car;
			gear.ileri = new Texture2D(1, 1);
			gear.geri = new Texture2D(1, 1);
			gear.vitesstyle = new GUIStyle();
			pedal pedals = Add<pedal>("pedal");
			pedals.car = car;
			pedals.gazstyle = new GUIStyle();
			pedals.frenstyle = new GUIStyle();
			Add<audio>("audio");
		}
		Send("Start");
	}
}
