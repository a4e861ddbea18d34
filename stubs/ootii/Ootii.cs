// Stand-in for ootii's Adventure controller and camera rig: behaviours that the game only enables.
namespace com.ootii.AI.Controllers
{
	public class AdventureController : UnityEngine.MonoBehaviour { }
}

namespace com.ootii.Cameras
{
	public class AdventureRig : UnityEngine.MonoBehaviour { }
}
