// Stand-in for Unity's object model (UnityEngine): game objects with their components and
// transform hierarchy, messages, clones and destruction, with only the members the game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here; a Component original fails the cast, unlike
			// Unity, which clones the component's object and returns the copied component.
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Add(copy);
			return copy;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			Engine.Destroy(obj, t);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform.gameObject = this;
			if (inScene) Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find(string name)
		{
			// Names are compared whole, unlike Unity, where a name containing a slash is followed
			// as a path through the hierarchy.
			foreach (GameObject g in Engine.Active()) if (g.name == name) return g;
			return null;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			// This stub prints the change and calls no OnEnable or OnDisable, which Unity calls on
			// the object's behaviours.
			Engine.Log((value ? "show " : "hide ") + name);
			if (value) Engine.Awaken(this);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(System.Type type)
		{
			Component c = (Component)System.Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Awaken(this);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T) return c as T;
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// Calls the method of that name, private ones too, on every behaviour of this active object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					Behaviour b = c as Behaviour;
					System.Reflection.MethodInfo m = b == null ? null : Engine.Method(b.GetType(), methodName, value);
					if (m == null) continue;
					Engine.Call(b, m, value);
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Engine.Log("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject g = new GameObject(name, false) { tag = tag, layer = layer, active = active };
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			// Components are memberwise copies, so fields that referred to objects in the original
			// still refer to them, unlike Unity, which points references within the cloned
			// hierarchy at the copies.
			foreach (Component c in components) g.components.Add(c.Clone(g));
			foreach (Transform child in transform.children) child.gameObject.Copy(g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		internal virtual Component Clone(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awake, started;

		internal override Component Clone(GameObject owner)
		{
			Behaviour b = (Behaviour)base.Clone(owner);
			b.awake = b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return StartCoroutine((IEnumerator)Engine.Call(this, Engine.Method(GetType(), methodName, value), value));
		}

		public void StopCoroutine(IEnumerator routine) { Engine.Stop(routine); }

		public static void print(object message) { Engine.Log("log: " + message); }
	}

	// Position and rotation are kept relative to the parent; the world ones are worked out from them.
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else Engine.roots.Add(gameObject);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public int childCount { get { return children.Count; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
