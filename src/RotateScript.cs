using UnityEngine;

public class RotateScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Spins about the world up axis at 0.2 radians per second.
		transform.RotateAround(Vector3.up, 0.2f*Time.deltaTime);
	}
}
