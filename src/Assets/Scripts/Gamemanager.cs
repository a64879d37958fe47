using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

// Class for managing the Gameplay

public class Gamemanager : MonoBehaviour {

	[SerializeField] private AudioClip _click; 												// Click sound
	[SerializeField] private Transform _dialogs; 											// Game Dialog Panel
	[SerializeField] private AudioMixerSnapshot[] _snapShotsEnvironment; 					// Environment audio snapshots
	[SerializeField] private AudioMixerSnapshot[] _snapShotsPlayer; 						// Player audio snapshots
	[SerializeField] private GameObject _helpDialog; 										// Game help dialog
	private AudioSource _audioSource; 
	private bool _gameDecision; 															// Is the Game Over screen active
	private Eventmanager _eventManager;														// Event Manager
	private GameObject _player; 															// Player game object
	public int gameScore; 																	// Score
	public static int Highscore;  															// High Sore
	public Text score; 																		// Score display
	public Text HighScoreTxt; 																// High score display
	public Text FinalScore; 																// Final score display
	public static bool _playerDeath = false;												// Is the player dead
	private static Gamemanager _instance; 													// Singleton object
	public static Gamemanager Instance { get { return _instance; } }						// Get the singleton object

	/// <summary>
	/// Reset the score to 0 and check if there is a new high score
	/// </summary>
	void Awake () {
			// Awake runs before Start, so this check uses the static Highscore as it stands, which
			// is the value left from an earlier load or 0. Start then reloads it from PlayerPrefs.
			gameScore = 0;
			score.text = "0";
			checkHighScore ();
            Screen.SetResolution(1280, 720, true);
    }
	
	/// <summary>
	/// Obtain the singleton object, reset game state, set up audio, the help dialog and the banner ad
	/// </summary>
	void Start () {
		// The instance is set in Start, not Awake, so Instance stays null for other scripts until
		// this Start has run.
		_instance = this; 
		Highscore = PlayerPrefs.GetInt ("highscorePos");
		HighScoreTxt.text = Highscore.ToString ();
		_playerDeath = false;
		_player = GameObject.FindGameObjectWithTag ("Player Container");
		// Snapshot index 1 is the playing mix and index 0 is the paused mix, as OnPause and
		// OnResume show. Both arrays need at least two entries.
		_snapShotsEnvironment [1].TransitionTo (0.01f);
		_snapShotsPlayer [1].TransitionTo (0.01f);
		_audioSource = gameObject.AddComponent<AudioSource>();
		_eventManager = gameObject.GetComponent<Eventmanager> ();
		// "Help" defaults to 0, so the help dialog shows only on the first game. Setting it to 1
		// keeps it hidden on every later load.
		_helpDialog.SetActive (PlayerPrefs.GetInt ("Help", 0) == 0);
		PlayerPrefs.SetInt ("Help", 1);
		AdmobScript.BannerBC();
	}

	/// <summary>
	/// Save the high score 
	/// </summary>
	void finalScoreDisplay()
	{
		PlayerPrefs.SetInt ("highscorePos", Highscore);
		FinalScore.text = gameScore.ToString ();
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Check if a new high score has been set
	/// </summary>
	public void checkHighScore()
	{
		// The high score only ever goes up. The value is written to PlayerPrefs here but only
		// saved to disk by finalScoreDisplay.
		if (gameScore > Highscore)
        {
			Highscore = gameScore;
			PlayerPrefs.SetInt("highscorePos", Highscore);
        }

        HighScoreTxt.text = Highscore.ToString();
    }

	/// <summary>
	/// Increment the score (Called by Damagehandler)
	/// </summary>
	public void incrementScore()
	{
		// Each call adds 5; for example, four hits give 20. The high score changes only when
		// checkHighScore runs.
		gameScore += 5;
		score.text = gameScore.ToString ();
	} 

    /// <summary>
    /// PlayerCollider reaches this by name through BroadcastMessage, so renaming it breaks the call
    /// without a compile error.
    /// </summary>
    public void GameDecision()
    {
        _player.SetActive(false);
        _playerDeath = true;
        _gameDecision = true;
        _dialogs.gameObject.SetActive(true);
        AdmobScript.Hidee();
        AdmobScript.instance.showInterstitial();
        // Child 1 of the dialog panel is the game-over screen and child 0 is the pause screen, so
        // their order in the hierarchy matters.
        _dialogs.transform.GetChild(1).gameObject.SetActive(true);
        finalScoreDisplay();
    }

    /// <summary>
    /// Restart the game
    /// </summary>
    public void OnRestart()
	{
		// Time.timeScale is global and outlives scene loads, so it is reset here after a pause
		// left it at 0.
		Time.timeScale = 1.0f;
		_audioSource.PlayOneShot (_click);
		FinalScore.text = "0";
		// LoadScene finishes at the end of the frame, so the lines after it still run in the
		// current scene.
		SceneManager.LoadScene ("GamePlay");
		AdmobScript.instance.showInterstitial();
	}

	/// <summary>
	/// Resume the game (Called by Pause button)
	/// </summary>
	public void OnResume()
	{

		_audioSource.PlayOneShot (_click);
		Time.timeScale = 1.0f;
		_dialogs.gameObject.SetActive (false);
		_dialogs.transform.GetChild(0).gameObject.SetActive (false);
		_snapShotsEnvironment [1].TransitionTo (0.01f);
		_snapShotsPlayer [1].TransitionTo (0.01f);
	}

	/// <summary>
	/// Pause the game (Called by Pause Button)
	/// </summary>
	public void OnPause()
	{
		// With timeScale at 0, deltaTime is 0, so all deltaTime-driven motion stops while Update
		// keeps running.
		Time.timeScale = 0.0f;
		UnityAdsHelper.ShowAd();
		_audioSource.PlayOneShot (_click);
		_dialogs.gameObject.SetActive (true);
		_dialogs.transform.GetChild(0).gameObject.SetActive (true);
		_snapShotsEnvironment [0].TransitionTo (0.01f);
		_snapShotsPlayer [0].TransitionTo (0.01f);
	}

	/// <summary>
	/// Go to main menu
	/// </summary>
	public void OnMainMenu()
	{
		Time.timeScale = 1.0f;
		_audioSource.PlayOneShot (_click);
		UnityAdsHelper.ShowAd();
		SceneManager.LoadScene ("Main Menu");
	}

	/// <summary>
	/// Show help dialog
	/// </summary>
	public void OnHelp()
	{
		_helpDialog.SetActive (true);
	}

	/// <summary>
	/// Hide help dialog
	/// </summary>
	public void OnHelpClick()
	{
		_helpDialog.SetActive (false);
	}
}
