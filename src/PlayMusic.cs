using UnityEngine;

/// <summary>
/// Plays one of its tracks on the AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlayMusic : MonoBehaviour
{
	public static PlayMusic instance;

	public AudioClip[] tracks;

	private AudioSource source;

	void Awake()
	{
		// Set in Awake, so the challenge managers find it in their Start.
		instance = this;
		source = GetComponent<AudioSource>();
	}

	public void PlaySelectedMusic(int index)
	{
		source.clip = tracks[index];
		source.Play();
	}
}
