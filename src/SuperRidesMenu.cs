/*
 * Turns a circular menu by dragging inside its screen-space rectangle and settles it on fixed
 * angle steps on release. Awake caches the marker layout. Update then reads IxlaVelInput each
 * frame: a touch-down inside rectMenuCircle records the drag origin, and each further drag turns
 * the distance moved into degrees through GetAngle and applies it at once through SendRotation. A
 * release, or leaving the rectangle mid-drag, either flicks one step forward or back with an
 * iTween rotation or snaps to the nearest multiple of TouchDegreeOffset. SendRotation, SetAngle
 * and the one-argument Rotate clamp to circleClamp.
 */
using System;
using System.Collections;
using UnityEngine;

public class SuperRidesMenu : MonoBehaviour
{
	public bool IsReplaceTitle = true;
	public GameObject TouchPositionContainer;
	public float RegularScale = 0.8f;
	public float SelectedScale = 1.5f;
	public int TouchPosition = 0;
	public float RotationSpeed = 1.0f;
	public bool IsDistBaseSize = false;
	/// <summary>
	/// Signed degrees between neighbouring steps: its absolute value is the snap and flick step,
	/// and its sign orders DegreeSteps.
	/// </summary>
	public int TouchDegreeOffset = -15;
	[HideInInspector]
	public Transform[] TouchLocations;
	[HideInInspector]
	public Vector3[] TouchPositions;
	[HideInInspector]
	public int[] DegreeSteps;
	[HideInInspector]
	public float ScaleMagnitude;

	/// <summary>
	/// Assigned only by the local DrawRect (run from OnBecameVisible) and OnBecameInvisible; until
	/// then it is the zero rect and contains no point.
	/// </summary>
	private Rect rectMenuCircle;
	private Vector2 touchPointCenter;
	private Vector2 touchTopCenter = Vector2.zero;
	private float lastAcctualRotataionAngle = 0.0f;
	private float acctualRotaionAngle = 0.0f;
	private float rotationAngleMod = 0.0f;
	private float rotationModAngleDiff = 0.0f;
	/// <summary>
	/// The z angle at touch-down; flicks target this value plus or minus one step, no matter how
	/// far the drag went.
	/// </summary>
	private float lastMenuElulerZ = 0.0f;
	private float touchReleseSpeed = 0.0f;
	private float touchAngleSpeedDiff = 0.0f;
	private float time = 0.5f;
	private int touchPositionCounter = 0;
	private int lastTouchZone = 0;
	private float touchDeltaTime = 0.0f;
	/// <summary>
	/// Allowed z range in degrees, with the minimum in x and the maximum in y.
	/// </summary>
	private Vector2 circleClamp = new Vector2(0f, 360f);
	private Camera guiCam;
	/// <summary>
	/// Quadrant of the drag origin, 1 to 4. It is 0 after a release and stays 0 when GetTouchZone
	/// matches no quadrant, which makes GetABSDirection return 0.
	/// </summary>
	private int touchZone = 1;
	private Quaternion lastRotaion;
	/// <summary>
	/// InvalidTouch marks "no point"; while touchDown holds it, no drag is in progress.
	/// </summary>
	private Vector2 touchDown = IxlaVelInput.InvalidTouch;
	private Vector2 touchPressed = IxlaVelInput.InvalidTouch;
	private Vector2 touchUp = IxlaVelInput.InvalidTouch;

	void Awake()
	{
		// Inverse length of the local scale vector; for example, scale (1,1,1) gives 1/√3 ≈ 0.577.
		ScaleMagnitude = 1.0f / transform.localScale.magnitude;
		guiCam = GameObject.FindWithTag("GUICamera").camera;
		// Registers this component with NotificationCentre under the name SendRotation.
		NotificationCentre.Instance.AddObserver(this, "SendRotation");
		// GetTouchDegree must run first because it fills TouchLocations and allocates the arrays
		// that GetNewTouchPosition writes.
		GetTouchDegree();
		GetNewTouchPosition();
	}

	void Start()
	{
		IxlaVel.Gaming.Engine.GameEngine.DrawRect();
	}

	void Update()
	{
		// Copies only the position, so the markers follow the menu but do not turn with it.
		TouchPositionContainer.transform.position = transform.position;
		// A touch-down inside the rect starts a drag and stores the origin, the start time and the
		// current z for the release logic.
		if (rectMenuCircle.Contains(IxlaVelInput.TouchDown))
		{
			touchDown = IxlaVelInput.TouchDown;
			touchDeltaTime = Time.time;
			lastMenuElulerZ = transform.eulerAngles.z;
		}
		else if (rectMenuCircle.Contains(IxlaVelInput.TouchPressed))
		{
			touchPressed = IxlaVelInput.TouchPressed;
			// A drag that enters the rect without a recorded touch-down begins at the current
			// point, so its first angle is 0.
			if (touchDown == IxlaVelInput.InvalidTouch)
			{
				touchDown = touchPressed;
			}
			acctualRotaionAngle = GetAngle(touchDown, touchPressed, rectMenuCircle);
			acctualRotaionAngle = acctualRotaionAngle * RotationSpeed;
			// Rotation is incremental: after each change, the origin and timestamp move to this
			// point, so the next frame measures only new movement.
			if (lastAcctualRotataionAngle != acctualRotaionAngle)
			{
				SendRotation(acctualRotaionAngle);
				lastAcctualRotataionAngle = acctualRotaionAngle;
				touchDown = touchPressed;
				touchDeltaTime = Time.time;
			}
		}
		else if (rectMenuCircle.Contains(IxlaVelInput.TouchUp) || ((!rectMenuCircle.Contains(IxlaVelInput.MousePosition)) && touchDown != IxlaVelInput.InvalidTouch))
		{
			if (!rectMenuCircle.Contains(IxlaVelInput.MousePosition) && touchDown != IxlaVelInput.InvalidTouch)
			{
				touchUp = IxlaVelInput.MousePosition;
			}
			else
			{
				touchUp = IxlaVelInput.TouchUp;
			}
			touchAngleSpeedDiff = GetAngle(touchDown, touchUp, rectMenuCircle);
			// The angle covers only the last segment from the latest moved point, and the time
			// counts from that move, so the ratio is the final rate in degrees per second.
			touchReleseSpeed = Time.time - touchDeltaTime;
			// Abs of an int is an int, so the division truncates: with an offset of -15, the
			// forward threshold is 15/2+1 = 8 and the backward one is -7+1 = -6. A zero elapsed
			// time gives an infinite or NaN rate, and NaN fails both tests and falls through to
			// the snap.
			if (touchAngleSpeedDiff / touchReleseSpeed >= Mathf.Abs(TouchDegreeOffset) / 2 + 1)
			{
				// SetAngle tweens to an absolute target taken from the press-time angle, so a
				// flick moves one step from where the drag started.
				SetAngle(lastMenuElulerZ + Mathf.Abs(TouchDegreeOffset));
			}
			else if (touchAngleSpeedDiff / touchReleseSpeed <= -(Mathf.Abs(TouchDegreeOffset) / 2) + 1)
			{
				SetAngle(lastMenuElulerZ - Mathf.Abs(TouchDegreeOffset));
			}
			else
			{
				// Rounds to the nearest step, unless a flick's tween is running. With a step of 15, z=40
				// gives mod 10 and diff 5, so the menu turns +5 to 45. z=35 gives mod 5, so it turns -5
				// to 30. An exact half goes up.
				rotationAngleMod = transform.localEulerAngles.z % Mathf.Abs(TouchDegreeOffset);
				if (rotationAngleMod != 0f)
				{
					rotationModAngleDiff = Mathf.Abs(TouchDegreeOffset) - rotationAngleMod;
					if (rotationAngleMod >= rotationModAngleDiff)
					{
						Rotate(rotationModAngleDiff);
					}
					if (rotationAngleMod < rotationModAngleDiff)
					{
						Rotate(-rotationAngleMod);
					}
				}
			}
			// Clears the drag so that the next frame does not resume it.
			touchDown = touchPressed = touchUp = IxlaVelInput.InvalidTouch;
			touchZone = 0;
		}
		else
		{
			// While idle, any rotation change since the previous frame, such as a running tween,
			// triggers GameEngine.DrawRect.
			if (transform.rotation != lastRotaion)
			{
				IxlaVel.Gaming.Engine.GameEngine.DrawRect();
			}
		}
		lastRotaion = transform.rotation;
	}

	void OnBecameInvisible()
	{
		// A zero-size rect contains no point, so touches are ignored while the menu is off-screen.
		rectMenuCircle = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		IxlaVel.Gaming.Engine.GameEngine.ResetRect();
	}

	void OnBecameVisible()
	{
		DrawRect();
	}

	void GetTouchDegree()
	{
		// GetComponentsInChildren includes the container's own Transform and active descendants at
		// any depth, so the arrays are one shorter and the container is skipped.
		TouchLocations = TouchPositionContainer.GetComponentsInChildren<Transform>();
		DegreeSteps = new int[TouchLocations.Length - 1];
		TouchPositions = new Vector3[TouchLocations.Length - 1];
		touchPositionCounter = 0;
		foreach (Transform t in TouchLocations)
		{
			if (t != TouchPositionContainer.transform)
			{
				// With TouchPosition 1 and an offset of -15, the markers get 15, 0, -15 and -30,
				// so the selected marker sits at 0.
				DegreeSteps[touchPositionCounter] = (touchPositionCounter - TouchPosition) * TouchDegreeOffset;
				touchPositionCounter++;
			}
		}
	}

	void GetNewTouchPosition()
	{
		touchPositionCounter = 0;
		foreach (Transform t in TouchLocations)
		{
			if (t != TouchPositionContainer.transform)
			{
				// World positions are stored in the same order as DegreeSteps.
				TouchPositions[touchPositionCounter] = t.position;
				touchPositionCounter++;
			}
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			// DontRequireReceiver lets direct children without a GetNewTouchPosition method be
			// skipped without an error.
			transform.GetChild(i).SendMessage("GetNewTouchPosition", SendMessageOptions.DontRequireReceiver);
		}
	}

	float GetAngle(Vector2 startPoint, Vector2 endPoint, Rect rectOfCircle)
	{
		int dir = 0;
		float deltaToDegree;
		Vector2 tempTDist = endPoint - startPoint;
		// Sets touchZone from the drag origin as a side effect, and GetABSDirection then reads it.
		GetTouchZone(startPoint);

		// Treats the straight drag length as an arc on a circle whose radius is half the rect
		// height: with a height of 200, a 50-pixel drag gives 0.5 rad, about 28.6 degrees.
		deltaToDegree = Mathf.Abs(Mathf.Sqrt(Mathf.Pow(tempTDist.x, 2f) + Mathf.Pow(tempTDist.y, 2f)));
		deltaToDegree = ((deltaToDegree / (rectOfCircle.height / 2f)) * Mathf.Rad2Deg);

		// The sign comes only from the origin's quadrant and the direction of movement, because
		// the length is never negative.
		dir = GetABSDirection(tempTDist);
		deltaToDegree *= dir;
		return deltaToDegree;
	}

	/// <summary>
	/// In zone 1, a move of (3, 4) gives +1, (-3, -4) gives -1, and a mixed move such as (3, -4)
	/// gives 0, so that frame turns nothing; any other zone value gives 0.
	/// </summary>
	int GetABSDirection(Vector2 tempTDist)
	{
		int dir = 0;
		switch (touchZone)
		{
			case 1:
				if (tempTDist.x >= 0f && tempTDist.y >= 0f)
				{
					dir = 1;
				}
				else if (tempTDist.x <= 0f && tempTDist.y <= 0f)
				{
					dir = -1;
				}
				else
				{
					dir = 0;
				}
				break;
			case 2:
				if (tempTDist.x <= 0f && tempTDist.y >= 0f)
				{
					dir = 1;
				}
				else if (tempTDist.x >= 0f && tempTDist.y <= 0f)
				{
					dir = -1;
				}
				else
				{
					dir = 0;
				}
				break;
			case 3:
				if (tempTDist.x >= 0f && tempTDist.y >= 0f)
				{
					dir = -1;
				}
				else if (tempTDist.x <= 0f && tempTDist.y <= 0f)
				{
					dir = 1;
				}
				else
				{
					dir = 0;
				}
				break;
			case 4:
				if (tempTDist.x >= 0f && tempTDist.y <= 0f)
				{
					dir = 1;
				}
				else if (tempTDist.x <= 0f && tempTDist.y >= 0f)
				{
					dir = -1;
				}
				else
				{
					dir = 0;
				}
				break;
		}
		return dir;
	}

	/// <summary>
	/// Tests the quadrants in order and keeps the first match. Zone 1 is x from center to xMax with
	/// y from yMin to center, zone 2 is the same x with y from center to yMax, zone 3 is x from
	/// xMin to center with y from center to yMax, and zone 4 is that x with y from yMin to center.
	/// A point in none of them leaves touchZone unchanged.
	/// </summary>
	void GetTouchZone(Vector2 touchPoint)
	{
		if (IxlaVel.Gaming.Engine.GameEngine.Between(touchPoint.x, rectMenuCircle.center.x, rectMenuCircle.xMax))
		{
			if (IxlaVel.Gaming.Engine.GameEngine.Between(touchPoint.y, rectMenuCircle.yMin, rectMenuCircle.center.y))
			{
				touchZone = 1;
				return;
			}
		}
        if (IxlaVel.Gaming.Engine.GameEngine.Between(touchPoint.x, rectMenuCircle.center.x, rectMenuCircle.xMax))
		{
			if (IxlaVel.Gaming.Engine.GameEngine.Between(touchPoint.y, rectMenuCircle.center.y, rectMenuCircle.yMax))
			{
				touchZone = 2;
                return;
			}
		}
        if (IxlaVel.Gaming.Engine.GameEngine.Between(touchPoint.x, rectMenuCircle.xMin, rectMenuCircle.center.x))
        {
            if (IxlaVel.Gaming.Engine.GameEngine.Between(touchPoint.y, rectMenuCircle.center.y, rectMenuCircle.yMax))
            {
                touchZone = 3;
                return;
            }
        }
        if (IxlaVel.Gaming.Engine.GameEngine.Between(touchPoint.x, rectMenuCircle.xMin, rectMenuCircle.center.x))
		{
			if (IxlaVel.Gaming.Engine.GameEngine.Between(touchPoint.y, rectMenuCircle.yMin, rectMenuCircle.center.y))
			{
				touchZone = 4;
			}
		}
    }

	void DrawRect()
	{
		// Zeroes the rotation while measuring so GetBoundingRect sees the unrotated menu, then
		// restores z; x and y come back as 0.
		float _ang = transform.eulerAngles.z;
		transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		rectMenuCircle = IxlaVel.Gaming.Engine.GameEngine.GetBoundingRect(transform, guiCam);
		transform.eulerAngles = new Vector3(0.0f, 0.0f, _ang);
		touchPointCenter = new Vector3(rectMenuCircle.x + rectMenuCircle.width / 2f, rectMenuCircle.y + rectMenuCircle.height / 2f);
		touchTopCenter.y = rectMenuCircle.y;
		touchTopCenter.x = touchPointCenter.x;
		// touchTopCenter ends as the offset from the rect center to the middle of the edge at
		// rect.y, which is (0, -height/2).
		touchTopCenter -= touchPointCenter;
	}

	void SetClamp(Vector2 clampAngle)
	{
		circleClamp = clampAngle;
	}

	void SendRotation(float angle)
	{
		// The current local z lies in 0..360; with the default range, a z of 5 turned by -10 gives
		// -5, which clamps to 0. Setting eulerAngles also zeroes x and y.
		angle = transform.localEulerAngles.z + angle;
		angle = Mathf.Clamp(angle, circleClamp.x, circleClamp.y);
		transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
		StartCoroutine(WaitForSec(0f));
	}

	void SetRotation(Vector3 angle)
	{
		transform.eulerAngles = Vector3.zero;
		transform.eulerAngles = angle;
		// Refreshes through GameEngine.DrawRect at once, not through a coroutine.
		IxlaVel.Gaming.Engine.GameEngine.DrawRect();
	}

	void SetAngle(float angle)
	{
		angle = Mathf.Clamp(angle, circleClamp.x, circleClamp.y);
		Rotate(0f, 0f, angle, 0.5f);
	}
	void Rotate(float angle)
	{
		// Half a second per full step, capped at 0.5: with a step of 15, turning 5 degrees takes
		// 5*0.5/15 ≈ 0.17 s.
		time = Mathf.Abs(angle) * 0.5f / Mathf.Abs(TouchDegreeOffset);
		time = time > 0.5f ? 0.5f : time;
		angle = transform.localEulerAngles.z + angle;
		angle = Mathf.Clamp(angle, circleClamp.x, circleClamp.y);
		Rotate(0f, 0f, angle, time);
	}
	void Rotate(float x, float y, float z, float rTime)
	{
		// The tween is named CircleMenu and ignores Time.timeScale, so it still runs when the time
		// scale is 0.
		iTween.RotateTo(gameObject, iTween.Hash("name", "CircleMenu", "time", rTime, "rotation", new Vector3(x, y, z), "ignoretimescale", true));
		// GameEngine.DrawRect is scheduled 0.04 s after the tween's duration has elapsed.
		StartCoroutine(WaitForSec(rTime + 0.04f));
	}

	IEnumerator WaitForSec(float t)
	{
		// Waits on the coroutine from GameEngine.Wait(t) before calling GameEngine.DrawRect.
		yield return StartCoroutine(IxlaVel.Gaming.Engine.GameEngine.Wait(t));
		IxlaVel.Gaming.Engine.GameEngine.DrawRect();
	}
}
