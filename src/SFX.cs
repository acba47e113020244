/*
 * Plays effects by index on one AudioSource. AudioPlaySFX swaps in Clips[index] and restarts
 * playback, and the mute flag follows IsSFX every frame and at each play.
 */
using UnityEngine;

/// <summary>
/// Sound effects, muted while the player has them off.
/// </summary>
public class SFX : MonoBehaviour
{
	public AudioClip[] Clips;

	private static SFX instance;

	public static SFX Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<SFX>();
				if (instance == null)
				{
					instance = new GameObject("SFX").AddComponent<SFX>();
				}
				if (instance.audio == null)
				{
					instance.gameObject.AddComponent<AudioSource>();
				}
			}
			return instance;
		}
	}

	void Update()
	{
		audio.mute = !GS.PlayerProgress.IsSFX;
	}

	public void AudioPlaySFX(int index)
	{
		audio.mute = !GS.PlayerProgress.IsSFX;
		// index must lie within Clips, which is 0 to 6 with BuildStart's seven clips.
		audio.clip = Clips[index];
		audio.Play();
	}
}
