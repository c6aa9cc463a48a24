/*
 * Turns this object each frame to face the target's position.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {

	public GameObject target;

	void Start () {
		
	}
	
	void Update () {
		transform.LookAt(target.transform.position);
	}
}
