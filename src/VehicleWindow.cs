using UnityEngine;

/// <summary>
/// The menu's vehicle window. ClearWindow takes it off the screen when another window opens.
/// </summary>
public class VehicleWindow : MonoBehaviour {
	public void ClearWindow () {
		gameObject.SetActive (false);
	}
}
