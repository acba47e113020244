using UnityEngine;

/// <summary>
/// Static purchase flag, true until set otherwise.
/// </summary>
public class InAppsSettings : MonoBehaviour
{
	public static bool IsPurchasSuccessful = true;
}
