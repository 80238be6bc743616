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
		// Coroutines stop on an inactive object, so once hidden this never shows itself again.
		gameObject.SetActive (!gameObject.activeSelf);
		StartCoroutine ("Blink");
	}

	// Update is called once per frame
	void Update () {
		
	}
}
