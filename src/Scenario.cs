using UnityEngine;

public class Scenario : MonoBehaviour {
	public Transform[] obstaclePointsLeft;
	public Transform[] obstaclePointsRight;
	public Transform leftBlockPoints;
	public Transform rightBlockPoints;
	public Transform roadTerrainPoint;
	public Transform connectionTerrainPoint;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
