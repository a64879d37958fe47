using UnityEngine;

// Class for storing animatior property hashes

public class Hashes : MonoBehaviour {
	/// <summary>
	/// These are static, so one set of hashes serves every Animator.
	/// </summary>
	public static int _motionMagnitude; 			// Animator Hash for Motion Magnitude Property
	public static int _motionSpeed; 				// Animator Hash for Motion Speed Property
	public static int _altitudeIncrease;			// Animator Hash for Altitude Increase Property
	public static int _altitudeDecrease; 			// Animator Hash for Altitude Decrease Property
	public static int _flyMode; 					// Animator Hash for Fly Mode Property
	public static int _glide; 						// Animator Hash for Glide Property
	public static int _landingPostion; 				// Animator Hash for Landing Position Property
	public static int _falling; 					// Animator Hash for Falling Property
	public static int _death; 						// Animator Hash for Death Property
	public static int _fire; 						// Animator Hash for Fire property

	/// <summary>
	/// The hashes are filled in Start, and any script that reads them before this runs gets 0. Each
	/// string must match its animator parameter name exactly, including the underscore in
	/// "Motion_Speed".
	/// </summary>
	void Start () 
	{
		_motionMagnitude = Animator.StringToHash ("Motion Magnitude");
		_motionSpeed = Animator.StringToHash ("Motion_Speed");
		_altitudeIncrease = Animator.StringToHash ("Altitude Increase");
		_flyMode = Animator.StringToHash ("Fly Mode");
		_glide = Animator.StringToHash ("Glide");
		_altitudeDecrease = Animator.StringToHash ("Altitude Decrease");
		_landingPostion = Animator.StringToHash ("Landing Position");
		_falling = Animator.StringToHash ("Falling");
		_death = Animator.StringToHash ("Death");
		_fire = Animator.StringToHash ("Fire");
	}
}
