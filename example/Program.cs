/*
 * Drives the game from a console with no window. Main reads the arguments, then Host.Setup clears
 * the static fields the game scripts keep and points Player at the save folder, the resources and
 * Scenes.Build. After that, each input line becomes one command. A command turns object paths or
 * screen points into pointer presses, or it sends key presses, waits or direct calls to plug-in
 * callbacks, and each one advances Player by fixed frames. After every command the screen is
 * printed as text, read through the GUICamera.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using IxlaVel.Gaming.Engine;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The host's part: sets the engine stand-in up, loads scenes, feeds input and frames, prints the screen.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// Every Player.Frame call advances by this fixed step, so Wait(1) runs 30 frames and each
		/// input step takes whole frames.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		public static void Setup(string saveDir, int seed)
		{
			// Clears the static fields the game scripts keep across scenes, so values from an
			// earlier run in the same process cannot carry into this one.
			Player.Reset();
			GS.PlayerProgress = new PlayerPreferance();
			GS.IsEncrypt = false;
			GS.IsInReview = false;
			GS.IsFromRemoveAdsBtn = false;
			GS.NextScene = string.Empty;
			GS.LastLayer = null;
			GameLogic.StartGame = false;
			GameLogic.isGameover = false;
			GameLogic.isPause = false;
			Helpmanager.StartGame = false;
			GameEngine.CurrentLayer = null;
			GameEngine.DrawRects.Clear();
			GameEngine.ResetRects.Clear();
			// CreateDirectory does nothing when the folder already exists, so an earlier save
			// folder is kept and reused.
			Directory.CreateDirectory(saveDir);
			Player.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
			Player.SaveFolder = saveDir;
			// The same --seed makes UnityEngine.Random repeat its sequence between runs.
			UnityEngine.Random.seed = seed;
			Player.SceneBuilder = Scenes.Build;
		}

		/// <summary>
		/// Loads a scene and runs a few frames. A scene other than Start, asked for before the app has started, is
		/// reached through Start's first frame, as the app always begins there (GS loads the progress).
		/// </summary>
		public static void Load(string scene)
		{
			// 00_ScriptObject_S0 is the root that Scenes.BuildStart creates, so its absence means
			// Start has not been built.
			if (scene != "Start" && GameObject.Find("00_ScriptObject_S0") == null)
			{
				Player.Load("Start");
				Player.Frame(FrameTime);
			}
			Player.Load(scene);
			// Gives the new scene's scripts three frames to run before the caller reads the
			// screen.
			Frames(3);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Player.Frame(FrameTime);
			}
		}

		public static void Wait(float seconds)
		{
			// Rounds to whole frames: 1 s gives 30 frames, while 0.01 s rounds to 0 and runs none.
			Frames((int)Math.Round(seconds / FrameTime));
		}

		public static void Tap(string path)
		{
			Drag(path);
		}

		public static void Drag(params string[] paths)
		{
			// All paths are resolved before the pointer changes, so a missing object throws
			// without leaving the pointer pressed.
			Vector3[] points = new Vector3[paths.Length];
			for (int i = 0; i < paths.Length; i++)
			{
				GameObject go = GameObject.Find(paths[i]);
				if (go == null)
				{
					throw new ArgumentException("no object " + paths[i]);
				}
				// Object positions go through the GUI camera into the screen space that Swipe and
				// Button work in.
				points[i] = GuiCamera().WorldToScreenPoint(go.transform.position);
			}
			Swipe(points);
		}

		/// <summary>
		/// Presses on the first point, holds on each point in its own frame, then releases on the last.
		/// </summary>
		public static void Swipe(params Vector3[] points)
		{
			// With points a and b there are three frames: pressed at a, pressed at b, released at
			// b. An empty array skips the loop and throws IndexOutOfRangeException at the release.
			foreach (Vector3 p in points)
			{
				Player.SetPointer(p, true);
				Player.Frame(FrameTime);
			}
			Player.SetPointer(points[points.Length - 1], false);
			Player.Frame(FrameTime);
		}

		public static void Key(string name)
		{
			// Enum.Parse matches names case-sensitively and throws ArgumentException for an
			// unknown key name.
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
			Player.SetKey(key, true);
			Player.Frame(FrameTime);
			Player.SetKey(key, false);
			Player.Frame(FrameTime);
		}

		/// <summary>
		/// A plug-in's native answer: a public static method of a Game assembly class, e.g. FacebookManager.sessionOpened.
		/// </summary>
		public static void Native(string method, string arg)
		{
			// FacebookManager.sessionOpened splits at its last dot. A name with no dot gives -1,
			// and Substring then throws.
			int dot = method.LastIndexOf('.');
			string typeName = method.Substring(0, dot);
			// Types are matched by simple name in the assembly that holds GS, and the first match
			// wins. With no match, type is null and GetMethod throws NullReferenceException.
			Type type = Array.Find(typeof(GS).Assembly.GetTypes(), t => t.Name == typeName);
			MethodInfo info = type.GetMethod(method.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
			// arg is passed only when the method declares parameters, so it may be null for a
			// one-parameter method.
			info.Invoke(null, info.GetParameters().Length == 0 ? null : new object[] { arg });
		}

		/// <summary>
		/// Runs one command line; false after quit.
		/// </summary>
		public static bool Run(string commandLine)
		{
			// rest keeps its inner spacing, so "tap Board/0/1" gives rest "Board/0/1". A blank
			// line gives no words and throws at words[0], so Main skips blank lines.
			string[] words = commandLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 1 ? commandLine.Trim().Substring(words[0].Length).Trim() : string.Empty;
			switch (words[0])
			{
				case "tap":
					Tap(rest);
					break;
				case "drag":
					Drag(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
					break;
				case "swipe":
					string[] pairs = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Vector3[] points = new Vector3[pairs.Length];
					for (int i = 0; i < pairs.Length; i++)
					{
						string[] xy = pairs[i].Split(',');
						// "swipe 100,200 300,200" gives the points (100,200,0) and (300,200,0). A
						// pair without a comma throws at xy[1].
						points[i] = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
					}
					Swipe(points);
					break;
				case "key":
					Key(rest);
					break;
				case "wait":
					Wait(float.Parse(rest, CultureInfo.InvariantCulture));
					break;
				case "native":
					// "native FacebookManager.sessionOpened x y" passes "x y" as arg. With no
					// words after the method name, arg is null.
					Native(words[1], words.Length > 2 ? rest.Substring(words[1].Length).Trim() : null);
					break;
				case "scene":
					Load(rest);
					break;
				case "quit":
					Player.Quit();
					// Player.Quit has already run here, so Main returns without calling it again.
					return false;
				default:
					throw new ArgumentException("unknown command " + words[0]);
			}
			return true;
		}

		/// <summary>
		/// The screen as text: each board's tiles row by row, the other visible texts, the layer.
		/// </summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			// Only these two boards print as grids. Each child is a row and each row's children
			// are tiles, as Scenes.MakeBoard builds them.
			foreach (string name in new string[] { "Board", "HelpHud" })
			{
				GameObject board = GameObject.Find(name);
				if (board == null)
				{
					continue;
				}
				sb.AppendLine(name);
				for (int i = 0; i < board.transform.childCount; i++)
				{
					Transform row = board.transform.GetChild(i);
					for (int j = 0; j < row.childCount; j++)
					{
						CellObj cell = row.GetChild(j).GetComponent<CellObj>();
						if (cell == null)
						{
							continue;
						}
						string text = cell._Glowfont.text;
						// Each tile takes five characters: a shown tile with text 16 prints "
						// 16", and an empty or hidden tile prints "    .".
						sb.Append((Shown(cell.transform) && text.Length > 0 ? text : ".").PadLeft(5));
					}
					sb.AppendLine();
				}
			}
			foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			{
				Transform parent = mesh.transform.parent;
				// Tile numbers are already in the grid, so texts whose parent carries a CellObj
				// are skipped. Multi-line texts are joined with " / ".
				if (mesh.text.Length > 0 && Shown(mesh.transform) && (parent == null || parent.GetComponent<CellObj>() == null))
				{
					sb.AppendLine(mesh.name + ": " + mesh.text.Replace("\n", " / "));
				}
			}
			sb.AppendLine("layer: " + GameEngine.CurrentLayer);
			return sb.ToString();
		}

		/// <summary>
		/// The camera is looked up on every call, so each scene's own GUICamera is used. If none
		/// exists, GetComponent on null throws.
		/// </summary>
		static Camera GuiCamera()
		{
			return GameObject.FindWithTag("GUICamera").GetComponent<Camera>();
		}

		// Active, not scaled to nothing, and inside the screen.
		static bool Shown(Transform t)
		{
			// A zero lossyScale counts as hidden because the scenes hide objects by scaling them
			// to zero. Points on the screen edges count as inside.
			Vector3 s = t.lossyScale;
			Vector3 p = GuiCamera().WorldToScreenPoint(t.position);
			return t.gameObject.activeInHierarchy && s.x != 0f && s.y != 0f && p.x >= 0f && p.x <= UnityEngine.Screen.width && p.y >= 0f && p.y <= UnityEngine.Screen.height;
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			string scene = "Start";
			string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
			int seed = Environment.TickCount;
			for (int i = 0; i < args.Length; i++)
			{
				// --seed and --save take the next argument. Any other argument names the scene,
				// and the last one wins. A flag at the end with no value throws
				// IndexOutOfRangeException.
				if (args[i] == "--seed")
				{
					seed = int.Parse(args[++i]);
				}
				else if (args[i] == "--save")
				{
					save = args[++i];
				}
				else
				{
					scene = args[i];
				}
			}
			Host.Setup(save, seed);
			Host.Load(scene);
			Console.WriteLine(Host.Screen());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
				{
					continue;
				}
				// Each command is echoed before its output, so a transcript shows the input next
				// to the screen it produced.
				Console.WriteLine("> " + line.Trim());
				try
				{
					if (!Host.Run(line))
					{
						return;
					}
				}
				catch (Exception e)
				{
					// A failing command prints only the exception type and message. The loop goes
					// on, and the screen is still printed.
					Console.WriteLine(e.GetType().Name + ": " + e.Message);
				}
				Console.WriteLine(Host.Screen());
			}
			// Reached at the end of input, so Player is quit whether or not a quit command came.
			Player.Quit();
		}
	}
}
