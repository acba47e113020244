/*
 * Holds the state the engine layer shares: the current input layer that buttons compare against,
 * and two callback lists run by DrawRect and ResetRect. It also supplies screen-rect, range and
 * XML helpers, and keeps player data as text files under Application.persistentDataPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
	/// <summary>
	/// The engine layer's shared state and helpers.
	/// </summary>
	public static class GameEngine
	{
		public static string CurrentLayer;
		public static List<Action> DrawRects = new List<Action>();
		public static List<Action> ResetRects = new List<Action>();

		public static IEnumerator Wait(float t)
		{
			yield return new WaitForSeconds(t);
		}

		public static void DrawRect()
		{
			CallLive(DrawRects);
		}

		public static void ResetRect()
		{
			CallLive(ResetRects);
		}

		private static void CallLive(List<Action> actions)
		{
			// Destroyed Unity objects compare equal to null, so callbacks whose target object is
			// gone are dropped before the call. Looping over a copy lets a callback change the
			// list.
			actions.RemoveAll(action => action.Target is UnityEngine.Object && (UnityEngine.Object)action.Target == null);
			foreach (Action action in actions.ToArray())
			{
				action();
			}
		}

		public static Rect GetBoundingRect(Transform t, Camera cam)
		{
			// Takes the screen-space extremes of every renderer under t, with each bounds' corners
			// projected through cam. With no renderer, the width and height come out negative.
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			foreach (Renderer r in t.GetComponentsInChildren<Renderer>())
			{
				UnityEngine.Bounds bounds = r.bounds;
				Vector3 a = cam.WorldToScreenPoint(bounds.min);
				Vector3 b = cam.WorldToScreenPoint(bounds.max);
				xMin = Mathf.Min(xMin, Mathf.Min(a.x, b.x));
				yMin = Mathf.Min(yMin, Mathf.Min(a.y, b.y));
				xMax = Mathf.Max(xMax, Mathf.Max(a.x, b.x));
				yMax = Mathf.Max(yMax, Mathf.Max(a.y, b.y));
			}
			return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
		}

		public static bool Between(float value, float min, float max)
		{
			return value >= min && value <= max;
		}

		public static string Serialize(Type type, object data, SerializationType kind)
		{
			// kind is never read, so the text is always XML from XmlSerializer.
			using (System.IO.StringWriter writer = new System.IO.StringWriter())
			{
				new XmlSerializer(type).Serialize(writer, data);
				return writer.ToString();
			}
		}

		public static object Deserialize(Type type, string data, SerializationType kind)
		{
			using (System.IO.StringReader reader = new System.IO.StringReader(data))
			{
				return new XmlSerializer(type).Deserialize(reader);
			}
		}

		public static bool SavePlayerData(string player, string data)
		{
			return IO.File.Write(PlayerFile(player), data, IO.FileMode.CreateOverwirte);
		}

		public static bool LoadPlayerData(string player, ref string data)
		{
			return IO.File.Read(PlayerFile(player), ref data);
		}

		private static string PlayerFile(string player)
		{
			// Player "p1" is stored as p1.dat in the persistent data folder.
			return System.IO.Path.Combine(Application.persistentDataPath, player + ".dat");
		}
	}
}
