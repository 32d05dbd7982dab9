/*
 * A trigger volume that rides on one side of the player's car and reports near misses to the game
 * controller. Update finds the car and controller by tag until both are set. On the first frame a
 * car is found, it copies the car's collider scale, reparents itself to the anchor matching side
 * and zeroes its local position, and attachCount stops this from repeating.
 */
using UnityEngine;
using UnityEngine.UI;

public class NearMissController : MonoBehaviour {

	public int nearMissScore;
	public string side;

	public Transform nearMissParent;

	private Car car = null;
	private int attachCount;
	private GameController gameController = null;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!car) {
			car = GameObject.FindGameObjectWithTag ("Player").GetComponent<Car> ();
		}

		if (!gameController) {
			gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		}

		if (car && attachCount == 0) {
			this.transform.localScale = GameObject.FindGameObjectWithTag ("Player").GetComponent<Car> ().nearMissColliderScale;
			if (side == "RIGHT") {
				this.transform.parent = GameObject.FindGameObjectWithTag ("Player").GetComponent<Car> ().rightNearMissAnchor.transform;
			}
			if (side == "LEFT") {
				this.transform.parent = GameObject.FindGameObjectWithTag ("Player").GetComponent<Car> ().leftNearMissAnchor.transform;
			}
			this.transform.localPosition = Vector3.zero;
			attachCount = attachCount + 1;
		}
	}

	/// <summary>
	/// A traffic, pedestrian or obstacle object leaving the trigger scores unless it is the car's
	/// last collision object. The mode string is built from side, so only "LEFT" or "RIGHT" match
	/// AddScore's near-miss branches.
	/// </summary>
	void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "Traffic" || other.gameObject.tag == "Pedestrian" || other.gameObject.tag == "Obstacle") {
			if (car.lastCollisionObject != other.gameObject || car.lastCollisionObject == null) {
				gameController.AddScore (nearMissScore, "NEAR MISS " + side);
			}
		}
	}
}
