// Stand-in for Unity's engine (UnityEngine): GameObject (components, activation, Find by name/tag, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;      // a prefab: not in the scene, its scripts get no messages
		internal bool keepOnLoad;   // DontDestroyOnLoad

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			if (register) Runtime.Live.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) { Runtime.SetActive(this, value, false); }
		public void SetActiveRecursively(bool state) { Runtime.SetActive(this, state, true); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in req.types)
					if (GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (Runtime.CanAwake(this)) Runtime.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>()
		{
			return transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components).Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		// Unity 3/4 shortcut properties.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// Calls the named method on every script of this (active) object; private and inherited methods too.
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		bool Deliver(string methodName, object value)
		{
			if (destroyed || isAsset || !activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && !mb.destroyed) received |= Runtime.Call(mb, methodName, value);
			return received;
		}

		// Active objects only; "a/b" finds child b of an object named a.
		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/', 1);
			// In this stub, a name with a leading slash and no further slash, such as "/a", looks
			// for an object literally named "/a", while Unity's Find reads it as the root object
			// a.
			if (slash < 0) return Runtime.ActiveObjects().FirstOrDefault(g => g.name == name);
			string first = name.TrimStart('/').Split('/')[0], rest = name.Substring(slash + 1);
			foreach (GameObject g in Runtime.ActiveObjects().Where(g => g.name == first))
			{
				Transform t = g.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that no active object has gives null here. Unity throws when the tag is not
		/// defined in the project, and returns null only for a defined tag with no active object.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Runtime.ActiveObjects().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Runtime.ActiveObjects().Where(g => g.tag == tag).ToArray(); }
	}
}
