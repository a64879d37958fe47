using UnityEngine;

// Class for handling actions on collisions of the player

public class PlayerCollider : MonoBehaviour {

	[SerializeField] private string _tag; 													// Name of collider for player to sense
	[SerializeField] private float _totalHealth; 											// Total Health points for player <Will be increased when added positive health pickups>
	[SerializeField] private float _demageAmmount;											// Demage to deduct when flying ontop of fire zones
	private PlayerController _controller; 													// PlayerController Script and properties
	private bool _Death; 																	// Player Death
	private AudioSource _audio; 															// Audio Source
	[SerializeField] private AudioClip _audioSplash;										// Sound of splash when player ends up in the lake 
	private GameObject _gameManager; 														// Current game menu
	private RectTransform _healthBar; 
	private float _localHealth; 						 									// Health definitions and other properties	

    /// <summary>
    /// Obtaining references to components and setting up local health points
    /// </summary>
	void Start () 
	{
		// The scene must contain objects tagged "Dragon" and "Health" and an object named
		// "Gamemanager". Otherwise these lines throw.
		_controller = GameObject.FindGameObjectWithTag ("Dragon").GetComponent<PlayerController> ();
		_audio = this.gameObject.AddComponent<AudioSource> ();
		_gameManager = GameObject.Find ("Gamemanager").gameObject;
        _healthBar = GameObject.FindGameObjectWithTag("Health").GetComponent<RectTransform>();
		_localHealth = _totalHealth;
    }

	/// <summary>
	/// Demage the player when player touches the fire balls
	/// </summary>
	void OnCollisionEnter(Collision _other)
	{
		
		if (_other.gameObject.tag == "Enemy Shooting") {
			// For example, with a total of 100 and damage of 25, the bar scales to 0.75, 0.5 and
			// 0.25, and the fourth hit ends the game.
			_localHealth -= _demageAmmount;

			// At zero or below, the bar is left at its last scale.
			if (_localHealth <= 0)
				_gameManager.BroadcastMessage ("GameDecision");
			else
				_healthBar.localScale = new Vector3(_localHealth/_totalHealth , 1, 1);
		}

        
    }

	void healthManager()
	{
		
	}

    /// <remarks>
    /// Landing and death scenarios. (Death is handled by 'on collision enter')
    /// </remarks>
	public void OnCollisionStay(Collision _other)
	{
		// Touching the landing surface only counts while the controller is in the falling state.
		if (_other.gameObject.tag == _tag && _controller._getFalling) {
			_controller.fallingHandler ();
		}

		if (_other.gameObject.tag == "Surface Over") {
			if (_controller._getFlyMode || _controller._getGlideMode) {
				// _Death makes sure this path and the trigger path each broadcast GameDecision
				// only once between them.
				if (!_Death) 
				{
					_Death = true;
					_controller.deathState ();
					_gameManager.BroadcastMessage ("GameDecision");
					_controller.stopSounds ();
				}
			}
		}
	}

	/// <summary>
	/// Play a splash sound when falling in the lake.
	/// </summary>
	public void OnTriggerEnter(Collider _other)
	{
		// This uses the same tag as the collision path, but it plays the splash sound and does not
		// stop the music.
		if (!_Death && _other.gameObject.tag == "Surface Over") {
			_Death = true;
			_controller.deathState ();
			_audio.PlayOneShot (_audioSplash);
			_gameManager.BroadcastMessage ("GameDecision");
		}			
	}
}
