using UnityEngine;

public class MilitaryVehicleBehaviour : MonoBehaviour {
    private bool destroyed = false;
    public Transform explosion;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnGrenadeAttacked()
	{
	    destroyed = true;
	    this.explosion.gameObject.SetActive(true);
        // Unparenting keeps the vehicle where it is in world space instead of following its former
        // parent.
        this.gameObject.transform.parent = null;
	}
}
