// Stand-in for Unity's camera, animator, audio and navigation components (UnityEngine).
// Audio is not played: each sound is printed as a line, and so is a change of the listener's volume.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float fieldOfView = 60;

		// The active camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Active())
					if (g.CompareTag("MainCamera") && g.GetComponent<Camera>() != null) return g.GetComponent<Camera>();
				return null;
			}
		}

		// The ray from the camera through that point of the screen.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360);
			float x = (position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }

		public bool GetBool(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) && (bool)value;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			if (clip != null) Engine.Log("sound " + clip.name);
		}

		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Engine.Log("sound " + clip.name); }
	}

	public static class AudioListener
	{
		static float level = 1;

		public static float volume
		{
			get { return level; }
			set
			{
				if (value != level) Engine.Log("listener volume " + value.ToString(CultureInfo.InvariantCulture));
				level = value;
			}
		}
	}

	// Walks its object straight toward the destination at its speed.
	public class NavMeshAgent : Behaviour
	{
		float speed = 3.5f;
		Vector3 destination;
		bool moving;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			moving = true;
			return true;
		}

		public void Stop() { moving = false; }

		void Update()
		{
			if (!moving) return;
			Vector3 way = destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
		}
	}

	public class Sprite : Object { }
}
