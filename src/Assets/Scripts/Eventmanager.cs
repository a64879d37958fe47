using UnityEngine;

// Class for playing the sounds of the game's events

public class Eventmanager : MonoBehaviour {

	[SerializeField] private AudioClip _landing; 											// Landing sound
	[SerializeField] private AudioClip _death; 												// Death sound
	[SerializeField] private AudioSource _music; 											// Background music
	private AudioSource _audioSource; 														// Audio Source

	/// <summary>
	/// Set up the audio source
	/// </summary>
	void Start () 
	{
		_audioSource = gameObject.AddComponent<AudioSource> ();
	}

	/// <summary>
	/// Play the landing sound (Called by PlayerController)
	/// </summary>
	public void landing ()
	{
		_audioSource.PlayOneShot (_landing);
	}

	/// <summary>
	/// Play the death sound (Called by PlayerController)
	/// </summary>
	public void deathSound ()
	{
		_audioSource.PlayOneShot (_death);
	}

	/// <summary>
	/// Stop the background music (Called by PlayerController)
	/// </summary>
	public void stopMusic ()
	{
		_music.Stop ();
	}
}
