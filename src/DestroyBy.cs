/*
 * Destroys a GameObject under any enabled combination of three conditions: a fixed lifetime set in
 * Start, the object falling behind the main camera along z, or the game controller reporting game
 * over. DestroyNow does the same on demand. The target is objToDestroy when assigned, otherwise
 * the object carrying this component.
 */
using UnityEngine;

public class DestroyBy : MonoBehaviour {
	public bool byLifetime;
	public bool byCameraPosition;
	public bool atGameOver;
	public float lifetime;
	public float cameraPositionOffset;
	private GameController gameController;
	public GameObject objToDestroy;

	// Use this for initialization
	void Start () {
		if (byLifetime) {
			if (!objToDestroy) {
				Destroy (this.gameObject, lifetime);
			} else {
				Destroy (objToDestroy, lifetime);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// The controller is looked up by tag on the first Update and again on any frame where the
		// field is still null.
		if (gameController == null) {
			gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		}
		if (atGameOver && gameController.gameOver) {
			if (!objToDestroy) {
				Destroy (this.gameObject);
			} else {
				Destroy (objToDestroy);
			}
		}
		
		if (byCameraPosition) {
			// For example, an object at z 10 with offset 5 is destroyed once the camera's z passes
			// 15.
			if (this.transform.position.z + cameraPositionOffset < Camera.main.transform.position.z) {
				if (!objToDestroy) {
					Destroy (this.gameObject);
				} else {
					Destroy (objToDestroy);
				}
			}
		}
	}

	public void DestroyNow () {
		if (!objToDestroy) {
			Destroy (this.gameObject);
		} else {
			Destroy (objToDestroy);
		}
	}
}
