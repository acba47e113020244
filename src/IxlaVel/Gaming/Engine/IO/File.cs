/*
 * Reads a separated table from a Resources TextAsset and writes or reads whole text files,
 * creating the folder before any write.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxlaVel.Gaming.Engine.IO
{
	/// <summary>
	/// Reads tables from resources and text files from disk.
	/// </summary>
	public static class File
	{
		public static List<List<string>> GetDataFromResources(string path, char separator)
		{
			List<List<string>> rows = new List<List<string>>();
			TextAsset asset = Resources.Load(path) as TextAsset;
			foreach (string line in asset.text.Split('\n'))
			{
				// Trimming \r lets CRLF files parse like LF ones, and empty lines are skipped. A
				// missing asset is null and throws at asset.text.
				string row = line.TrimEnd('\r');
				if (row.Length > 0)
				{
					rows.Add(new List<string>(row.Split(separator)));
				}
			}
			return rows;
		}

		public static bool Write(string path, string data, FileMode mode)
		{
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
			if (mode == FileMode.Append)
			{
				System.IO.File.AppendAllText(path, data);
			}
			else
			{
				// Every mode other than Append replaces the file.
				System.IO.File.WriteAllText(path, data);
			}
			return true;
		}

		public static bool Read(string path, ref string data)
		{
			if (!System.IO.File.Exists(path))
			{
				// A missing file leaves data untouched.
				return false;
			}
			data = System.IO.File.ReadAllText(path);
			return true;
		}
	}
}
