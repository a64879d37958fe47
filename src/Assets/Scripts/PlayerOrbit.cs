using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

// Class for handling orbiting motion of the player

public class PlayerOrbit : MonoBehaviour {

	[SerializeField] private float _minX; 								// Minimum X rotation
	[SerializeField] private float _maxX; 								// Maximum X rotation
	[SerializeField] private float _minY; 								// Minimum Y rotation
	[SerializeField] private float _maxY; 								// Maximum Y rotation
	[SerializeField] private float _smoothing; 							// Sensitivity for mvoing the player (must not be lower than input range)
	[SerializeField] private float _positionalSmoothing; 				// Cover the gaps in motion (must not be lower than input range)
	private Transform _targetTransform; 								// Dragon transform
	private float _x; 													// X axis
	private float _y; 													// Y axis


    /// <summary>
    /// References to dragon's transform variable!!
    /// </summary>
	void Start ()
	{
		_targetTransform = GameObject.FindGameObjectWithTag ("Player").transform;
		_x = _targetTransform.eulerAngles.y;
		_y = _targetTransform.eulerAngles.x;
	}

	/// <summary>
	/// Motion Handler
	/// </summary>
	void Update ()
	{
		// This runs only while follow is enabled, which is the opposite case to PlayerController's
		// input handling.
		if (SmoothFollow._enableFollow) {
			if (CrossPlatformInputManager.GetAxis ("Horizontal") != 0 || CrossPlatformInputManager.GetAxis ("Vertical") != 0) {
				// Horizontal input adds yaw and vertical input adds pitch. For example, an axis
				// value of 1 with _smoothing 90 and deltaTime 0.02 adds 1.8 degrees.
				_x += CrossPlatformInputManager.GetAxis ("Horizontal") * _smoothing * Time.deltaTime;
				_y += CrossPlatformInputManager.GetAxis ("Vertical") * _smoothing * Time.deltaTime;

				_x = limitRotation (_x, _minX, _maxX);
				_y = limitRotation (_y, _minY, _maxY);

				// Euler takes pitch first and then yaw; roll is always 0.
				var rotation = Quaternion.Euler (_y, _x, 0.0f); 

				// t = deltaTime * _positionalSmoothing eases the rotation toward the target
				// instead of snapping to it.
				_targetTransform.rotation = Quaternion.Slerp (_targetTransform.rotation, rotation, Time.deltaTime * _positionalSmoothing);
			} else {
				// With no input, pitch and roll ease back to 0 and yaw is kept. _x and _y are then
				// re-synced so the next input starts from the current pose.
				var rotation = Quaternion.Euler (0.0f, _targetTransform.eulerAngles.y, 0.0f); 
				_targetTransform.rotation = Quaternion.Slerp (_targetTransform.rotation, rotation, Time.deltaTime * _positionalSmoothing);
				_x = _targetTransform.eulerAngles.y;
				_y = _targetTransform.eulerAngles.x;
			}
		}
	}

	/// <summary>
	/// Method to limit rotation
	/// </summary>
	float limitRotation(float _current, float _localMin, float _localMax)
	{
		// The angle is wrapped before clamping. For example, 200 becomes -160 and -400 becomes
		// -40.
		if (_current < -360f)
			_current += 360;

		if (_current > 180f)
			_current -= 360;

		return Mathf.Clamp (_current, _localMin, _localMax);
	}
}
