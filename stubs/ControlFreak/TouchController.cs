// Stand-in for the touch controller: its axes and buttons read the touches that the host gives through Input.
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public float GetAxis(string axisName) { return Input.GetAxis(axisName); }
	public bool GetButtonDown(string buttonName) { return Input.GetButtonDown(buttonName); }
	public bool GetButtonUp(string buttonName) { return Input.GetButtonUp(buttonName); }
}
