/*
 * Three-lifter carousel. Each arrow press tweens the panel 50 degrees, moves currentLifterNum
 * within 1–3 and shows the lock if that lifter's PlayerPrefs flag is unset. canPress blocks
 * further presses until RemoveTween, the tween's finish callback, re-enables them. Select saves an
 * unlocked lifter and loads the next scene; the purchase handler sets all three unlock flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifterSelection : MonoBehaviour {

	public GameObject lifterPanel;
	public GameObject rightBtn;
	public GameObject leftBtn;

	AudioSource btnTap;

	public GameObject lockImage;
	public GameObject unlockAll;

    public GameObject loadingimage;
    public GameObject[] indicators;

	/// <summary>
	/// Cleared on each press and set again only by RemoveTween, so a second press during the 0.5 s
	/// tween is ignored.
	/// </summary>
	bool canPress = true;

	int currentLifterNum = 1;


	// Use this for initialization
	void Start () {
		btnTap = GameObject.Find ("BtnTap").GetComponent<AudioSource> ();
		// Lifter 1 is marked unlocked every time this screen starts.
		PlayerPrefs.SetInt ("Lifter1Unlock", 1);
		StartCoroutine ("Blink");
		if (GameObject.Find ("BGsound")) {
			GameObject.Find ("BGsound").transform.position = GameObject.Find ("Main Camera").transform.position;
		}
	}

	/// <summary>
	/// Toggles every indicator each 0.5 s and restarts itself, so it runs for as long as this
	/// component is active.
	/// </summary>
	IEnumerator Blink () {
		yield return new WaitForSeconds (0.5f);
		foreach (GameObject indicator in indicators) {
			indicator.SetActive (!indicator.activeSelf);
		}
		StartCoroutine ("Blink");
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void RightBtnPressed() {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		if (canPress) {

			canPress = false;
			leftBtn.SetActive (true);
			// A new TweenRotation is added on each press and destroyed by RemoveTween when it
			// finishes.
			lifterPanel.AddComponent<TweenRotation> ();
			lifterPanel.GetComponent<TweenRotation> ().from = lifterPanel.transform.eulerAngles;
			lifterPanel.GetComponent<TweenRotation> ().to  = new Vector3 (lifterPanel.transform.eulerAngles.x, lifterPanel.transform.eulerAngles.y + 50, lifterPanel.transform.eulerAngles.z);
			lifterPanel.GetComponent<TweenRotation> ().duration = 0.5f;
			lifterPanel.GetComponent<TweenRotation> ().onFinished.Add (new EventDelegate (this, "RemoveTween"));
			lifterPanel.GetComponent<TweenRotation> ().PlayForward ();

			currentLifterNum++;

			// Unlock flags are stored as "Lifter<n>Unlock", and a missing key reads as locked.
			// Moving to lifter 2, for example, checks "Lifter2Unlock".
			if (PlayerPrefs.GetInt ("Lifter" + currentLifterNum + "Unlock", 0) == 0) {

                lockImage.SetActive(true);
                unlockAll.SetActive (true);
				
			} else {

				lockImage.SetActive (false);
				unlockAll.SetActive (false);
			}

			// Hiding the right arrow at lifter 3 keeps the number from exceeding 3.
			if (currentLifterNum == 3) {
				rightBtn.SetActive (false);
			}				
		}
	}

	public void LeftButtonPressed () {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		if (canPress) {
			
			canPress = false;
			rightBtn.SetActive (true);
			lifterPanel.AddComponent<TweenRotation> ();
			lifterPanel.GetComponent<TweenRotation> ().from = lifterPanel.transform.eulerAngles;
			// The left press mirrors the right one, turning by 50 degrees the other way.
			lifterPanel.GetComponent<TweenRotation> ().to  = new Vector3 (lifterPanel.transform.eulerAngles.x, lifterPanel.transform.eulerAngles.y - 50, lifterPanel.transform.eulerAngles.z);
			lifterPanel.GetComponent<TweenRotation> ().duration = 0.5f;
			lifterPanel.GetComponent<TweenRotation> ().onFinished.Add (new EventDelegate (this, "RemoveTween"));
			lifterPanel.GetComponent<TweenRotation> ().PlayForward ();

			currentLifterNum--;

			if (PlayerPrefs.GetInt ("Lifter" + currentLifterNum + "Unlock", 0) == 0) {

                lockImage.SetActive(true);
                unlockAll.SetActive(true);

            }
            else
            {

                lockImage.SetActive(false);
                unlockAll.SetActive(false);
            }

            // Hiding the left arrow at lifter 1 keeps the number from going below 1.
            if (currentLifterNum == 1) {

				leftBtn.SetActive (false);
			}				
		}
	}
	public void SelectBtnPressed () {
		
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}

		print (currentLifterNum);
        // Locked lifters do nothing. Selecting overwrites the CurrentLifter value saved by
        // LevelSelection, then loads build index 3.
        if (PlayerPrefs.GetInt("Lifter" + currentLifterNum + "Unlock", 0) == 1)
        {

            PlayerPrefs.SetInt("CurrentLifter", currentLifterNum);
            loadingimage.SetActive (true);
            Application.LoadLevel(3);

		}
	}

	public void RemoveTween () {
		canPress = true;
		Destroy (lifterPanel.GetComponent<TweenRotation> ());
	}
	public void UnlockAllBtnPressed () {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		// Passes this object's name along with the product id.
		InAppStore.Purchase ("unlock_all_lifters", gameObject.name);
	}
	/// <summary>
	/// Unlocks all three lifters whatever id is passed, and hides the lock and unlock-all UI.
	/// </summary>
	public void PurchaseSuccessful (string id) {
		print ("PPPPPPPS SSS S S S ");
		PlayerPrefs.SetInt ("Lifter1Unlock", 1);
		PlayerPrefs.SetInt ("Lifter2Unlock", 1);
		PlayerPrefs.SetInt ("Lifter3Unlock", 1);
		lockImage.SetActive (false);
		unlockAll.SetActive (false);
	}

}
