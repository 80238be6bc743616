using UnityEngine;

/// <summary>
/// Removes this person when the player vehicle touches it.
/// </summary>
public class ManCollision : MonoBehaviour {

	GameManager GM;
	// Use this for initialization
	void Start () {
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter (Collision ColObj) {
		
		print (ColObj.gameObject.tag);

		if (ColObj.gameObject.tag == "Player") {
			Destroy (gameObject);
		}
	}
}
