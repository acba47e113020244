using UnityEngine;

using IxlaVel.Gaming.Engine;

/// <summary>
/// Set Touch Position class, will set touch position anagainst Tilt angle 
/// so that parent being send notification for before.
/// </summary>
public class SetTouchPosition : MonoBehaviour 
{
	// User gets object of this,
	// set tilt angle 
	public Vector3 TouchVectorAngle;

	// Use this for initialization
	private void Start()
	{
		//  this for adding delegates
		GameEngine.DrawRects.Add(DrawRect);
		// This fires the drawing delegates right away, after this one is added, so children fetch
		// their touch positions at start.
		GameEngine.DrawRect ();
	}
	
	// Update is called once per frame
	private void Update()
	{
		// Set Rotation as Angle parameter
		transform.eulerAngles = TouchVectorAngle;
	}

	///*<summary>
	/// Super rides menu delegate through Game Engine for drawing rect and updating the Touch Vector
	///</summary>*/
	private void DrawRect()
	{
		// send message towards parent for updating new touch point
		transform.parent.SendMessage ("GetNewTouchPosition", SendMessageOptions.DontRequireReceiver);
	}
}
