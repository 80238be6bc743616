/*
 * Runs one gameplay level. Awake reads the saved level and lifter numbers, picks the vehicle and
 * the level object, collects the level's direct children by name or tag (start, end, stops, timer,
 * snow) and places the vehicle at the start. StartGame, StartGamePressed or the coroutine launched
 * by EngineStarted set gameState to InGame, and Update then aims the vehicle's first child at
 * ArrowTarget. Other scripts report progress through StopDone, CheckLevelEnd, ShowTrafficText and
 * LevelFailed, which move gameState to LevelSuccess or LevelFail and hand off to UIManager.
 * objectsList and index are shared by GetClosestStop and StopDone, so the stop removed is the
 * nearest one from the last scan.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Stops still to visit. Awake adds one for each child named "Stop", and StopDone subtracts
	/// one; reaching zero shows EndPoint.
	/// </summary>
	public int StopsCount;

	public GameObject[]	ForkLifters;

	public GameObject	Bus;

	public GameObject[]	Levels;

	public GameObject	StartPoint;
	public GameObject	EndPoint;
	public int	CurrentLevelNum;
	public int CurrentForkLifterNum;
	private GameObject	CurrentLevelObject;
	public bool		isLifterFull;
	public bool PickupLevel;

	/// <summary>
	/// The "Stop" children not yet completed, in level child order; index holds the position of the
	/// nearest one.
	/// </summary>
	List<GameObject>	objectsList;
	bool		pointToCar;
	bool		noFind;

	public Text CarCountText;

	public GameObject	briefingPanel;
	public GameObject briefingText;
	public string[]	BriefingPopups;

	public GameObject	CameraMain;
	bool		MoveToEnd;

	public GameObject TrafficText;

	UIController UI_Controller;
	public GameObject	SideCam;
	public GameObject	parkingImage;
	public GameObject	CamPos;
	public GameObject	CarCamPos;
	public GameObject	currentCamTarget;

	public Animation BusDoor;
	public AudioSource EngineSound;

	public string gameoverTextGM;

	public enum GameState {
		None,
		InGame,
		LevelSuccess,
		LevelFail
	}

	public GameState	gameState;

	public Light		Directional;
	public GameObject	busLights;

	public Slider		damageSlider;
	public GameObject	Map;

	public AudioSource	dooropen;
	public AudioSource doorclose;

    GameObject			BGSound;

    public Material skybox1;
    public Material skybox2;

	public GameObject Snow;

    public GameObject ItsManager;
    public GameObject ItsSpawner;



    /// <summary>
    /// Shortest distance from the last GetClosestStop scan. It is reset to 1000 before each scan,
    /// so a stop 1000 units or more away is never picked and index keeps its old value.
    /// </summary>
    float					currentMin = 1000.0f;
	int index;

	void Awake () {

		BGSound = GameObject.Find ("BGsound");
		if (BGSound) {
			BGSound.AddComponent ("TweenVolume");
			BGSound.GetComponent<TweenVolume> ().from = 1.0f;
			BGSound.GetComponent<TweenVolume> ().to = 0.1f;
			BGSound.GetComponent<TweenVolume> ().duration = 1.5f;
			BGSound.GetComponent<TweenVolume> ().PlayForward ();
			StartCoroutine ("RemoveTweenVol");
			BGSound.transform.position = CameraMain.transform.position;
		}

		UI_Controller	= GameObject.Find("UIController").GetComponent<UIController>();


		// Both values are 1-based and default to 2 when unset. CurrentLevel 3, for example,
		// selects Levels[2].
		CurrentLevelNum = PlayerPrefs.GetInt ("CurrentLevel", 2);
		CurrentForkLifterNum = PlayerPrefs.GetInt ("CurrentLifter", 2);
		objectsList = new List<GameObject>();


		// On levels 1 and 3 the lifter object itself is driven. Other levels drive one of its
		// children, chosen by the 1-based WeaponsSelection.WeaponNum.
		if (CurrentLevelNum == 1 || CurrentLevelNum == 3)
			Bus = ForkLifters [CurrentForkLifterNum - 1];
		else {
			
			Bus = ForkLifters [CurrentForkLifterNum - 1].transform.GetChild (WeaponsSelection.WeaponNum - 1).gameObject;
		}
		CurrentLevelObject = Levels [CurrentLevelNum - 1];

        //Skyboxes
		QualitySettings.pixelLightCount = 0;
        
		// Levels 1, 3, 5 and 7 get skybox1 and levels 2, 4, 6 and 8 get skybox2; any other number
		// keeps the current skybox.
		switch (CurrentLevelNum) {
		case 1:
			RenderSettings.skybox = skybox1;

			break;
		case 3:
			RenderSettings.skybox = skybox1;
			break;
		case 5:
			RenderSettings.skybox = skybox1;
			break;
		case 7:
			RenderSettings.skybox = skybox1;
			break;
		}

		switch (CurrentLevelNum) {
		case 2:
			RenderSettings.skybox = skybox2;
			break;
		case 4:
			RenderSettings.skybox = skybox2;
			break;
		case 6:
			RenderSettings.skybox = skybox2;
			break;
		case 8:
			RenderSettings.skybox = skybox2;
			break;
		}

		Bus.SetActive (true);
		CurrentLevelObject.SetActive (true);

		foreach (Transform child in CurrentLevelObject.transform) {
			
			if (child.gameObject.name == "START") {
				StartPoint = child.gameObject;
			}

			if (child.gameObject.name == "EndPoint") {
				EndPoint = child.gameObject;
			}

			// The countdown length is stored as the child's name, so a child named "90" gives 90
			// seconds. A name that is not an integer makes int.Parse throw.
			if (child.gameObject.tag == "time") {
				GetComponent<TimerScript> ().countDownSeconds = int.Parse (child.gameObject.name);
			}
            if (child.gameObject.name == "Snow")
            {
                Snow.SetActive(true);
                ItsManager.SetActive(false);
                ItsSpawner.SetActive(false);
            }
			if (child.gameObject.name == "PickupLevel") {
				PickupLevel = true;
			} else {
				PickupLevel = false;
			}

			Debug.Log ("PICK UP LEVEL: " + PickupLevel);

			if (child.gameObject.name == "Stop") {

				StopsCount++;
				objectsList.Add (child.gameObject);

			}
		}
		PickupLevel = true;
		GetClosestStop ();
		Debug.Log ("Lift Object Count: " + StopsCount);

		Bus.transform.position = StartPoint.transform.position;
		Bus.transform.rotation = StartPoint.transform.rotation;

		// The child slots are fixed: 3 is the camera position, 4 the door animation, 5 the
		// starting camera target, and 6 the lights (and, on levels 1 and 3, also the car camera).
		// Reordering the vehicle's children changes every one of these fields.
		if (CurrentLevelNum == 1 || CurrentLevelNum == 3)
			CarCamPos 	= Bus.transform.GetChild (6).gameObject;
		CamPos 		= Bus.transform.GetChild (3).gameObject;
		BusDoor		= Bus.transform.GetChild (4).GetComponent<Animation> ();
		currentCamTarget= Bus.transform.GetChild (5).gameObject;
		busLights	= Bus.transform.GetChild (6).gameObject;

		// BriefingPopups is indexed by level number minus one, so it needs an entry for every
		// level that can be loaded.
		briefingText.GetComponent<Text> ().text = BriefingPopups [CurrentLevelNum - 1];

		ArrowTarget = GameObject.FindGameObjectWithTag ("ArrowTarget");
	}

    public GameObject ArrowTarget;

    /// <summary>
    /// Runs 1 s into the 1.5 s fade started in Awake, then removes the tween component.
    /// </summary>
    IEnumerator RemoveTweenVol () {
		yield return new WaitForSeconds (1.0f);
		Destroy (BGSound.GetComponent<TweenVolume> ());
	}

	/// <summary>
	/// Linear scan for the stop nearest the vehicle's current position. With an empty list, index
	/// is left unchanged.
	/// </summary>
	void GetClosestStop () {
        currentMin = 1000.0f;
        for (int i = 0; i < objectsList.Count; i++){
			float dist = Vector3.Distance (Bus.transform.position, objectsList[i].transform.position);
			if (dist < currentMin) {
				currentMin = dist;
				index = i;
			}
		}
	}

	/// <summary>
	/// Slides the briefing panel away and enters play after 3 s. StartGamePressed does the same
	/// thing immediately.
	/// </summary>
	public IEnumerator StartGame () {
		yield return new WaitForSeconds (3.0f);
		briefingPanel.GetComponent<TweenPosition> ().PlayForward ();
		gameState = GameState.InGame;
	}

	public void StartGamePressed () {
		briefingPanel.GetComponent<TweenPosition> ().PlayForward ();
		gameState = GameState.InGame;
	}

	public void EngineStarted () {
		EngineSound.Play ();
		StartCoroutine ("StartActions");
	}

	/// <summary>
	/// After a 1 s delay, the camera follows CarCamPos on levels 1 and 3 and the vehicle itself
	/// elsewhere. The child named "engineidle" is then switched on, and the gameplay UI and map are
	/// shown.
	/// </summary>
	IEnumerator StartActions () {
		yield return new WaitForSeconds (1);

		gameState = GameState.InGame;
		if (CurrentLevelNum == 1 || CurrentLevelNum ==3) {
			currentCamTarget = CarCamPos;
			Debug.Log ("Levels 1 || 3");
		} else {
			 currentCamTarget = Bus;
			Debug.Log ("Other Levels");
		}
		foreach (Transform Eng in Bus.transform) {
			if (Eng.name == "engineidle") {
				Eng.gameObject.SetActive (true);
			}
		}
		GameObject.Find ("UIManager").GetComponent<UIManager> ().EnableGamePlayUI ();
		Map.SetActive (true);
	}

	public void lightActions() {
		// Alternates intensity between 0.5 and 0; any other starting value goes to 0.5.
		Directional.intensity = (Directional.intensity == 0.5f) ? 0.0f : 0.5f;
		busLights.SetActive (!busLights.activeSelf);
	}

	/// <summary>
	/// Brakes, hides the map and always counts the level as won.
	/// </summary>
	public void CheckLevelEnd () {
		Debug.Log ("==========CHECK LEVEL END==============");
		UI_Controller.isBrake (true);
		Map.SetActive (false);
		LevelSuccess ();
	}

	/// <summary>
	/// Called once per completed stop. While stops remain, the entry at index is dropped and the
	/// nearest remaining stop is found. With 3 stops, the first two calls rescan and the third
	/// activates EndPoint.
	/// </summary>
	public void StopDone () {
		StopsCount -= 1;
		if (StopsCount > 0) {
			objectsList.RemoveAt (index);
			currentMin = 1000.0f;
			GetClosestStop();
		} else {
			EndPoint.SetActive (true);
		}
	}

	public void LevelSuccess () {
		Debug.Log("=============LEVEL SUCCESS=============");
		gameState = GameState.LevelSuccess;
		// Finishing level 4 with UnlockedLevel 3 saves 5. A missing key reads as 0, and level 7
		// never unlocks a further level.
		if ((CurrentLevelNum + 1) > PlayerPrefs.GetInt ("UnlockedLevel") && CurrentLevelNum != 7) {
			PlayerPrefs.SetInt ("UnlockedLevel", (CurrentLevelNum + 1));
		}
		// Each win adds 200 to the saved coins.
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + 200);

		foreach (Transform child in Bus.transform) {
			if (child.name == "reversebeep") {
				child.gameObject.SetActive (false);
			}
		}
		GameObject.Find ("UIManager").GetComponent<UIManager> ().ShowLevelSuccess ();
	}

	public void LevelFailed() {
		Debug.Log("=============LEVEL FAILED=============");
		gameState = GameState.LevelFail;
		Map.SetActive (false);
		foreach (Transform child in Bus.transform){
			if (child.name == "reversebeep") {
				child.gameObject.SetActive (false);
			}
		}
		GameObject.Find ("UIManager").GetComponent<UIManager> ().ShowLevelFail ();
	}

	/// <summary>
	/// Each hit lowers the damage slider and shows the traffic text for 2 s, starting its own hide
	/// coroutine. A slider at 0 or below fails the level with "Bus Crashed".
	/// </summary>
	public void ShowTrafficText (float damage) {
		damageSlider.value -= damage;
		TrafficText.SetActive (true);
		StartCoroutine ("HideTrafficText");
		Debug.Log ("DAMAGE HIT");

		if (damageSlider.value <= 0) {
			gameoverTextGM = "Bus Crashed";
			LevelFailed ();
		}
	}

	IEnumerator HideTrafficText() {
		yield return new WaitForSeconds (2.0f);
		TrafficText.SetActive (false);
	}

	void Update ()
	{
		// Steering the arrow happens only during play.
		if (gameState == GameState.InGame)
			Bus.transform.GetChild(0).LookAt(ArrowTarget.transform);
	}

	public void ChangeCamTarget () {
		// Switches between CamPos and the vehicle. From any other target, such as CarCamPos, it
		// goes to CamPos.
		currentCamTarget = (currentCamTarget == CamPos) ? Bus : CamPos;
	}

}
