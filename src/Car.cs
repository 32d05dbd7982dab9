using UnityEngine;

/// <summary>
/// The player's car. It remembers the last object it hit; an Obstacle it hits damages it, and one
/// that explodes shows its explosion there and destroys its objectToDestroy.
/// </summary>
public class Car : MonoBehaviour {
	public float health;
	public float currentSpeed;

	public GameObject rightNearMissAnchor;
	public GameObject leftNearMissAnchor;
	public Vector3 nearMissColliderScale;
	public ParticleSystem windParticles;

	public GameObject lastCollisionObject;

	void OnCollisionEnter (Collision collision) {
		lastCollisionObject = collision.gameObject;
		Obstacle obstacle = collision.gameObject.GetComponent<Obstacle> ();
		if (obstacle) {
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().TakeDamage (obstacle.damage);
			if (obstacle.explode) {
				Instantiate (obstacle.explosion, obstacle.transform.position, Quaternion.identity);
				Destroy (obstacle.objectToDestroy);
			}
		}
	}
}
