/*
 * Teleports an enemy around the player: Update counts down a random tick, then either resets it
 * home while banished or rolls for banish, charge or follow and blinks it to a random spot near
 * the camera. The Charge, Follow and Rewind flags each start a coroutine that keeps blinking over
 * later frames, and several may run at once. Each landing spot, found by a horizontal raycast plus
 * a vertical snap to floor or ceiling, is pushed onto pastPositions for BlinkRewind to pop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blinkbeast : MonoBehaviour {

	public Camera PlayerCamera;
	public float tickMin = 0.5f;
	public float tickMax = 10f;
	public float banishChance = 0.01f;
	public float restoreChance = 0.05f;
	public float startFollowChance = 0.1f;
	public float startChargeChance = 0.1f;
	public float minDistanceFromWalls = 1f;
	public float minDistanceFromPlayer = 1f;
	public float maxDistanceFromPlayer = 20f;
	public int chargeMinSteps = 2;
	public int chargeMaxSteps = 7;
	public float chargeMinWait = 0.5f;
	public float chargeMaxWait = 1f;
	public bool chargeEndBehind = true;
	public float followMinDistance = 4f;
	public float followMaxDistance = 10f;
	public float followMinDuration = 5f;
	public float followMaxDuration = 40f;
	public float followMaxWait = 2f;

	private float timeToNextTick;
	private Vector3 homePosition;
	List<Vector3> pastPositions = new List<Vector3>();
	public float followMinWait;
	private Collider boxCollider;

	public bool CeilingWalk;
	public bool Banished;
	public bool Charge;
	public bool Follow;
	public bool Rewind;

	void Start() {
		boxCollider = GetComponent<Collider>();
		homePosition = transform.position;
		timeToNextTick = UnityEngine.Random.Range(tickMin, tickMax);
	}

	// Update is called once per frame
	void Update () {
		timeToNextTick -= Time.deltaTime;
		if (timeToNextTick < 0f) {
			timeToNextTick = UnityEngine.Random.Range(tickMin, tickMax);
			// While banished, the beast is reset to its start point every tick and gets a
			// restoreChance roll; on the tick it is restored it does not blink.
			if(Banished) {
				Banish();
				if(UnityEngine.Random.Range(0f,1f) < restoreChance) {
					Banished = false;
				}
			} else {
				// The rolls are chained, so with defaults a tick charges with chance 0.99 × 0.1 =
				// 0.099 and follows with 0.99 × 0.9 × 0.1 ≈ 0.089.
				if(UnityEngine.Random.Range(0f,1f) < banishChance) {
					Banished = true;
				} else if(UnityEngine.Random.Range(0f,1f) < startChargeChance) {
					Charge = true;
				} else if(UnityEngine.Random.Range(0f,1f) < startFollowChance) {
					Follow = true;
				}
				// This blink also runs on the tick that sets Banished, so the beast is sent home
				// only on the next tick.
				BlinkToVicinity(UnityEngine.Random.Range(-Mathf.PI, Mathf.PI), minDistanceFromWalls, minDistanceFromPlayer, maxDistanceFromPlayer, CeilingWalk);
			}
		}
		// Each flag is a one-shot trigger that is cleared as its coroutine starts; nothing in this
		// class sets Rewind to true.
		if(Charge) {
			Charge = false;
			// Integer Random.Range excludes its max, so the defaults give 2 to 6 steps.
			StartCoroutine(ZenosParadoxApproach(UnityEngine.Random.Range(chargeMinSteps, chargeMaxSteps), chargeMinWait, chargeMaxWait, chargeEndBehind));
		}
		if(Follow) {
			Follow = false;
			StartCoroutine(FollowAtDistance(UnityEngine.Random.Range(followMinDuration, followMaxDuration), followMinDistance, followMaxDistance, followMinWait, followMaxWait));
		}
		if(Rewind) {
			Rewind = false;
			StartCoroutine(FreakoutRewind(20, 1, 3, 0f, 0.5f));
		}
	}

	IEnumerator ZenosParadoxApproach(int steps, float minWait, float maxWait, bool lastBlinkBehind) {
		float waitLeft = 0f;
		for(int i = 0; i < steps; i++) {
			// Each step lands at about half the current distance, e.g. 16 → 8 → 4 → 2 → 1, with
			// the last step clamped by the minimum of 1; a failed step leaves the beast in place.
			BlinkTowards(Vector3.Distance(transform.position, PlayerCamera.transform.position)/2f, CeilingWalk, 1f, 1f);
			waitLeft = UnityEngine.Random.Range(minWait, maxWait);
			while(waitLeft > 0f) {
				waitLeft -= Time.deltaTime;
				yield return null;
			}
		}

		if(lastBlinkBehind) {
			// A negative distance flips the ray, so the final blink lands at half the distance on
			// the opposite side of the camera.
			BlinkTowards(-Vector3.Distance(transform.position, PlayerCamera.transform.position)/2f, CeilingWalk, 1f, 1f);
		}
	}

	IEnumerator FollowAtDistance(float duration, float minDistance, float maxDistance, float minWait, float maxWait) {
		// Enemy will blink to a distance from player when not within it, every random time
		float waitLeft = UnityEngine.Random.Range(minWait, maxWait);
		for(float durationLeft = duration; durationLeft > 0f; ) {
			float distance = Vector3.Distance(transform.position, PlayerCamera.transform.position);
			// The wait counts down only while the beast is outside the band, so inside it the
			// beast stays put; each blink aims at a random distance within the band.
			if(distance < minDistance || distance > maxDistance) {
				waitLeft -= Time.deltaTime;
				if(waitLeft < 0f) {
					waitLeft = UnityEngine.Random.Range(minWait, maxWait);
					BlinkTowards(UnityEngine.Random.Range(minDistance, maxDistance), CeilingWalk, 1f, 1f);
				}
			}
			durationLeft -= Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// A wait shorter than a frame makes the loop blink again in the same frame, so several rewinds
	/// can happen at once.
	/// </summary>
	IEnumerator FreakoutRewind(int blinks, int minRewind, int maxRewind, float minWait, float maxWait) {
		for(int i = 0; i < blinks; i++) {
			float waitLeft = UnityEngine.Random.Range(minWait, maxWait);
			while(waitLeft > 0f) {
				waitLeft -= Time.deltaTime;
				if(waitLeft < 0f) {
					BlinkRewind(UnityEngine.Random.Range(minRewind,maxRewind));
				} else {
					yield return null;
				}
			}
		}
	}

	void Banish() {
		transform.position = homePosition;
		pastPositions.Add(transform.position);
	}

	bool BlinkToVicinity(float angle, float minDistanceFromWalls, float minDistanceFromPlayer, float maxDistanceFromPlayer, bool snapUp=false) {
		Vector3 forward = PlayerCamera.transform.forward;
		forward.Scale(new Vector3(1f,0f,1f));
		Vector3 right = PlayerCamera.transform.right;
		right.Scale(new Vector3(1f,0f,1f));
		Vector3 dir = forward * Mathf.Cos(angle) + right * Mathf.Sin(angle);
		Ray ray = new Ray(PlayerCamera.transform.position, dir);
		// With the beast's own collider off, hits[0] after sorting is the nearest other surface;
		// with no hit at all, nothing moves and the method returns false.
		boxCollider.enabled = false;
		RaycastHit[] hits = Physics.RaycastAll(ray);
		boxCollider.enabled = true;
		System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		if(hits.Length > 0) {
			// A wall closer than minDistanceFromPlayer plus the margin makes the far point nearer
			// than the near point.
			Vector3 maxDistancePoint = ray.origin + ray.direction.normalized * Mathf.Min(maxDistanceFromPlayer, hits[0].distance-minDistanceFromWalls);
			Vector3 minDistancePoint = ray.origin + ray.direction.normalized * minDistanceFromPlayer;
			// Example: a wall at 12, a wall margin of 1 and a max of 20 put the far point at 11,
			// so with a min of 1 the spot is uniform between 1 and 11.
			Vector3 blinkOrigin = Vector3.Lerp(minDistancePoint, maxDistancePoint, UnityEngine.Random.Range(0f,1f));
			Ray blinkRay = new Ray(blinkOrigin, snapUp ? Vector3.up : Vector3.down);
			RaycastHit blinkHit;
			// The vertical cast of up to 100 units snaps to the ceiling or the floor, and the
			// half-height offset rests the collider against that surface.
			if(Physics.Raycast(blinkRay, out blinkHit, 100f)) {
				if(snapUp) {
					transform.position = blinkHit.point - new Vector3(0f, boxCollider.bounds.extents.y, 0f);
				} else {
					transform.position = blinkHit.point + new Vector3(0f, boxCollider.bounds.extents.y, 0f);
				}
				pastPositions.Add(transform.position);
				return true;
			}
		}
		return false;
	}

	/// <summary> Distance is relative to the camera; positive is in front, negative is behind </summary>
	bool BlinkTowards(float newDistance, bool snapUp, float minDistanceFromPlayer, float minDistanceFromWalls) {
		// Keeps the sign but raises the size to at least minDistanceFromPlayer: -0.3 with a
		// minimum of 1 becomes -1, and since Mathf.Sign(0) is 1, 0 becomes +1.
		newDistance = Mathf.Sign(newDistance) * Mathf.Max(Mathf.Abs(newDistance), minDistanceFromPlayer);
		Vector3 delta = transform.position - PlayerCamera.transform.position;
		Ray ray = new Ray(PlayerCamera.transform.position, delta * Mathf.Sign(newDistance));
		RaycastHit hit;
		// With its own collider off, the cast finds only walls.
		boxCollider.enabled = false;
		bool hitWall = Physics.Raycast(ray, out hit, 100f);
		boxCollider.enabled = true;
		if(hitWall) {
			// The ray must hit a surface within 100 units that is no nearer than the target minus
			// the margin: with target 6 and margin 1, a hit at 4 fails (4 < 5) and a hit at 5.5
			// passes.
			if(hit.distance < Mathf.Abs(newDistance) - minDistanceFromWalls) {
				return false;
			}
			Vector3 origin = ray.origin + ray.direction.normalized * Mathf.Abs(newDistance);
			Ray blinkRay = new Ray(origin, snapUp ? Vector3.up : Vector3.down);
			RaycastHit blinkHit;
			if(Physics.Raycast(blinkRay, out blinkHit, 100f)) {
				if(snapUp) {
					transform.position = blinkHit.point - new Vector3(0f, boxCollider.bounds.extents.y, 0f);
				} else {
					transform.position = blinkHit.point + new Vector3(0f, boxCollider.bounds.extents.y, 0f);
				}
				pastPositions.Add(transform.position);
				return true;
			}
		}
		return false;
	}

	public bool BlinkRewind(int positions) {
		if(positions >= 0 && pastPositions.Count > positions) {
			// positions counts back from the newest entry: with 5 entries, 0 picks index 4 and 2
			// picks index 2; the entry is removed and the move is not recorded, so repeated
			// rewinds walk further back.
			int index = pastPositions.Count - (positions+1);
			transform.position = pastPositions[index];
			pastPositions.RemoveAt(index);
			return true;
		} else {
			return false;
		}
	}
}
