/*
 * Button handlers for the in-game UI: raising and lowering the bus lifter, pausing by stopping
 * Time.timeScale, loading scenes, showing the success and fail panels, starting the engine, and
 * working the lights and horn. Most handlers play a tap sound only when the Sound preference is 1.
 * Every scene change first sets timeScale back to 1, because that setting carries over between
 * scenes. Start ties Lifter to the GameManager's bus and, through the ad SDK, logs the level and
 * clears banners every five seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{
    public GameObject Lifter;
    public GameObject Loading;
    bool isLifterUp;
    GameManager GM;

    public GameObject liftupbtn;
    public Texture[] liftText;
    AudioSource btnTap;

    public GameObject engineBtn;
    public AudioSource hornSound;
    public GameObject GameplayUI;
    public GameObject PausePanel;
    public GameObject LevelSuccessPanel;
    public GameObject LevelFailPanel;

    public Texture lightOn;
    public Texture lightOff;
    bool isLightOn;

    public Text gameoverText;

    public GameObject topBar;
    public GameObject bottomBar;

    public GameObject MapCamera;


    // Use this for initialization
    void Start()
    {
        btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Lifter is set to the bus, so LiftUpBtnPressed uses the first Animation found under the
        // bus.
        Lifter = GameObject.Find("GameManager").GetComponent<GameManager>().Bus;
        PelderixAdSdk.MelrovikAds.logScreen("LevelNumber " + GM.CurrentLevelNum);

        InvokeRepeating("RemoveBanner", 5, 5);
    }
    public void RemoveBanner()
    {
        PelderixAdSdk.MelrovikAds.destroyBanners();
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void LiftUpBtnPressed()
    {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so the tap sound stays off until
        // Sound is set to 1.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        Animation Anim = Lifter.GetComponentInChildren<Animation>();
        // Presses made while the lift clip is still playing are ignored, so each raise or lower
        // runs to its end.
        if ((Anim.isPlaying == false) && (isLifterUp == false))
        {

            Anim["Liftup"].speed = 0.1f;
            Anim.Play("Liftup");
            isLifterUp = true;
            liftupbtn.GetComponent<RawImage>().texture = liftText[0];
        }
        else if ((Anim.isPlaying == false) && (isLifterUp == true))
        {
            isLifterUp = false;
            // Lowering plays the same clip backwards from its end at the same slow speed.
            Anim["Liftup"].speed = -0.1f;
            Anim["Liftup"].time = Anim["Liftup"].length;
            Anim.Play("Liftup");
            liftupbtn.GetComponent<RawImage>().texture = liftText[1];

        }
    }

    public void PauseBtnPressed()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        // Scaled time stops here, and ResumeBtnPressed sets it back to 1.
        Time.timeScale = 0;
        PausePanel.GetComponent<TweenPosition>().PlayForward();
        GameplayUI.SetActive(false);
        MapCamera.SetActive(false);
        AlternateAdCall.CallInterstitialAd("Pause");

    }

    public void ResumeBtnPressed()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        Time.timeScale = 1;
        PausePanel.GetComponent<TweenPosition>().PlayReverse();
        GameplayUI.SetActive(true);
        MapCamera.SetActive(true);
    }

    public void RestartBtnPressed()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        Time.timeScale = 1;
        Loading.SetActive(true);
        // Reloads the current scene, while Next loads scene 1 and Home loads scene 0.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void NextBtnPressed()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        Time.timeScale = 1;
        Loading.SetActive(true);
        Application.LoadLevel(1);
    }
    public void HomeBtnPressed()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        Time.timeScale = 1;
        Loading.SetActive(true);
        Application.LoadLevel(0);
    }

    public void EnableGamePlayUI()
    {
        GameplayUI.SetActive(true);
        GM.Map.SetActive(true);
    }
    public void DisableGamePlayUI()
    {
        GameplayUI.SetActive(false);
        GM.Map.SetActive(false);
    }

    public void ShowLevelSuccess()
    {
        GameplayUI.SetActive(false);
        // Both end panels brake the bus and send ShowUnityVideo to the object named UnityAds.
        GameObject.Find("UIController").GetComponent<UIController>().isBrake(true);
        LevelSuccessPanel.GetComponent<TweenPosition>().PlayForward();
        GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");

    }

    public void ShowLevelFail()
    {
        GameplayUI.SetActive(false);
        GameObject.Find("UIController").GetComponent<UIController>().isBrake(true);
        // gameoverTextGM is set before LevelFailed is called, for example to Time Over by the
        // timer or to Bus Crashed by the water plane.
        gameoverText.text = GM.gameoverTextGM;
        LevelFailPanel.GetComponent<TweenPosition>().PlayForward();
        GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");

    }

    public void StartBtnPressed()
    {

        GM.StartGamePressed();
        engineBtn.SetActive(true);
    }

    public void EngineStart(GameObject sender)
    {
        print("ENGINNEEEEE");
        GM.EngineStarted();
        // Stops the button's scale tween and resets its size; the button itself is hidden a second
        // later.
        sender.GetComponent<TweenScale>().enabled = false;
        sender.transform.localScale = new Vector3(1, 1, 1);
        StartCoroutine("DisableEngineBtn");
    }

    IEnumerator DisableEngineBtn()
    {
        yield return new WaitForSeconds(1);
        engineBtn.SetActive(false);
        topBar.GetComponent<TweenPosition>().PlayForward();
        bottomBar.GetComponent<TweenPosition>().PlayForward();
    }
    public void LightsToggle(GameObject sender)
    {
        GM.lightActions();
        // The texture follows the state from before the flip: with isLightOn false, the first
        // press shows lightOff.
        if (isLightOn)
        {
            sender.GetComponent<RawImage>().texture = lightOn;
        }
        else
        {
            sender.GetComponent<RawImage>().texture = lightOff;
        }
        isLightOn = !isLightOn;
    }

    public void hornSoundPlay()
    {
        // Skipping Play while the horn is sounding keeps repeated presses from restarting it.
        if(!hornSound.isPlaying)
        {
        hornSound.Play();
        }

       
    }
    public void hornSoundStop()
    {
        hornSound.Stop();
    }
   
}
