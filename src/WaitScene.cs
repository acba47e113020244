using UnityEngine;

/// <summary>
/// The wait scene's script: goes on to GS.NextScene.
/// </summary>
public class WaitScene : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevel(GS.NextScene);
	}
}
