// Stands in for the Unity engine's player loop and its static services (Time, Screen, Input, Application,
// Resources, Debug). Player holds the host's hooks, which are not Unity's API: the scene builder, the
// resources and save folders, feeding the pointer and keys, Frame(dt) and a full reset for tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		A
	}

	public static class Player
	{
		internal static List<GameObject> Objects = new List<GameObject>();
		internal static List<MonoBehaviour> Pending = new List<MonoBehaviour>();
		internal static List<Coroutine> Coroutines = new List<Coroutine>();
		internal static bool Building;
		internal static int FrameCount;
		internal static string NextScene;
		internal static Vector3 Pointer;
		internal static bool Held, WasHeld;
		internal static HashSet<KeyCode> Keys = new HashSet<KeyCode>();

		public static Action<string> SceneBuilder;
		public static string ResourcesFolder = "Resources";
		public static string SaveFolder = ".";
		public static string LoadedScene = string.Empty;

		public static void SetPointer(Vector3 screenPosition, bool held)
		{
			Pointer = screenPosition;
			Held = held;
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
			{
				Keys.Add(key);
			}
			else
			{
				Keys.Remove(key);
			}
		}

		// Destroys every object not kept with DontDestroyOnLoad, then has the host build the scene;
		// what the build added gets Awake and OnEnable once the whole scene is there.
		public static void Load(string scene)
		{
			NextScene = null;
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.transform.parent == null && !go.kept)
				{
					go.DestroyTree();
				}
			}
			LoadedScene = scene;
			Time.timeSinceLevelLoad = 0f;
			Building = true;
			try
			{
				SceneBuilder(scene);
			}
			finally
			{
				Building = false;
			}
			MonoBehaviour[] built = Pending.ToArray();
			Pending.Clear();
			foreach (MonoBehaviour b in built)
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy && !b.awoken)
				{
					b.Wake();
				}
			}
		}

		public static void Frame(float dt)
		{
			FrameCount++;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.timeSinceLevelLoad += dt;
			Input.Down = Held && !WasHeld;
			Input.Up = !Held && WasHeld;
			WasHeld = Held;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken && b.enabled && go.activeInHierarchy && !b.started)
					{
						b.started = true;
						b.Call("Start");
					}
					if (b != null)
					{
						live.Add(b);
					}
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.Call("Update");
				}
			}
			foreach (Coroutine c in Coroutines.ToArray())
			{
				c.Step();
			}
			Coroutines.RemoveAll(c => c.done);
			foreach (GameObject go in Objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null)
				{
					// Bodies only drift by their velocity: no gravity, drag or collisions are
					// applied, unlike Unity's default Rigidbody, which falls under gravity.
					go.transform.position = go.transform.position + body.velocity * dt;
				}
				Renderer r = go.GetComponent<Renderer>();
				if (r != null && !go.destroyed && r.visible != (r.enabled && go.activeInHierarchy))
				{
					r.visible = !r.visible;
					go.SendMessage(r.visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
				}
			}
			if (NextScene != null)
			{
				Load(NextScene);
			}
		}

		public static void Quit()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				go.DestroyTree();
			}
			Objects.Clear();
			Pending.Clear();
			Coroutines.Clear();
			Keys.Clear();
			NextScene = null;
			LoadedScene = string.Empty;
			Held = WasHeld = Input.Down = Input.Up = false;
			Pointer = Vector3.zero;
			Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0f;
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeSinceLevelLoad;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed and not read from any display, unlike Unity, which reports the real
		/// window size.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}

	public static class Input
	{
		internal static bool Down, Up;

		public static Vector3 mousePosition { get { return Player.Pointer; } }
		/// <summary>
		/// Only button 0 is ever fed, so other buttons always read false here.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Player.Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Up; }
		public static bool GetKey(KeyCode key) { return Player.Keys.Contains(key); }
	}

	public static class Application
	{
		public static string persistentDataPath { get { return Player.SaveFolder; } }

		// Acts at the end of the frame.
		public static void LoadLevel(string name) { Player.NextScene = name; }

		/// <summary>
		/// Only logs; the program keeps running, unlike a built Unity player, which exits.
		/// </summary>
		public static void Quit() { Debug.Log("[Application] quit"); }
	}

	public static class Resources
	{
		// The file with that path and any extension under the resources folder: an image gives a blank
		// Texture2D, any other file a TextAsset; none gives null.
		public static Object Load(string path)
		{
			string full = Path.Combine(Player.ResourcesFolder, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".tga" || ext == ".psd")
				{
					Texture2D image = new Texture2D();
					image.name = Path.GetFileName(path);
					return image;
				}
				TextAsset asset = new TextAsset();
				asset.name = Path.GetFileName(path);
				asset.text = File.ReadAllText(file);
				return asset;
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
