/*
 * Keeps, for each notification name, the components that asked for it, each at most once. On a
 * post it calls the method of that name on each one through SendMessage, passing the data when
 * there is any. The one instance is made on first use, and a name nobody observes is dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using IxlaVel.Gaming.Engine;

/// <summary>
/// Delivers notifications by name to the components that observe that name.
/// </summary>
public class NotificationCentre
{
	private static NotificationCentre instance;
	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCentre Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new NotificationCentre();
			}
			return instance;
		}
	}

	public void AddObserver(Component observer, string name)
	{
		if (!observers.ContainsKey(name))
		{
			observers[name] = new List<Component>();
		}
		if (!observers[name].Contains(observer))
		{
			observers[name].Add(observer);
		}
	}

	public void PostNotification(Component sender, string name)
	{
		PostNotification(new Notification(sender, name));
	}

	public void PostNotification(Notification n)
	{
		List<Component> list;
		if (!observers.TryGetValue(n.FunctionName, out list))
		{
			return;
		}
		// Destroyed components compare equal to null and are removed first. Looping over a copy
		// lets a receiver add observers during the post.
		list.RemoveAll(observer => observer == null);
		foreach (Component observer in list.ToArray())
		{
			if (n.Data == null)
			{
				observer.SendMessage(n.FunctionName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				observer.SendMessage(n.FunctionName, n.Data, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
