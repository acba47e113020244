using UnityEngine;

/// <summary>
/// What a button sends with its notification.
/// </summary>
public class ButtonEventArgs
{
	public Component Sender;
	public string Data;
	public GameObject Container;

	public ButtonEventArgs(Component sender, string data, GameObject container)
	{
		Sender = sender;
		Data = data;
		Container = container;
	}
}
