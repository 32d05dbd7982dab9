using UnityEngine;

/// <summary>
/// The score marker's text effect; GameController raises startAlpha in high speed.
/// </summary>
public class TextEffects : MonoBehaviour {
	public float startAlpha;
}
