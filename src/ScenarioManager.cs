using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The zombies the waves draw from; GameController.NextWave adds the special ones.
/// </summary>
public class ScenarioManager : MonoBehaviour {
	public List<GameObject> zombies = new List<GameObject> ();
	public GameObject[] specialZombies;
}
