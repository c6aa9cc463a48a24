/*
 * On start the renderer is hidden, then one encounter shows the object distanceToPlayer units
 * straight ahead of the main camera, fixed where it was placed, and hides it again after a random
 * time between minTimeInView and maxTimeInView seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour {

	private Transform cam;
	public float distanceToPlayer = 3f;
	public float minTimeInView = 1f;
	public float maxTimeInView = 1f;
	
	public void Spawn () {
		StartCoroutine(RandomEncounter());
	}
	
	void Start() {
		cam = Camera.main.transform;
		GetComponent<Renderer>().enabled = false;
		Spawn();
	}

	IEnumerator RandomEncounter () {
		GetComponent<Renderer>().enabled = true;
		Vector3 pos = cam.forward;
		pos *= distanceToPlayer;
		pos += cam.position;
		transform.position = pos;
		yield return new WaitForSeconds(UnityEngine.Random.Range(minTimeInView, maxTimeInView));
		GetComponent<Renderer>().enabled = false;
	}
}
