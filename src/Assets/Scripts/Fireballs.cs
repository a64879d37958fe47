using UnityEngine;

// Class for the dragon's fire ball

public class Fireballs : MonoBehaviour {

	[SerializeField] private float _speed; 													// Flying speed
	public Vector3 _target; 																// Where to fly (Set by PlayerController)

	/// <summary>
	/// Fly toward the target, and go on arrival
	/// </summary>
	void Update () 
	{
		transform.position = Vector3.MoveTowards (transform.position, _target, _speed * Time.deltaTime);
		if (transform.position == _target)
			Destroy (gameObject);
	}
}
