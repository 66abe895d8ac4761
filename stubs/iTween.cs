// Stand-in for the iTween tweening library: no frames are drawn, so each tween puts its object at
// the end value at once. Only the keys that this project passes are read; the others ("time",
// "delay", "easetype", "looktarget") change nothing here.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType
	{
		linear,
		easeInOutQuad
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// "position" is a Transform or a Vector3; "x" moves along x alone, locally with "islocal".
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform transform = target.transform;
		if (args["position"] is Transform)
		{
			transform.position = ((Transform)args["position"]).position;
		}
		else if (args["position"] is Vector3)
		{
			transform.position = (Vector3)args["position"];
		}
		if (args.ContainsKey("x"))
		{
			float x = Convert.ToSingle(args["x"]);
			if (Equals(args["islocal"], true))
			{
				transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
			}
			else
			{
				transform.position = new Vector3(x, transform.position.y, transform.position.z);
			}
		}
	}

	/// <summary>
	/// Turns about y; the stand-in keeps local rotation only.
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Vector3 angles = target.transform.localEulerAngles;
		target.transform.localRotation = Quaternion.Euler(angles.x, Convert.ToSingle(args["y"]), angles.z);
	}
}
