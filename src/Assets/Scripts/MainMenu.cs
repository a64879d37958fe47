using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Class for managing the Main Menu

public class MainMenu : MonoBehaviour {

	[SerializeField] private AudioClip _click; 												// Click sound
	[SerializeField] private GameObject _loading; 											// Loading Text
	[SerializeField] private Sprite[] _soundImages; 										// Sound image
	[SerializeField] private Image _soundImage; 											// Sound image location
	private AudioSource _audio; 															// Audio Source


	/// <summary>
	/// Show banner ad for Main menu
	/// </summary>
	void Awake()
	{
		AdmobScript.BannerTC ();
        Screen.SetResolution(1280, 720, true);
    }

	/// <summary>
	/// Setup the audio and sound settings
	/// </summary>
	void Start () 
	{
		// timeScale outlives scene loads, so it is set to 1 in case a paused game left it at 0.
		Time.timeScale = 1.0f;
		_audio = this.gameObject.AddComponent<AudioSource> ();
		defaultSoundSettings ();	
	}

	/// <summary>
	/// Set the default sound
	/// </summary>
	void defaultSoundSettings()
	{
		// "Sound" holds 0 or 1 and is used both as a sprite index and as the volume. _soundImages
		// needs two entries: index 0 for muted and index 1 for on.
		_soundImage.sprite = _soundImages [PlayerPrefs.GetInt ("Sound", 1)];
		AudioListener.volume = PlayerPrefs.GetInt ("Sound", 1);
	}

	/// <summary>
	/// Go to the game level
	/// </summary>
	public void OnPlay()
	{
		_audio.PlayOneShot (_click);
		_loading.SetActive (true);
		SceneManager.LoadScene ("Gameplay");
	}

	/// <summary>
	/// Handle sond settings
	/// </summary>
	public void OnSound()
	{
		_audio.PlayOneShot (_click);
		// This toggles between 0 and 1. Since the default is 1, the first press mutes.
		PlayerPrefs.SetInt("Sound", PlayerPrefs.GetInt ("Sound", 1) == 1 ? 0 : 1);
		defaultSoundSettings ();
	}

	/// <summary>
	/// Go to URL for Google Play Store		
	/// </summary>
	public void MoreGames()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample%20Developer&hl=en");
	}

	/// <summary>
	/// Exit the game
	/// </summary>
	public void Exit()
	{
		Application.Quit ();
    }
}
