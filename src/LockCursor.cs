/*
 * Keypad Enter toggles the cursor lock and enables the parent's FirstPersonController only while
 * locked, so mouse look stops when the cursor is freed; the cursor is made visible in both states.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class LockCursor : MonoBehaviour {

	FirstPersonController controller;

	void Start () {
		controller = transform.parent.GetComponent<FirstPersonController>();
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.KeypadEnter)) {
			if (Cursor.lockState == CursorLockMode.Locked) {
				Debug.Log("Unlock");
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
				controller.enabled = false;
			} else {
				Debug.Log("Lock");
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.Locked;
				
				controller.enabled = true;
			}
		}
	}
}
