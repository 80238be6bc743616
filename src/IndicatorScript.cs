using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hides and shows its own object every 0.5 s.
/// </summary>
public class IndicatorScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("Blink");
	}
	
	IEnumerator Blink () {
		yield return new WaitForSeconds (0.5f);
		gameObject.SetActive (!gameObject.activeSelf);
		// Coroutines stop on an inactive object, so the next blink runs on the GameManager.
		GameObject.Find ("GameManager").GetComponent<GameManager> ().StartCoroutine (Blink ());
	}

	// Update is called once per frame
	void Update () {
		
	}
}
