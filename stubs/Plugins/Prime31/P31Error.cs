// Stands in for Prime31's shared helpers: the error type and Utils.logObject.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error(string message)
		{
			this.message = message;
		}

		public override string ToString()
		{
			return message;
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			IDictionary d = obj as IDictionary;
			if (d == null)
			{
				Debug.Log(obj);
				return;
			}
			foreach (DictionaryEntry e in d)
			{
				Debug.Log(e.Key + ": " + e.Value);
			}
		}
	}
}
