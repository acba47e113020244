// Stands in for Prime31's Facebook plug-in: logs calls, keeps the session; the manager's raise methods act as the native side.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class FacebookAndroid
	{
		internal static bool sessionValid;
		internal static List<string> granted = new List<string>();
		internal static string[] readAsked = new string[0];
		internal static string[] publishAsked = new string[0];

		/// <summary>
		/// Only logs and starts no native Facebook SDK; the session, its permissions and the events
		/// change only when the FacebookManager raise methods below are called.
		/// </summary>
		public static void init(bool printDebug)
		{
			Debug.Log("[Facebook] init");
		}

		public static bool isSessionValid()
		{
			return sessionValid;
		}

		public static List<string> getSessionPermissions()
		{
			return granted;
		}

		public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior)
		{
			Debug.Log("[Facebook] login behavior: " + behavior);
		}

		public static void login()
		{
			readAsked = new string[0];
			Debug.Log("[Facebook] login");
		}

		public static void loginWithReadPermissions(string[] permissions)
		{
			readAsked = permissions;
			Debug.Log("[Facebook] login with read permissions: " + string.Join(",", permissions));
		}

		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
		{
			publishAsked = permissions;
			Debug.Log("[Facebook] ask publish permissions: " + string.Join(",", permissions) + " for " + audience);
		}

		/// <summary>
		/// Only logs the parameters; no share dialog is shown and no result comes back unless
		/// shareDialogSucceeded or shareDialogFailed is called.
		/// </summary>
		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, object> p in parameters)
			{
				pairs.Add(p.Key + "=" + p.Value);
			}
			Debug.Log("[Facebook] share dialog: " + string.Join(",", pairs));
		}
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;
		public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;
		public static event Action<P31Error> shareDialogFailedEvent;

		public static void sessionOpened()
		{
			FacebookAndroid.sessionValid = true;
			FacebookAndroid.granted = new List<string>(FacebookAndroid.readAsked);
			sessionOpenedEvent?.Invoke();
		}

		public static void loginFailed(string error)
		{
			loginFailedEvent?.Invoke(new P31Error(error));
		}

		public static void reauthorizationSucceeded()
		{
			foreach (string p in FacebookAndroid.publishAsked)
			{
				if (!FacebookAndroid.granted.Contains(p))
				{
					FacebookAndroid.granted.Add(p);
				}
			}
			reauthorizationSucceededEvent?.Invoke();
		}

		public static void reauthorizationFailed(string error)
		{
			reauthorizationFailedEvent?.Invoke(new P31Error(error));
		}

		// result is "key=value,key=value"
		public static void shareDialogSucceeded(string result)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (string pair in result.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int i = pair.IndexOf('=');
				if (i < 0)
				{
					d[pair] = string.Empty;
				}
				else
				{
					d[pair.Substring(0, i)] = pair.Substring(i + 1);
				}
			}
			shareDialogSucceededEvent?.Invoke(d);
		}

		public static void shareDialogFailed(string error)
		{
			shareDialogFailedEvent?.Invoke(new P31Error(error));
		}
	}
}
