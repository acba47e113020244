/*
 * On the frame a touch is released over it, the button posts NotificationName with its Data and
 * GameObject. It does so only while it is enabled and its Layer equals GameEngine.CurrentLayer.
 */
using UnityEngine;
using IxlaVel.Gaming.Engine;

/// <summary>
/// A tappable object: a release on it, while its layer is current, posts its notification.
/// </summary>
public class Button : MonoBehaviour
{
	public string NotificationName = "OnButtonClicked";
	public string Data = string.Empty;
	public string Layer = "Base";
	public ButtonType Type = ButtonType.Ray;

	private Camera cam;
	private bool isDisabled;

	void Start()
	{
		cam = GameObject.FindWithTag("GUICamera").camera;
	}

	void Update()
	{
		if (IxlaVelInput.IsTouchUp && !isDisabled && Layer == GameEngine.CurrentLayer && IsHit())
		{
			NotificationCentre.Instance.PostNotification(new Notification(this, NotificationName, new ButtonEventArgs(this, Data, gameObject)));
		}
	}

	private bool IsHit()
	{
		// Rect buttons test the screen rectangle around all their child renderers. Ray buttons
		// need the first collider within 200 units to be their own, so a collider in front blocks
		// them.
		if (Type == ButtonType.Rect)
		{
			return GameEngine.GetBoundingRect(transform, cam).Contains(IxlaVelInput.TouchUp);
		}
		RaycastHit hit;
		return Physics.Raycast(cam.ScreenPointToRay(IxlaVelInput.TouchUp), out hit, 200) && hit.transform == transform;
	}

	public void SetDisable(bool disable)
	{
		isDisabled = disable;
	}
}
