/*
 * Tests each script by setting the engine's static state (screen size, clocks, touches, loaded
 * level) and then sending a message, as a scene would. The constructor resets that state and
 * captures console output, so a test can check what was logged, such as the ad stub's line that
 * contains "interstitial". Touches are written in the 480×320 layout and scaled to a 960×640
 * screen, which also exercises each script's scaling. The car helpers build a started tractor, and
 * Step advances the clocks the way Example's frames do, but it never turns the wheels, so the rpm
 * a test sets holds until the test changes it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's clocks, touches and levels are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the scripts as the scene joins them, the test doing the engine's part.
/// </summary>
public class GameTests {
	StringWriter log = new StringWriter();

	public GameTests(){
		// Debug.Log writes to the console, so every log line lands here. Because each test gets a
		// fresh writer, DoesNotContain checks only see this test's output.
		Console.SetOut(log);
		Screen.width = 960;
		Screen.height = 640;
		// These clocks are static and would otherwise carry over from the previous test.
		Time.time = Time.timeSinceLevelLoad = 0;
		Input.touches = new Touch[0];
		// The level list persists between tests, so a level's index is fixed by the first test
		// that loaded it. Loading also zeroes timeSinceLevelLoad.
		Application.LoadLevel("scene1");
	}

	// A touch at x, y of the 480×320 layout, in screen pixels (y up).
	static Touch T(int finger, float x, float y, TouchPhase phase){
		// For example, (430, 250) becomes (860, 140). GUI.Touched with the pedals' scale of 2 maps
		// that back to (430, 250), which is inside the gas rect.
		return new Touch{ fingerId = finger, position = new Vector2(x * 2, 640 - y * 2), phase = phase };
	}

	static void Frame(Component c, string message, params Touch[] touches){
		// The touches must be in place before the message is sent, because the scripts read
		// Input.touches during the call. They stay set until the next Frame.
		Input.touches = touches;
		c.gameObject.SendMessage(message);
	}

	static T Add<T>(string name) where T : Component {
		// The object joins no scene, so it gets only the messages a test sends to it.
		return (T)new GameObject(name).AddComponent(typeof(T));
	}

	// The tractor, back-wheel drive, started: its wheel colliders are children 0 to 3, FR, FL, BR, BL.
	static CarController Tractor(Direction wheel = null){
		GameObject g = new GameObject("tractor");
		g.AddComponent(typeof(Rigidbody));
		g.AddComponent(typeof(AudioSource));
		CarController car = (CarController)g.AddComponent(typeof(CarController));
		car.isTractor = true;
		car.wheelDrive = JWheelDrive.Back;
		car.FrontWheelRadius = 1.2f;
		car.BackWheelRadius = 1.8f;
		car.direksiyon = wheel ?? Add<Direction>("direksiyon");
		// The shared wheel transform is never parented to g, so the colliders come first among g's
		// children. In Example they come after the four wheel parts.
		car.wheelFR = car.wheelFL = car.wheelBR = car.wheelBL = new GameObject("wheel").transform;
		// Start is sent last, once every field it may read has been set.
		g.SendMessage("Start");
		return car;
	}

	static WheelCollider Col(CarController car, int i){
		return (WheelCollider)car.transform.GetChild(i).GetComponent(typeof(WheelCollider));
	}

	static void Step(CarController car, int steps = 1){
		for(int i = 0; i < steps; i++){
			// Each step is 0.02 s, so 50 steps make one second.
			Time.time += Time.fixedDeltaTime;
			Time.timeSinceLevelLoad += Time.fixedDeltaTime;
			car.gameObject.SendMessage("FixedUpdate");
		}
	}

	[Fact]
	public void SteeringWheelTurnsTheFrontWheels(){
		Direction wheel = Add<Direction>("direksiyon");
		CarController car = Tractor(wheel);
		// A thumb on the gas begins elsewhere; another takes the wheel at its top and turns 45° left.
		Frame(wheel, "Update", T(1, 430, 250, TouchPhase.Began), T(2, 80, 190, TouchPhase.Began));
		Frame(wheel, "Update", T(1, 430, 250, TouchPhase.Moved), T(2, 44.64f, 204.64f, TouchPhase.Moved));
		// The thumb starts at 90° around the centre (80, 240) and moves to atan2(35.36, -35.36) =
		// 135°. That is 45° of a 90° maxAngle, so the result is 0.5.
		Assert.Equal(0.5f, wheel.GetAngle(), 3);
		Step(car);
		// A half-left wheel is expected to put -15° on the front colliders. The back colliders do
		// not steer.
		Assert.Equal(-15f, Col(car, 0).steerAngle, 2);
		Assert.Equal(0f, Col(car, 2).steerAngle);
		// On round to the bottom, 180° left in all: it stops at maxAngle.
		Frame(wheel, "Update", T(2, 30, 240, TouchPhase.Moved));
		// (30, 240) sits at 180°, which brings the angle to 90. From there, (80, 290) at -90° is
		// another 90° by DeltaAngle, so the angle reaches 180 and is clamped to 90.
		Frame(wheel, "Update", T(2, 80, 290, TouchPhase.Moved));
		Assert.Equal(1f, wheel.GetAngle());
		Frame(wheel, "Update", T(2, 80, 290, TouchPhase.Ended));
		Assert.Equal(0f, wheel.GetAngle());
		// A finger that begins off the wheel turns nothing.
		Frame(wheel, "Update", T(3, 200, 100, TouchPhase.Began));
		Frame(wheel, "Update", T(3, 150, 150, TouchPhase.Moved));
		Assert.Equal(0f, wheel.GetAngle());
	}

	[Fact]
	public void ThrottleReverseAndBrakesReachTheWheels(){
		CarController car = Tractor();
		car.speed = 1;
		Step(car);
		// With back-wheel drive, only colliders 2 and 3 (BR, BL) get torque.
		Assert.True(Col(car, 2).motorTorque > 0 && Col(car, 3).motorTorque > 0);
		Assert.Equal(0f, Col(car, 0).motorTorque);
		Assert.Equal(0f, Col(car, 1).motorTorque);
		car.geri = true;
		Step(car);
		Assert.True(Col(car, 2).motorTorque < 0);
		Assert.Equal(0f, Col(car, 2).brakeTorque);
		car.brakeButton = true;
		Step(car);
		Assert.Equal(car.brakeTorque, Col(car, 2).brakeTorque);
		// Inactive, the object that checkForActive names holds the brake.
		car.brakeButton = false;
		car.checkForActive = new GameObject("menu"){ active = false };
		Step(car);
		Assert.Equal(car.brakeTorque, Col(car, 0).brakeTorque);
	}

	[Fact]
	public void AutomaticGearboxShiftsOnceALockout(){
		CarController car = Tractor();
		car.speed = 1;
		Col(car, 2).rpm = Col(car, 3).rpm = 1000;
		Step(car, 10);
		Assert.Equal(2, car.CurrentGear);	// past shiftUpRPM, then held for a second
		Step(car, 50);
		Assert.Equal(3, car.CurrentGear);
		CarController backing = Tractor();
		backing.speed = -1;
		Step(backing);
		Assert.Equal(0, backing.CurrentGear);
	}

	[Fact]
	public void EngineSoundFollowsTheRevs(){
		CarController car = Tractor();
		AudioSource sound = (AudioSource)car.GetComponent(typeof(AudioSource));
		Col(car, 2).rpm = Col(car, 3).rpm = 1300f / 9;	// 1300 motor rpm in first gear
		// 400 steps make eight seconds.
		Step(car, 400);
		Assert.True(sound.isPlaying);
		Assert.Equal(2f, sound.pitch, 2);
		Col(car, 2).rpm = Col(car, 3).rpm = 0;
		Step(car, 100);	// idle after one second, sound kept for killEngineSoundTimeout
		Assert.True(sound.isPlaying);
		// 150 more steps add three seconds, past the point where the sound is kept.
		Step(car, 150);
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void TractorWheelsAndDistance(){
		CarController car = Tractor();
		Assert.Equal(1.2f, Col(car, 1).radius);
		Assert.Equal(1.8f, Col(car, 2).radius);
		Col(car, 2).rpm = Col(car, 3).rpm = 600;
		Step(car, 50);
		Assert.Equal(10f, car.TotalDistance, 3);	// 600 m/min for a second
	}

	[Fact]
	public void PedalsDriveAndBrake(){
		CarController car = Tractor();
		pedal pedals = Add<pedal>("pedal");
		pedals.car = car;
		pedals.gazstyle = new GUIStyle();
		pedals.frenstyle = new GUIStyle();
		Col(car, 2).rpm = Col(car, 3).rpm = 50;
		Frame(pedals, "OnGUI", T(1, 430, 250, TouchPhase.Stationary));
		Step(car);
		Assert.True(Col(car, 2).motorTorque > 0);
		// With no touches, RepeatButton answers false, so car.speed drops to 0.
		Frame(pedals, "OnGUI");
		Step(car, 30);
		Assert.Equal(0f, Col(car, 2).motorTorque);
		// (350, 260) lies inside the brake rect (320, 220, 60, 80).
		Frame(pedals, "OnGUI", T(2, 350, 260, TouchPhase.Stationary));
		Step(car);
		Assert.Equal(car.brakeTorque, Col(car, 2).brakeTorque);
	}

	[Fact]
	public void GearButtonTogglesReverse(){
		vites gear = Add<vites>("vites");
		gear.car = Add<CarController>("tractor");
		gear.ileri = new Texture2D(1, 1);
		gear.geri = new Texture2D(1, 1);
		gear.vitesstyle = new GUIStyle();
		gear.gameObject.SendMessage("Start");
		Assert.Same(gear.ileri, gear.vitesstyle.normal.background);
		// Button answers only an Ended touch, so each such frame toggles reverse once.
		Frame(gear, "OnGUI", T(1, 425, 105, TouchPhase.Ended));
		Assert.True(gear.car.geri);
		Assert.Same(gear.geri, gear.vitesstyle.normal.background);
		Frame(gear, "OnGUI", T(1, 425, 105, TouchPhase.Ended));
		Assert.False(gear.car.geri);
		Assert.Same(gear.ileri, gear.vitesstyle.normal.background);
	}

	[Fact]
	public void MenuButtons(){
		foreach(Type button in new[]{ typeof(play), typeof(audio) }){
			// Reloading mainMenu before each button means levelMenu must come from that button's
			// own press.
			Application.LoadLevel("mainMenu");
			new GameObject("button").AddComponent(button).gameObject.SendMessage("OnMouseDown");
			Assert.Equal("levelMenu", Application.loadedLevelName);
		}
		Assert.DoesNotContain("interstitial", log.ToString());
		Add<ads>("ads").gameObject.SendMessage("OnMouseDown");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.featuredgame", log.ToString());
		Assert.Contains("interstitial", log.ToString());
	}

	[Fact]
	public void ObstacleRestartsTheLevel(){
		Application.LoadLevel("scene3");
		gameOver tractor = Add<gameOver>("tractor");
		// A reload would show up as this value being reset to 0.
		Time.timeSinceLevelLoad = 5;
		tractor.gameObject.SendMessage("OnCollisionEnter", new Collision{ gameObject = new GameObject("tree") });
		Assert.Equal(5f, Time.timeSinceLevelLoad);
		Assert.DoesNotContain("interstitial", log.ToString());
		tractor.gameObject.SendMessage("OnCollisionEnter", new Collision{ gameObject = new GameObject("engel") });
		Assert.Equal("scene3", Application.loadedLevelName);
		Assert.Equal(0f, Time.timeSinceLevelLoad);
		Assert.Contains("interstitial", log.ToString());
	}

	static void Finish(string level, float x, float y, float z){
		Application.LoadLevel(level);
		finishScript tractor = Add<finishScript>("tractor");
		tractor.gameObject.SendMessage("Start");
		// The position is set after Start and before Update, so Update judges this spot.
		tractor.transform.position = new Vector3(x, y, z);
		tractor.gameObject.SendMessage("Update");
	}

	[Fact]
	public void FinishLinesUnlockTheNextLevel(){
		File.Delete("PlayerPrefs.txt");
		PlayerPrefs.SetInt("sahne2", 0);
		Finish("scene1", 0, 0, -410);
		Assert.Equal("scene1", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("sahne2"));
		// -410 is expected to fall short of scene1's finish line, and -408 to reach it.
		Finish("scene1", 0, 0, -408);
		Assert.Equal(1, PlayerPrefs.GetInt("sahne2"));
		Assert.Contains("sahne2=1", File.ReadAllText("PlayerPrefs.txt"));
		Assert.Equal("levelMenu", Application.loadedLevelName);
		Assert.DoesNotContain("interstitial", log.ToString());
		Finish("scene3", -221, 0, 0);
		Assert.Equal("levelMenu", Application.loadedLevelName);
		Assert.Contains("interstitial", log.ToString());
		Finish("scene8", 0, 200, 500);
		Assert.Equal("scene8", Application.loadedLevelName);
		Finish("scene8", 0, 229, 500);
		Assert.Equal("levelMenu", Application.loadedLevelName);
		Finish("scene10", 0, 0, 4999);
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}
}
