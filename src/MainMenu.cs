/*
 * Main menu. It starts or fades in the menu music according to the saved "Sound" flag, makes ad
 * calls, and its buttons load the next scene, open store pages or toggle sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject SoundBtn;
	public Texture[]	SoundText;
	AudioSource btnTap;
	public GameObject BGSound;

	// Use this for initialization
	void Start () {
		btnTap  = GameObject.Find ("BtnTap").GetComponent<AudioSource> ();
		// BGSound is assigned in the inspector and may be empty; when present it is moved to the
		// camera position.
		if (BGSound) {
			BGSound.transform.position = GameObject.Find ("Main Camera").transform.position;
		}
		// Sound defaults to on, and the default is saved for the button taps; a music track already
		// playing from another scene fades up instead of restarting.
		PlayerPrefs.SetInt ("Sound", PlayerPrefs.GetInt ("Sound", 1));
		if (PlayerPrefs.GetInt ("Sound", 1) == 1 && BGSound) {
			if (!BGSound.GetComponent<AudioSource> ().isPlaying) {
				BGSound.GetComponent<AudioSource> ().Play ();
			} else {
				BGSound.AddComponent<TweenVolume> ();
				BGSound.GetComponent<TweenVolume> ().from = 0.2f;
				BGSound.GetComponent<TweenVolume> ().to = 1.0f;
				BGSound.GetComponent<TweenVolume> ().duration = 1.5f;
				BGSound.GetComponent<TweenVolume> ().PlayForward ();
			}
			// SoundText[1] is the "on" texture and SoundText[0] the "off" one.
			SoundBtn.GetComponent<RawImage>().texture = SoundText[1];
		}

        // Ad Management
        GssAdSdk.TenlogixAds.destroyBanners();
        GssAdSdk.TenlogixAds.logScreen("Main Menu");
        AlternateAdCall.CallInterstitialAd("MainMenu");
        // Polls every 0.4 s from 0.1 s on. Each poll asks for an interstitial to be cached until
        // one is available, then shows it and stops polling.
        InvokeRepeating("callChartAds", 0.1f, 0.4f);
    }
    void callChartAds()
    {
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
            CancelInvoke("callChartAds");
        }
        else
        {
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        }

    }
    IEnumerator RemoveTweenVol () {
		yield return new WaitForSeconds (1.0f);
		Destroy (BGSound.GetComponent<TweenVolume> ());
	}
	// Update is called once per frame
	void Update () {
		
	}

	public void PlayBtnPressed () {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		if (BGSound) {
			// BGSound is detached from its parent before build index 1 loads; the later scenes
			// look it up by the name "BGsound".
			BGSound.transform.parent = null;
		}
		Application.LoadLevel (1);
	}

	public void RateBtnPressed () {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.forkliftgame");
	}

	public void MoreGameBtnPressed () {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID_PLACEHOLDER");
	}

	public void SoundBtnPressed () {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		// The tap sound plays before the toggle, so it is heard when turning sound off but not
		// when turning it on.
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			PlayerPrefs.SetInt ("Sound", 0);
			SoundBtn.GetComponent<RawImage>().texture = SoundText[0];
			if (BGSound) {
				BGSound.GetComponent<AudioSource> ().Stop();
			}
		} else {
			PlayerPrefs.SetInt ("Sound", 1);
			SoundBtn.GetComponent<RawImage>().texture = SoundText[1];
			if (BGSound) {
				BGSound.GetComponent<AudioSource> ().Play ();
			}
		}
	}
}
