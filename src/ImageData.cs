/*
 * One image entry holding a file name, an answer, two tiling and two offset values, all set by its
 * one constructor; GS.ReadImageFromFolder builds these from a tab-separated resource.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[System.Serializable]
public class ImageData
{
	public string FileName = string.Empty;
	public string Answer = string.Empty;

	public float XTailing = 1.0f;
	public float YTailing = 1.0f;
	public float Xoffset;
	public float Yoffset;

	public ImageData(string fileName,float xTilling, float yTilling, float xOffset, float yOffset, string answer)
	{
		FileName = fileName;

		XTailing = xTilling;
		YTailing = yTilling;
		Xoffset = xOffset;
		Yoffset= yOffset;
		Answer = answer;
	}

}
