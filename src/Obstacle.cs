using UnityEngine;

public class Obstacle : MonoBehaviour {
	public int damage;
	public bool explode;
	public GameObject explosion;
	public GameObject objectToDestroy;

	// Use this for initialization
	void Start () {
		this.GetComponent<Rigidbody> ().isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (Camera.main.transform.position.z + Camera.main.farClipPlane > this.transform.position.z && this.GetComponent<Rigidbody> ().isKinematic) {
			this.GetComponent<Rigidbody> ().isKinematic = false;
		}
	}
}
