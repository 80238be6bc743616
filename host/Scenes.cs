// The four scenes, built in code as blank placeholders with every object and field the scripts
// use: 0 main menu, 1 lifter selection, 2 gameplay, 3 level selection.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Engine.Load calls this while its loading flag is set, so no Awake runs until every object
	/// below exists and fields can be wired in any order; an index outside 0 to 3 leaves only the
	/// camera and the two sound objects.
	/// </summary>
	public static void Build (int index)
	{
		Debug.Log ("Scene " + index + " opens");
		var camera = Go ("Main Camera");
		camera.AddComponent<Camera> ();
		Go ("BtnTap").AddComponent<AudioSource> ();
		// Every scene gets Main Camera, BtnTap and BGsound before its own objects.
		var music = Go ("BGsound");
		music.AddComponent<AudioSource> ();
		if (index == 0) {
			var menu = Go ("MainMenu").AddComponent<MainMenu> ();
			menu.SoundBtn = Go ("SoundBtn");
			menu.SoundBtn.AddComponent<RawImage> ();
			// Index 0 holds the texture named SoundOff, index 1 SoundOn.
			menu.SoundText = new[] { Tex ("SoundOff"), Tex ("SoundOn") };
			menu.BGSound = music;
		} else if (index == 1) {
			var lifters = Go ("LifterSelection").AddComponent<LifterSelection> ();
			lifters.lifterPanel = Go ("LifterPanel");
			lifters.rightBtn = Go ("RightBtn");
			// Inactive objects are skipped by GameObject.Find until a script activates them.
			lifters.leftBtn = Go ("LeftBtn", null, false);
			lifters.lockImage = Go ("LockImage", null, false);
			lifters.unlockAll = Go ("UnlockAll", null, false);
			lifters.loadingimage = Go ("Loading", null, false);
			// Two objects share the name Indicator, so Find by name reaches only the first.
			lifters.indicators = new[] { Go ("Indicator"), Go ("Indicator") };
		} else if (index == 3) {
			var levels = Go ("LevelSelection").AddComponent<LevelSelection> ();
			levels.LevelBtnParent = Go ("LevelButtons");
			for (int i = 1; i <= 9; i++) {
				// Made in order, so child i - 1 of LevelButtons is Level i, each with its own Lock
				// child.
				var button = Go ("Level" + i, levels.LevelBtnParent);
				button.AddComponent<Button> ();
				Go ("Lock", button);
			}
			levels.loadingimage = Go ("Loading", null, false);
			levels.MainCamera = camera;
		} else if (index == 2) {
			Gameplay (camera);
		} else {
			Debug.LogError ("There is no scene " + index);
		}
	}

	static void Gameplay (GameObject camera)
	{
		var manager = Go ("GameManager");
		var gm = manager.AddComponent<GameManager> ();
		// TimerScript shares the GameManager object; its countdown text is wired further down
		// through GetComponent.
		manager.AddComponent<TimerScript> ().canCountDown = true;
		var controller = Go ("UIController").AddComponent<UIController> ();
		var ui = Go ("UIManager").AddComponent<UIManager> ();
		Go ("UnityAds").AddComponent<UnityAds> ();
		// A 2000 by 10 by 2000 box centred at y -5, so its top face lies at y 0.
		Box (Go ("Ground", null, true, "Untagged", new Vector3 (0, -5, 0)), new Vector3 (2000, 10, 2000));
		gm.CameraMain = camera;
		gm.SideCam = Go ("SideCam");
		gm.SideCam.AddComponent<Camera> ();
		Go ("ArrowTarget", null, true, "ArrowTarget", new Vector3 (0, 0, 120)).AddComponent<RotateScript> ();
		gm.Directional = Go ("Sun").AddComponent<Light> ();
		gm.Directional.intensity = 0.5f;
		Go ("Indicator").AddComponent<IndicatorScript> ();
		gm.skybox1 = new Material { name = "Skybox1" };
		gm.skybox2 = new Material { name = "Skybox2" };
		gm.Snow = Go ("Snow", null, false);
		gm.ItsManager = Go ("TrafficManager");
		gm.ItsSpawner = Go ("TrafficSpawner");

		// Screens and sounds.
		gm.briefingPanel = Panel ("BriefingPanel", 0, 800);
		gm.briefingText = Go ("BriefingText", gm.briefingPanel);
		gm.briefingText.AddComponent<Text> ();
		// Nine strings, entry i - 1 for level i.
		gm.BriefingPopups = Enumerable.Range (1, 9).Select (i => "Briefing for level " + i).ToArray ();
		gm.TrafficText = Go ("TrafficText", null, false);
		gm.parkingImage = Go ("ParkingImage", null, false);
		gm.parkingImage.AddComponent<Image> ();
		gm.damageSlider = Go ("DamageSlider").AddComponent<Slider> ();
		// 1 is the top of the slider, as maxValue defaults to 1 and value is clamped to it.
		gm.damageSlider.value = 1;
		gm.Map = Go ("Map", null, false);
		gm.EngineSound = Sound ("EngineSound");
		gm.dooropen = Sound ("DoorOpen");
		gm.doorclose = Sound ("DoorClose");
		manager.GetComponent<TimerScript> ().countDownText = Go ("TimerText").AddComponent<Text> ();
		Go ("MilkBottleNum").AddComponent<Text> ();
		Go ("DropPoints_Num").AddComponent<Text> ();
		Go ("FillSlider").AddComponent<Slider> ();
		var dropSlider = Go ("MilkDropSlider", null, false);
		dropSlider.AddComponent<Slider> ();
		var tankFill = Go ("TankFill", null, false);
		// Starts empty, where Image's fillAmount otherwise defaults to 1.
		tankFill.AddComponent<Image> ().fillAmount = 0;

		ui.Loading = Go ("Loading", null, false);
		ui.GameplayUI = Go ("GameplayUI", null, false);
		ui.liftupbtn = Go ("LiftBtn", ui.GameplayUI);
		ui.liftupbtn.AddComponent<RawImage> ();
		ui.liftText = new[] { Tex ("LiftDown"), Tex ("LiftUp") };
		Go ("LightBtn", ui.GameplayUI).AddComponent<RawImage> ();
		ui.lightOn = Tex ("LightOn");
		ui.lightOff = Tex ("LightOff");
		controller.HUDImage = Go ("HUDImage", ui.GameplayUI);
		controller.FillingButton = Go ("FillTankBtn", ui.GameplayUI);
		// Built with a RectTransform and parented after creation; the parent setter keeps its
		// world position at the origin.
		controller.UI_GearHandle = new GameObject ("GearHandle", typeof (RectTransform));
		controller.UI_GearHandle.transform.parent = ui.GameplayUI.transform;
		ui.engineBtn = Go ("EngineBtn", null, false);
		ui.engineBtn.AddComponent<TweenScale> ().to = new Vector3 (1.2f, 1.2f, 1.2f);
		ui.hornSound = Sound ("Horn");
		// Panels wait at their from height with the tween disabled: PausePanel sits at y -800 and
		// would slide to 0 over 0.5 s.
		ui.PausePanel = Panel ("PausePanel", -800, 0);
		ui.LevelSuccessPanel = Panel ("LevelSuccessPanel", -800, 0);
		ui.LevelFailPanel = Panel ("LevelFailPanel", -800, 0);
		ui.gameoverText = Go ("GameOverText", ui.LevelFailPanel).AddComponent<Text> ();
		ui.topBar = Panel ("TopBar", 500, 400);
		ui.bottomBar = Panel ("BottomBar", -500, -400);
		ui.MapCamera = Go ("MapCamera");

		// Vehicles: lifters 1 and 3 are the vehicle, the others a holder whose child 0 is.
		var lifters = Go ("ForkLifters");
		gm.ForkLifters = new GameObject[9];
		for (int i = 1; i <= 9; i++) {
			var holder = i == 1 || i == 3 ? lifters : Go ("Lifter" + i, lifters);
			// Each bus starts inactive; lifter 9's bus is tagged Vehicle, the other eight Player.
			var bus = Go ("Bus", holder, false, i == 9 ? "Vehicle" : "Player");
			gm.ForkLifters[i - 1] = holder == lifters ? bus : holder;
			// A 2 by 4 by 4 box raised 2 on y, so its bottom sits at the bus's origin.
			Box (bus, new Vector3 (2, 4, 4)).center = new Vector3 (0, 2, 0);
			bus.AddComponent<Rigidbody> ();
			bus.AddComponent<TrafficCollision> ();
			// One-second clips: at speed 1 and 0.02 s a frame, Liftup and Door each run about 50
			// frames, then stop and rewind.
			bus.AddComponent<Animation> ().AddClip ("Liftup", 1);
			Go ("Arrow", bus);
			// Offsets are local, so the doors sit 1.5 to either side of the bus wherever it is.
			Go ("RightDoor", bus, true, "Untagged", new Vector3 (1.5f, 0, 0));
			Go ("LeftDoor", bus, true, "Untagged", new Vector3 (-1.5f, 0, 0));
			Go ("CamPos", bus, true, "Untagged", new Vector3 (0, 3, -8));
			Go ("Door", bus).AddComponent<Animation> ().AddClip ("Door", 1);
			Go ("CamTarget", bus);
			Go ("Lights", bus, false);
			Go ("ReverseCam", bus);
			Go ("engineidle", bus, false);
			Go ("reversebeep", bus);
			// The Particles child of OilTank starts inactive.
			Go ("Particles", Go ("OilTank", bus), false);
		}

		// Levels, all laid out alike: START at the origin, the stops ahead, the rest aside.
		var levels = Go ("Levels");
		gm.Levels = new GameObject[9];
		for (int i = 1; i <= 9; i++) {
			// Levels start inactive and are stored at index i - 1; their children are set active
			// but stay inactive in the hierarchy until the level is.
			var level = gm.Levels[i - 1] = Go ("Level" + i, levels, false);
			Go ("START", level);
			// A 6-unit trigger at z 120, inactive even once its level is active.
			Box (Go ("EndPoint", level, false, "EndPoint", new Vector3 (0, 0, 120)), new Vector3 (6, 6, 6), true);
			Go ("180", level, true, "time");
			// Two stops per level: the StopPoint-tagged one 40 ahead on the right, and an untagged
			// one at (30, 0, 80) not on the right.
			Stop (level, "StopPoint", new Vector3 (0, 0, 40), true);
			Stop (level, "Untagged", new Vector3 (30, 0, 80), false);
			var load = Go ("Load", level, true, "Untagged", new Vector3 (-10, 0.5f, 10));
			load.AddComponent<LiftObjectScript> ();
			Box (load, Vector3.one);
			load.AddComponent<Rigidbody> ();
			Box (Go ("TrafficCar", level, true, "TrafficCar", new Vector3 (20, 1, 20)), new Vector3 (2, 2, 4));
			Box (Go ("waterPlane", level, true, "Untagged", new Vector3 (0, 0, -60)), new Vector3 (20, 1, 20));
			var man = Go ("Man", level, true, "Untagged", new Vector3 (-20, 1, 40));
			man.AddComponent<ManWalk> ();
			man.AddComponent<ManCollision> ();
			man.AddComponent<Animator> ();
			man.AddComponent<Rigidbody> ();
			Box (man, new Vector3 (1, 2, 1));
			// Only levels 2, 4, 6 and 8 get a Snow child.
			if (i % 2 == 0) Go ("Snow", level);
			// Levels 1 to 7 stop here; only 8 and 9 get the milk shop and its two customers.
			if (i < 8) continue;
			var shop = Go ("MilkShop", level, true, "Untagged", new Vector3 (-40, 0, 0));
			var milk = shop.AddComponent<MilkManager> ();
			milk.MilkBottles_Required = 2;
			milk.TankFill_Slider = tankFill;
			// The shop's trigger is enabled only in level 9; the physics step skips disabled
			// boxes, so level 8's shop sends no trigger messages.
			Box (shop, new Vector3 (6, 6, 6), true).enabled = i == 9;
			shop.AddComponent<Renderer> ();
			for (int k = 1; k <= 2; k++) {
				// Customers stand at z 40 and 80, both at x -40 beside the shop.
				var customer = Go ("MilkCustomer", level, true, "Untagged", new Vector3 (-40, 0, 40 * k));
				var c = customer.AddComponent<MilkCustomer> ();
				c.MilkDrop_Slider = dropSlider;
				c.TankFill_Slider = tankFill;
				Box (customer, new Vector3 (6, 6, 6), true);
				customer.AddComponent<Renderer> ();
				customer.AddComponent<ParticleEmitter> ().enabled = false;
			}
		}

		// Man1 to Man3 are taken out of the scene list, so Find and the frame loop never see them,
		// and Resources.Load ("Man1") returns the object itself.
		for (int k = 1; k <= 3; k++) {
			var prefab = Go ("Man" + k);
			prefab.AddComponent<Rigidbody> ();
			prefab.AddComponent<Animator> ();
			Resources.Add (prefab);
		}
	}

	/// <summary>
	/// Each stop gets a 6-unit trigger with a renderer, two Walker children, a Campos 8 to the side
	/// and 2 up, and a Marker.
	/// </summary>
	static void Stop (GameObject level, string tag, Vector3 at, bool onRight)
	{
		var stop = Go ("Stop", level, true, tag, at);
		stop.AddComponent<StopCollision> ().isOnRight = onRight;
		Box (stop, new Vector3 (6, 6, 6), true);
		stop.AddComponent<Renderer> ();
		Go ("Walker", stop).AddComponent<Animator> ();
		Go ("Walker", stop).AddComponent<Animator> ();
		Go ("Campos", stop, true, "Untagged", new Vector3 (8, 2, 0));
		Go ("Marker", stop);
	}

	/// <summary>
	/// The tag is set first, then the parent, then localPosition, so at is measured from the
	/// parent, or in world space when there is none; SetActive only has an effect when active is
	/// false.
	/// </summary>
	static GameObject Go (string name, GameObject parent = null, bool active = true, string tag = "Untagged", Vector3 at = default)
	{
		var g = new GameObject (name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = at;
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Returns the collider so callers can set center or enabled on it.
	/// </summary>
	static BoxCollider Box (GameObject g, Vector3 size, bool trigger = false)
	{
		var box = g.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Places the object at its from height, sets the tween to run on y from from to to over 0.5 s,
	/// and leaves the tween disabled until a script enables it.
	/// </summary>
	static GameObject Panel (string name, float from, float to)
	{
		var tween = Go (name, null, true, "Untagged", new Vector3 (0, from, 0)).AddComponent<TweenPosition> ();
		tween.from = new Vector3 (0, from, 0);
		tween.to = new Vector3 (0, to, 0);
		tween.duration = 0.5f;
		tween.enabled = false;
		return tween.gameObject;
	}

	static AudioSource Sound (string name) => Go (name).AddComponent<AudioSource> ();
	static Texture Tex (string name) => new Texture { name = name };
}
