// Stands in for Prime31's Google Play in-app billing plug-in: logs calls and answers by itself on the next frame, unpaid: a purchase fails and nothing is owned.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		// The products owned: nothing public adds to it.
		static List<string> owned = new List<string>();

		public static void purchaseProduct(string productId)
		{
			Debug.Log("[GoogleIAB] purchase " + productId);
			GoogleIABManager.Answer(() => GoogleIABManager.purchaseFailed("not paid"));
		}

		public static void queryInventory(string[] productIds)
		{
			Debug.Log("[GoogleIAB] query inventory: " + string.Join(",", productIds));
			List<string> found = new List<string>(Array.FindAll(productIds, owned.Contains));
			GoogleIABManager.Answer(() => GoogleIABManager.queryInventorySucceeded(found));
		}
	}

	public class GoogleIABManager : MonoBehaviour
	{
		// Never raised here: no purchase is paid.
#pragma warning disable 0067
		public static event Action<string> purchaseSucceededEvent;
#pragma warning restore 0067
		public static event Action<string> purchaseFailedEvent;
		public static event Action<List<string>> queryInventorySucceededEvent;

		static List<Action> answers = new List<Action>();
		static GoogleIABManager instance;

		// The native side answers on a later frame.
		internal static void Answer(Action answer)
		{
			if (instance == null)
			{
				instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			answers.Add(answer);
		}

		internal static void purchaseFailed(string error)
		{
			Debug.Log("[GoogleIAB] purchase failed: " + error);
			purchaseFailedEvent?.Invoke(error);
		}

		internal static void queryInventorySucceeded(List<string> ownedIds)
		{
			Debug.Log("[GoogleIAB] owned: " + string.Join(",", ownedIds));
			queryInventorySucceededEvent?.Invoke(ownedIds);
		}

		void Update()
		{
			Action[] due = answers.ToArray();
			answers.Clear();
			foreach (Action answer in due)
			{
				answer();
			}
		}
	}
}
