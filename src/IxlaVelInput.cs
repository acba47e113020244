/*
 * Treats mouse button 0 as the touch. Each Touch* position is the mouse position only on frames
 * when its matching flag is set.
 */
using UnityEngine;

/// <summary>
/// The pointer as touches, in Input.mousePosition's space; InvalidTouch when there is none.
/// </summary>
public static class IxlaVelInput
{
	/// <summary>
	/// Lies far outside the screen, so no hit test matches it.
	/// </summary>
	public static readonly Vector2 InvalidTouch = new Vector2(-10000f, -10000f);

	public static Vector2 MousePosition
	{
		get { return Input.mousePosition; }
	}

	public static bool IsTouchDown
	{
		get { return Input.GetMouseButtonDown(0); }
	}

	public static bool IsTouchPressed
	{
		get { return Input.GetMouseButton(0); }
	}

	public static bool IsTouchUp
	{
		get { return Input.GetMouseButtonUp(0); }
	}

	public static Vector2 TouchDown
	{
		get { return IsTouchDown ? MousePosition : InvalidTouch; }
	}

	public static Vector2 TouchPressed
	{
		get { return IsTouchPressed ? MousePosition : InvalidTouch; }
	}

	public static Vector2 TouchUp
	{
		get { return IsTouchUp ? MousePosition : InvalidTouch; }
	}
}
