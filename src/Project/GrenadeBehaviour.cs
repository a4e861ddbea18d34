/*
 * On first collision, sets the shared fire-launched flag, spawns the explosion at the first
 * contact point, sends OnGrenadeAttacked to player-tagged colliders within 10 units, then destroys
 * itself.
 */
using UnityEngine;

public class GrenadeBehaviour : MonoBehaviour {

	AudioSource audioSource;
	
	public GameObject explosion;
	

	void Start () {
	
	}

	void Update () {
	
	}

	void OnCollisionEnter (Collision col) {
		GlobalInfo.MainGameInfo.fireLaunchedFlag = true;
		Instantiate (explosion, col.contacts [0].point, Quaternion.identity);
		Collider[] colArr = Physics.OverlapSphere (col.contacts [0].point, 10f);
		foreach (Collider col_ in colArr) {
			if (col_.CompareTag ("AIPlayer") || col_.CompareTag ("MainPlayer")) {
				col_.SendMessage ("OnGrenadeAttacked", SendMessageOptions.DontRequireReceiver);
			}
		}
		Destroy (gameObject);
		Resources.UnloadUnusedAssets ();
	}
}
