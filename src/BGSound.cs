/*
 * Starts its AudioSource looping at Start and re-reads GS.PlayerProgress.IsMusic every frame, so
 * turning music off or on mutes or unmutes the track without restarting it.
 */
using UnityEngine;

/// <summary>
/// The looping music, muted while the player has it off.
/// </summary>
public class BGSound : MonoBehaviour
{
	private static BGSound instance;

	public static BGSound Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<BGSound>();
				if (instance == null)
				{
					instance = new GameObject("BGSound").AddComponent<BGSound>();
				}
				if (instance.audio == null)
				{
					instance.gameObject.AddComponent<AudioSource>();
				}
			}
			return instance;
		}
	}

	void Start()
	{
		audio.loop = true;
		audio.mute = !GS.PlayerProgress.IsMusic;
		audio.Play();
	}

	void Update()
	{
		audio.mute = !GS.PlayerProgress.IsMusic;
	}
}
