using UnityEngine;

public class SplashBehaviour : MonoBehaviour {
	
	// Use this for initialization
	void Start () {	
		// Moves straight on to scene 1, the scene ReturnToMain also loads.
		Application.LoadLevel(1);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
