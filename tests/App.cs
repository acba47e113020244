using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// A fresh start of the app for each test: the engine, the game's statics, what the plug-in stand-ins
	/// remember, and a new save folder; then the scene asked for, through the example host.
	/// </summary>
	static class App
	{
		public static string SaveDir;

		public static void Start(string scene, int seed = 7)
		{
			SaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Fresh(seed);
			Host.Load(scene);
		}

		// A new process on the same save folder.
		public static void Fresh(int seed = 7)
		{
			Host.Setup(SaveDir, seed);
			foreach (string name in new string[] { "Prime31.FacebookAndroid", "Prime31.ChartboostAndroid", "SwarmLeaderboard", "Prime31.GoogleIAB", "Prime31.GoogleIABManager" })
			{
				foreach (FieldInfo f in typeof(GS).Assembly.GetType(name).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				{
					if (f.FieldType == typeof(bool))
					{
						f.SetValue(null, false);
					}
					else if (f.FieldType.GetMethod("Clear", Type.EmptyTypes) != null)
					{
						f.FieldType.GetMethod("Clear", Type.EmptyTypes).Invoke(f.GetValue(null), null);
					}
				}
			}
		}

		// What the scripts and stand-ins log while the action runs.
		public static string Log(Action action)
		{
			TextWriter old = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(old);
			}
			return log.ToString();
		}

		// Holds the pointer on each object in turn, a frame each, without releasing.
		public static void Hold(params string[] paths)
		{
			Camera cam = GameObject.FindWithTag("GUICamera").camera;
			foreach (string p in paths)
			{
				Player.SetPointer(cam.WorldToScreenPoint(GameObject.Find(p).transform.position), true);
				Player.Frame(Host.FrameTime);
			}
		}

		// Runs the action on a device whose numbers read "1.234,5".
		public static void InCommaCulture(Action action)
		{
			CultureInfo old = CultureInfo.CurrentCulture;
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			comma.NumberFormat.NumberGroupSeparator = ".";
			CultureInfo.CurrentCulture = comma;
			try
			{
				action();
			}
			finally
			{
				CultureInfo.CurrentCulture = old;
			}
		}

		public static CellObj Cell(string path)
		{
			return GameObject.Find(path).GetComponent<CellObj>();
		}

		public static T Find<T>(string path)
		{
			return GameObject.Find(path).GetComponent<T>();
		}

		public static string SavedFile()
		{
			return File.ReadAllText(Path.Combine(SaveDir, "GUEST.dat"));
		}
	}
}
