// Stand-in for the Unity engine (not the engine): objects, components and behaviours, with only
// the members that the game's scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			return Alive(a) && Alive(b) ? ReferenceEquals(a, b) : !Alive(a) && !Alive(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Components(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T) FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.Components(typeof(T)).Cast<T>().ToArray();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject obj = target as GameObject ?? ((Component) target).gameObject;
			obj.keep = true;
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf = true;
		internal bool keep;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag: unlike Unity, which sends OnDisable or OnEnable to the object's
		/// enabled behaviours, this stub sends nothing.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T) AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component) Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Unlike Unity, which returns a component only from an active object, this stub also
		/// searches inactive children and does not check whether the object itself is active.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach (GameObject child in Engine.objects.Where(o => o.transform.parent == transform))
				found = found ?? child.transform.GetComponentInChildren<T>();
			return found;
		}

		public Rigidbody2D rigidbody2D
		{
			get { return GetComponent<Rigidbody2D>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Collider2D collider2D
		{
			get { return GetComponent<Collider2D>(); }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator) Engine.Method(GetType(), methodName).Invoke(this, null);
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutine(this, methodName);
		}
	}

	public class Transform : Component
	{
		Transform _parent;
		Vector2 _local;

		// Setting the parent keeps the world position, as in the engine.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector2 world = position;
				_parent = value;
				position = world;
			}
		}

		/// <summary>
		/// Unity's world position is a Vector3 that applies the parents' rotation and scale. This
		/// stub only adds the parent's position to the local offset.
		/// </summary>
		public Vector2 position
		{
			get { return _parent == null ? _local : _parent.position + _local; }
			set { _local = _parent == null ? value : value - _parent.position; }
		}
	}
}
