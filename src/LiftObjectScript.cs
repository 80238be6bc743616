/*
 * Watches the carried load's height with a downward ray. It marks the load lifted or set down,
 * fails the level when the load drops far, and ends the level when it is set down inside the end
 * point.
 */
using UnityEngine;

public class LiftObjectScript : MonoBehaviour {

	GameManager GM;
	public bool isLifted;
	float hitDistance;
	bool isDone;

	// Use this for initialization
	void Start () {
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		if (Physics.Raycast (transform.position, -transform.up, out hit)) {
			hitDistance = hit.distance;
		}
		Debug.DrawLine (transform.position, hit.point);

		// Above 3 and below 6 counts as lifted, and under 2 counts as set down. Distances of 2–3
		// and 6–30 keep the previous state; a missed ray leaves hit.distance at 0.
		if (hit.distance > 3 && hit.distance < 6) {
			isLifted = true;
		} else if (hit.distance < 2 && isLifted) {
			isLifted = false;
		}

		if (hit.distance > 30) {
			isLifted = false;
			if (GM.gameState == GameManager.GameState.InGame) {
				GM.LevelFailed ();
			}
		}
	}

	void OnTriggerStay (Collider colObj) {
		// hitDistance below 2.2 means the load rests near the ground. isDone makes CheckLevelEnd
		// run only once.
		if (colObj.tag == "EndPoint" && GM.gameState == GameManager.GameState.InGame && !isDone && hitDistance < 2.2f) {
			isDone = true;
			GM.CheckLevelEnd ();
		}
	}

	void OnCollisionEnter (Collision collObj) {
	}

	void OnCollisionStay (Collision collObj) {
		if (collObj.gameObject.tag == "Player" && GM.gameState == GameManager.GameState.InGame && !isDone) {
			// While the load touches a "Player" object, it reports the lifter as full if the load
			// is raised above 2.5.
			if (hitDistance > 2.5f) {
				GM.isLifterFull = true;
			} else {
				GM.isLifterFull = false;
			}
		}
	}
}
