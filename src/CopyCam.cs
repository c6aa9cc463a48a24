/*
 * Every frame copies a target's position and/or rotation onto this object's local transform; the
 * WorldSpace flags only choose whether the target's world or local value is read, so world values
 * match only when this object's parent is untransformed.
 */
using UnityEngine;

public class CopyCam : MonoBehaviour {

	public GameObject target;
	public bool copyRotation;
	public bool targetRotationInWorldSpace;
	public bool copyPosition;
	public bool targetPositionInWorldSpace;

	void Update() {
		if(copyPosition) {
			Vector3 position;
			if(targetPositionInWorldSpace) {
				position = target.transform.position;
			} else {
				position = target.transform.localPosition;
			}
			transform.localPosition = position;
		}
		if(copyRotation) {
			Quaternion rotation;
			if(targetRotationInWorldSpace) {
				rotation = target.transform.rotation;
			} else {
				rotation = target.transform.localRotation;
			}
			transform.localRotation = rotation;
		}
	}
}
