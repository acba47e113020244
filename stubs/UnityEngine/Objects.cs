// Stands in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// SendMessage, coroutines): a plain stand-in with only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Destruction is immediate, unlike Unity, which waits until the current frame's updates
		/// are done, and a Transform is removed like any other component, unlike Unity, which
		/// refuses to destroy it.
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				go.DestroyTree();
			}
			else if (c != null && c.gameObject != null)
			{
				c.gameObject.RemoveComponent(c);
			}
			else if ((object)o != null)
			{
				o.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Player.Objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						if (c is T)
						{
							found.Add((T)(object)c);
						}
					}
				}
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Player.Objects.Add(this);
		}

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// While Player.Building is set, Awake and OnEnable wait until Player.Load has built the
		/// whole scene, unlike Unity, which calls Awake inside AddComponent.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (Player.Building)
				{
					Player.Pending.Add(b);
				}
				else if (activeInHierarchy)
				{
					b.Wake();
				}
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Collect(found);
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
			{
				Activated(!was);
			}
		}

		// Calls Awake / OnEnable or OnDisable on the tree whose activeInHierarchy just changed.
		internal void Activated(bool on)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !Player.Pending.Contains(b))
				{
					if (on && !b.awoken)
					{
						b.Wake();
					}
					else if (b.enabled && b.awoken)
					{
						b.Call(on ? "OnEnable" : "OnDisable");
					}
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Activated(on);
				}
			}
		}

		/// <summary>
		/// Only OnDisable is sent; OnDestroy is never called, unlike Unity.
		/// </summary>
		internal void DestroyTree()
		{
			if (destroyed)
			{
				return;
			}
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.enabled && b.awoken)
					{
						b.Call("OnDisable");
					}
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.DestroyTree();
			}
			destroyed = true;
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			if (transform.parent != null)
			{
				transform.parent.children.Remove(transform);
			}
			Player.Objects.Remove(this);
		}

		internal void RemoveComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.enabled && b.awoken && activeInHierarchy)
			{
				b.Call("OnDisable");
			}
			c.destroyed = true;
			components.Remove(c);
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in Player.Objects)
			{
				if (go.activeInHierarchy && go.name == parts[parts.Length - 1])
				{
					Transform t = go.transform;
					int i = parts.Length - 2;
					while (i >= 0 && t.parent != null && t.parent.name == parts[i])
					{
						t = t.parent;
						i--;
					}
					if (i < 0 && (!path.StartsWith("/") || t.parent == null))
					{
						return go;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Player.Objects)
			{
				if (go.activeInHierarchy && go.tag == tag)
				{
					return go;
				}
			}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.Receive(methodName, value))
					{
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public virtual Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && gameObject.activeInHierarchy)
				{
					b.Call(value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal float resumeAt;
		internal int resumeFrame;
		internal Coroutine waitFor;

		// Runs the routine to its next yield and notes what it waits for.
		internal void Step()
		{
			if (done || owner == null || !owner.gameObject.activeInHierarchy)
			{
				done = true;
				return;
			}
			if ((waitFor != null && !waitFor.done) || Time.time + 0.0001f < resumeAt || Player.FrameCount < resumeFrame)
			{
				return;
			}
			bool more = false;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			if (!more)
			{
				done = true;
				return;
			}
			object current = routine.Current;
			waitFor = null;
			resumeAt = 0f;
			resumeFrame = Player.FrameCount + 1;
			if (current is WaitForSeconds)
			{
				resumeAt = Time.time + ((WaitForSeconds)current).seconds;
			}
			else if (current is Coroutine)
			{
				waitFor = (Coroutine)current;
				resumeFrame = 0;
			}
			else if (current is IEnumerator)
			{
				waitFor = owner.StartCoroutine((IEnumerator)current);
				resumeFrame = 0;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Method(GetType(), methodName, 0);
			object result = m == null ? null : m.Invoke(this, null);
			return result is IEnumerator ? Run((IEnumerator)result, methodName) : null;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.methodName == methodName)
				{
					c.done = true;
				}
			}
		}

		Coroutine Run(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine();
			c.routine = routine;
			c.owner = this;
			c.methodName = methodName;
			coroutines.Add(c);
			Player.Coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void Wake()
		{
			awoken = true;
			Call("Awake");
			if (enabled && gameObject.activeInHierarchy && !destroyed)
			{
				Call("OnEnable");
			}
		}

		// Calls a message method with no parameters, if this script has one.
		internal void Call(string methodName)
		{
			Receive(methodName, null);
		}

		internal bool Receive(string methodName, object value)
		{
			MethodInfo one = Method(GetType(), methodName, 1);
			MethodInfo none = Method(GetType(), methodName, 0);
			MethodInfo m = value != null && one != null ? one : (none ?? one);
			if (m == null)
			{
				return false;
			}
			object[] args = null;
			if (m == one)
			{
				Type p = one.GetParameters()[0].ParameterType;
				args = new object[] { value is IConvertible && p.IsPrimitive && value.GetType() != p ? Convert.ChangeType(value, p) : value };
			}
			try
			{
				object result = m.Invoke(this, args);
				if (result is IEnumerator)
				{
					Run((IEnumerator)result, null);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Method(Type type, string methodName, int parameters)
		{
			string key = type.FullName + ":" + methodName + ":" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == methodName && m.GetParameters().Length == parameters)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}
	}
}
