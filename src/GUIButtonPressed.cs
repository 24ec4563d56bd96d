/*
 * Tints the attached UI Image light cyan while pressed and back to white when released.
 */
using UnityEngine;

public class GUIButtonPressed :MonoBehaviour{
	public void onPresed(bool pressed)
	{
		if (pressed) {
			GetComponent<UnityEngine.UI.Image> ().color = new Color (0.5f, 0.8f, 0.8f);
		}
		else {
			GetComponent<UnityEngine.UI.Image> ().color = new Color (1.0f, 1.0f, 1.0f);
		}
	}
}
