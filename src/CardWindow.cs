using UnityEngine;

/// <summary>
/// The menu's card window. ClearWindow takes it off the screen when another window opens.
/// </summary>
public class CardWindow : MonoBehaviour {
	public void ClearWindow () {
		gameObject.SetActive (false);
	}
}
