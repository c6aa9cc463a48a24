/*
 * Rotates this object each frame by Spin degrees per second.
 */
using UnityEngine;

public class Spinner : MonoBehaviour {

	public Vector3 Spin;

	void Start () {
		
	}
	
	void Update () {
		transform.Rotate (Spin * Time.deltaTime);
	}
}
