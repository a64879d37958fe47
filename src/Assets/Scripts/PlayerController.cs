using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

/// <summary>
/// Class for controlling the player's behaviour
/// </summary>

public class PlayerController : MonoBehaviour {

    [SerializeField] private int _smoothMotionIncrease; 											// Speed up motion increase
	[SerializeField] private int _smoothMotionDecrease; 											// Slow down motion increase
	[SerializeField] private Transform _rayCastPoint; 												// RayCast position
	[SerializeField] private float _fallingDistance;												// Distance for transition of Falling to Landing state
    [SerializeField] private GameObject _dragonFire; 												// Fire ball game object
	[SerializeField] private AudioClip _dragonFireSound;											// Dragon fire SFX
    [SerializeField] private Transform _fireballShootingPosition;									// Dragon fireball location
	public float walkSpeed; 																		// Walking speed of dragon
	public float flySpeed; 																			// Flying speed of dragon
	public float glideSpeed; 																		// Gliding speed of dragon
	private Animator _animator; 																	// Dragon's animator
	private Transform _mainCamera; 																	// Camera for Input manager
	private Transform _player; 																		// Dragon GameObject
	private Rigidbody _rigidBody; 																	// Dragon's rigidbody
	private RaycastHit _hit; 																		// Current surface hit
	private Eventmanager _eventManager; 															// Event Manager
	private AudioSource _audioSource; 																// Audio Source
	private RaycastHit _hitInfo;																	// For mouse cursor following enemy - 
	private Camera _localmainCamera; 																// Camera for raycast casting	
	private bool _fireStatus;																		// Fire effect active or inactive


    // Setup the player environment to contain references to important objects and to enable the dragon's controls. 
	void Start ()
	{
		_localmainCamera = Camera.main;
		_eventManager = GameObject.Find ("Gamemanager").GetComponent<Eventmanager> ();
		_animator = GetComponent<Animator> ();
		_mainCamera = Camera.main.transform;
		_player = transform.parent;
		_rigidBody = GameObject.FindGameObjectWithTag ("Player Container").GetComponent<Rigidbody> ();
		_audioSource = gameObject.GetComponent<AudioSource> ();
		SmoothFollow._enableFollow = true;
	}

	/// <summary>
	/// Motion and rotation input apply only while SmoothFollow._enableFollow is false. While it is
	/// true, PlayerOrbit uses the same axes for orbiting. Start sets it to true.
	/// </summary>
	void Update ()
	{
		//Controls the motion and flight
		if(!SmoothFollow._enableFollow)
			handleInputMotion ();

		//Controls the rotation
		if(!SmoothFollow._enableFollow)
			handleInputRotation ();

		//Calculates the altitude
		calculateAltitude ();

		localRayCasting ();
	}

	public void localRayCasting()
	{
		if (Input.GetMouseButtonDown (0))
		{
			RaycastHit hit = new RaycastHit ();
			Ray ray = _localmainCamera.ScreenPointToRay (Input.mousePosition);
			// _fireStatus blocks a new target and a new fire trigger until Fire clears it.
			if (Physics.Raycast (ray, out hit) && hit.transform.gameObject.tag == "Enemy" && !_fireStatus) {
				_hitInfo = hit;
				_animator.SetTrigger (Hashes._fire); // sets dragon firing animation when tapped.
                _fireStatus = true;
			}
		}
	}

	/// <summary>
	/// Calculate the Altitude using RayCasting
	/// </summary>
	void calculateAltitude()
	{
        // Calculate the distance for the dragon from the terrain
        if (Physics.Raycast (_rayCastPoint.position, -transform.up, out _hit) && _getFalling && _hit.distance <= _fallingDistance)
			fallingHandler();
	}

	/// <summary>
	/// Handle the falling state
	/// </summary>
	public void fallingHandler()
	{
		// Clearing falling first stops calculateAltitude and the descent in OnAnimatorMove from
		// triggering the landing again.
		_getFalling = false;
		_eventManager.landing ();
		_animator.SetTrigger (Hashes._landingPostion);
	}
	
	/// <summary>
	/// Handle Death State by applying gravity
	/// </summary>
	public void deathState()
	{
		_animator.SetTrigger (Hashes._death);
		_eventManager.deathSound ();
		// Gravity is turned on for the container's Rigidbody so the dead dragon drops.
		_rigidBody.useGravity = true;
	}

	/// <summary>
	/// Handle the walk, fly and glide modes based on VectorToScreen Magnitude
	/// </summary>
	void handleInputMotion () 
	{
		if (new Vector2 (CrossPlatformInputManager.GetAxis ("Horizontal"), CrossPlatformInputManager.GetAxis ("Vertical")).magnitude != 0) {
			// This eases toward 1 by the fraction _smoothMotionIncrease * deltaTime. For example,
			// from 0 with a rate of 5 and deltaTime 0.02, it gives 0.1. Lerp clamps t, and Clamp
			// also bounds the stored start value.
			float interpolateMagnitudeIncrease = Mathf.Clamp(Mathf.Lerp (_animator.GetFloat (Hashes._motionMagnitude), 1, _smoothMotionIncrease * Time.deltaTime),0,1);
			_animator.SetFloat (Hashes._motionMagnitude, interpolateMagnitudeIncrease);
		} else {
			float interpolateMagnitudeDecrease = Mathf.Clamp(Mathf.Lerp (_animator.GetFloat (Hashes._motionMagnitude), 0, _smoothMotionDecrease * Time.deltaTime),0,1);
			_animator.SetFloat (Hashes._motionMagnitude, interpolateMagnitudeDecrease);
		}
	}

	/// <summary>
	/// Handle the Rotation Logic
	/// </summary>
	void handleInputRotation()
	{
		// Rotation changes only while there is input, so the facing is kept when the stick is
		// released.
		if (CrossPlatformInputManager.GetAxis ("Vertical") != 0 || CrossPlatformInputManager.GetAxis ("Horizontal") != 0f) {
			Vector3 motionVector = new Vector3 (CrossPlatformInputManager.GetAxis ("Horizontal"), 0, CrossPlatformInputManager.GetAxis ("Vertical"));
			motionVector = _mainCamera.TransformDirection (motionVector);
			// The direction is flattened to the horizontal plane so the dragon only yaws, even
			// when the camera is tilted.
			var direction = Quaternion.LookRotation (new Vector3 (motionVector.x, 0, motionVector.z), Vector3.up);
			_player.localRotation = direction;
		}
	}

	/// <summary>
	/// Handling Motion
	/// </summary>
	void OnAnimatorMove()
	{
		//---------------------------------------------------------------------------------------------------> This block controls the Walk Animation
		if (!_animator.GetBool (Hashes._flyMode)) 
		{
			// Because OnAnimatorMove is defined, the Animator no longer applies root motion
			// itself, and every move is done here. For example, a Motion Speed of 0.5, walkSpeed 4
			// and deltaTime 0.02 gives 0.04 units per frame.
			var movement = _player.localPosition;
			movement += _player.forward * _animator.GetFloat (Hashes._motionSpeed) * Time.deltaTime * walkSpeed;
			_player.localPosition = movement;
		}
		//-----------------------------------------------------------------------------------------------------

		//----------------------------------------------------------------------------------------------------> This block controls the upard 
		// movement of the player in fly mode and lifts the player while walking 
		if (_getAirModeState) 
		{
			var movement = _player.localPosition;
			// The dragon rises only while layer 0 is in the "Air Mode" state.
			movement += _player.up * _animator.GetFloat (Hashes._altitudeIncrease) * Time.deltaTime;
			_player.localPosition = movement;
		}
		//-----------------------------------------------------------------------------------------------------

		//----------------------------------------------------------------------------------------------------->This block controls the acctual 
		// flight and the gliding of the player
		if (!SmoothFollow._enableFollow) {
            if(_animator.GetBool(Hashes._flyMode)) {
				// Forward flight needs input and is skipped while still in the "Air Mode" state.
				if (new Vector2 (CrossPlatformInputManager.GetAxis ("Horizontal"), CrossPlatformInputManager.GetAxis ("Vertical")).magnitude != 0 && !_getAirModeState) {
					_rigidBody.isKinematic = false;
					var movementFwd = _player.localPosition;
					movementFwd += _player.forward * _animator.GetFloat (Hashes._motionSpeed) * Time.deltaTime * flySpeed;
					_player.localPosition = movementFwd;
				} 
			}
		} else {
			// This runs whenever follow is enabled and moves forward at glideSpeed whatever the
			// fly mode is.
			var movement = _player.localPosition;
			movement += _player.forward * _animator.GetFloat (Hashes._motionSpeed) * Time.deltaTime * glideSpeed;
			_player.localPosition = movement;
		}
		//-----------------------------------------------------------------------------------------------------

		//-----------------------------------------------------------------------------------------------------> This block controls the falling of 
		// the dragon when it appoaches a new surface
		if (_getFalling) 
		{
			var movementDec = _player.localPosition;
			movementDec += -_player.up * _animator.GetFloat (Hashes._altitudeDecrease) * Time.deltaTime;
			_player.localPosition = movementDec;
		}
        //------------------------------------------------------------------------------------------------------
    }


	public void Fire()
	{
		_audioSource.PlayOneShot (_dragonFireSound);
		GameObject _localFire = Instantiate (_dragonFire, _fireballShootingPosition.transform.position, Quaternion.identity) as GameObject;
		// The fireball aims at the stored enemy's transform position as it is when Fire runs, not
		// as it was when clicked.
		_localFire.GetComponent<Fireballs> ()._target = _hitInfo.transform.position;
		_fireStatus = false;
	}

	/// <summary>
	/// Get the Air Mode State
	/// </summary>
	public bool _getAirModeState
	{
		// This checks the state name on animator layer 0 only.
		get{ return _animator.GetCurrentAnimatorStateInfo (0).IsName ("Air Mode"); }
	}

	/// <summary>
	/// Get the Falling State
	/// </summary>
	public bool _getFalling
	{
		get {return _animator.GetBool (Hashes._falling);}
		set {_animator.SetBool (Hashes._falling, value);}
	}

	/// <summary>
	/// Get the Fly Mode If Active
	/// </summary>
	public bool _getFlyMode
	{
		get {return _animator.GetBool (Hashes._flyMode);}
	}

	/// <summary>
	/// Gets the Glide Mode If Active
	/// </summary>
	public bool _getGlideMode
	{
		get{ return _animator.GetBool (Hashes._glide);}
	}

	public void stopSounds()
	{
		_eventManager.stopMusic ();
	}
}
