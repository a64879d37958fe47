using UnityEngine;

// Class for handling the damage an enemy takes from the dragon's fire balls

public class Damagehandler : MonoBehaviour {

	[SerializeField] private float _health; 												// Health points of the enemy
	[SerializeField] private float _damage; 												// Health points a fire ball takes

	/// <summary>
	/// Take a fire ball's damage, and score the kill when no health is left
	/// </summary>
	void OnCollisionEnter (Collision _other)
	{
		if (_other.gameObject.GetComponent<Fireballs> () == null)
			return;

		_health -= _damage;
		if (_health <= 0) {
			Gamemanager.Instance.incrementScore ();
			Gamemanager.Instance.checkHighScore ();
			Destroy (gameObject);
		}
	}
}
