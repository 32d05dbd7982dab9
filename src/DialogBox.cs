using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shops' confirm and more-funds dialog. Yes calls DialogBoxTrue and No DialogBoxFalse on the
/// component that opened it, Ok only closes; each closes the box and hides its four option objects.
/// </summary>
public class DialogBox : MonoBehaviour {
	public Text title;
	public Text description;

	public GameObject yesObj;
	public GameObject noObj;
	public GameObject okObj;
	public GameObject moreFundsObj;

	public Component componentRecieved;

	public void YesButton () {
		componentRecieved.SendMessage ("DialogBoxTrue");
		Close ();
	}

	public void NoButton () {
		componentRecieved.SendMessage ("DialogBoxFalse");
		Close ();
	}

	public void OkButton () {
		Close ();
	}

	void Close () {
		yesObj.SetActive (false);
		noObj.SetActive (false);
		okObj.SetActive (false);
		moreFundsObj.SetActive (false);
		gameObject.SetActive (false);
	}
}
