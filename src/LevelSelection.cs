/*
 * Level select screen. Nine buttons are enabled or locked according to the saved UnlockedLevel,
 * and the chosen level number is saved before loading the gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

    GameObject BGSound;

    public GameObject	LevelBtnParent;

	GameObject[]		LevelButtons;

	int					UnlockedLevel;

    AudioSource  btnTap;

    public GameObject loadingimage;

    public GameObject MainCamera;

    void Start () {
        BGSound = GameObject.Find("BGsound");
        if (BGSound)
        {
            BGSound.transform.position = MainCamera.transform.position;
        }

        btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();
        UnlockedLevel = PlayerPrefs.GetInt ("UnlockedLevel", 1);

		// Expects the first nine children of LevelBtnParent to be the level buttons, in order.
		LevelButtons = new GameObject[9];

		for (int i=0; i<LevelButtons.Length; i++) {

			LevelButtons [i] = LevelBtnParent.transform.GetChild (i).gameObject;
			
			// Button i is level i + 1. With UnlockedLevel 3, buttons 0–2 are clickable with their
			// lock overlay (first child) hidden, and the rest are disabled with it shown.
			if (i + 1 <= UnlockedLevel) {

				LevelBtnParent.transform.GetChild (i).gameObject.GetComponent<Button> ().interactable = true;
				LevelBtnParent.transform.GetChild (i).gameObject.transform.GetChild (0).gameObject.SetActive (false);
			
			} else {

				LevelBtnParent.transform.GetChild (i).gameObject.GetComponent<Button> ().interactable = false;
				LevelBtnParent.transform.GetChild (i).gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}
		}

        GssAdSdk.TenlogixAds.logScreen("Level Selection");
        AlternateAdCall.CallInterstitialAd("LevelSelection");
        GssAdSdk.TenlogixAds.getBanner("LevelSelection", GssAdSdk.TenlogixAds.BannerTopLeftPosition, true);
    }
	// Update is called once per frame
	void Update () {
		
	}

	public void LevelSelectBtnPressed (int levelno) {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }

        GssAdSdk.TenlogixAds.destroyBanners();
		// The level number is also written as CurrentLifter; GameManager reads both keys in Awake.
		PlayerPrefs.SetInt ("CurrentLevel", levelno);
        PlayerPrefs.SetInt("CurrentLifter", levelno);
        loadingimage.SetActive(true);
        // Build index 2 is loaded here, and the back button loads index 0.
        Application.LoadLevel (2);
	}
 
    public void BackBtnPressed () {
        GssAdSdk.TenlogixAds.destroyBanners();
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        Application.LoadLevel (0);
    }
}
