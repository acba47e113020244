// Stands in for the iTween plug-in: each tween applies its end state at once.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
	public enum EaseType
	{
		spring,
		easeOutBounce
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		target.transform.localScale = (Vector3)args["scale"];
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 p = args.Contains("position") ? (Vector3)args["position"] : target.transform.position;
		if (args.Contains("x"))
		{
			p.x = Convert.ToSingle(args["x"]);
		}
		if (args.Contains("y"))
		{
			p.y = Convert.ToSingle(args["y"]);
		}
		if (args.Contains("z"))
		{
			p.z = Convert.ToSingle(args["z"]);
		}
		target.transform.position = p;
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		target.transform.eulerAngles = (Vector3)args["rotation"];
	}

	/// <summary>
	/// Only logs; the scale stays as it is, unlike iTween, which shakes it and settles back.
	/// </summary>
	public static void PunchScale(GameObject target, Hashtable args)
	{
		Debug.Log("[iTween] punch " + target.name);
	}
}
