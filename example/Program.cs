/*
 * Builds a walled room of box colliders, then a spinning player with a child camera tagged as the
 * main one, a creature on the layer that raycasts skip, an enemy, a watcher aimed at the creature,
 * a copy camera following the player's camera and a mirror camera with two render textures. Main
 * then steps the engine frame by frame, pressing Keypad Enter and flipping the creature's modes at
 * set frames, and reads each script's visible effects back into the status line.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

// The host's part: one room with the seven scripts, 20 seconds of frames at 60 a second, a line a second.
public static class Program {

	/// <summary>
	/// The collider here is an axis-aligned box centred on the transform, so center and size fix
	/// its faces directly.
	/// </summary>
	public static GameObject Box(string name, Vector3 center, Vector3 size) {
		GameObject box = new GameObject(name);
		box.transform.position = center;
		box.AddComponent<Collider>().size = size;
		return box;
	}

	// The floor's top at 0, the ceiling at height, and four walls half out from the middle.
	public static void Room(float half, float height) {
		// The extra 2 m lets floor and ceiling reach the walls' outer faces: with half 15 the
		// slabs are 32 m wide, and each wall, 1 m thick and centred 15.5 m out, runs from 15 to 16
		// m.
		float span = 2f * half + 2f;
		Box("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(span, 1f, span));
		Box("Ceiling", new Vector3(0f, height + 0.5f, 0f), new Vector3(span, 1f, span));
		for(int side = -1; side <= 1; side += 2) {
			// Walls stand from 0 to height, each with its inner face exactly half out from the
			// middle.
			Box("Wall", new Vector3(0f, height / 2f, (half + 0.5f) * side), new Vector3(span, height, 1f));
			Box("Wall", new Vector3((half + 0.5f) * side, height / 2f, 0f), new Vector3(1f, height, span));
		}
	}

	public static void Main() {
		Screen.width = 1280;
		Screen.height = 720;
		Room(15f, 4f);

		GameObject player = new GameObject("Player");
		FirstPersonController controller = player.AddComponent<FirstPersonController>();
		// The status line shows whether this controller is on.
		controller.enabled = false;
		// The player turns on the spot, and the camera with it.
		player.AddComponent<Spinner>().Spin = new Vector3(0f, 18f, 0f);
		// The tag lets Camera.main pick this camera; the mirror camera is untagged and is never
		// chosen.
		GameObject playerCamera = new GameObject("PlayerCamera") { tag = "MainCamera" };
		playerCamera.transform.parent = player.transform;
		// Set as a local position after parenting, so the camera stays 1.6 m above the player
		// while it spins.
		playerCamera.transform.localPosition = new Vector3(0f, 1.6f, 0f);
		Camera camera = playerCamera.AddComponent<Camera>();
		playerCamera.AddComponent<LockCursor>();

		GameObject creature = Box("Blinkbeast", new Vector3(5f, 1f, 5f), new Vector3(1f, 2f, 1f));
		// Raycasts skip layer 2, so the creature's own box never blocks rays cast from or through
		// it.
		creature.layer = 2;
		Blinkbeast beast = creature.AddComponent<Blinkbeast>();
		beast.PlayerCamera = camera;
		beast.tickMax = 2f;
		beast.restoreChance = 0.5f;

		GameObject encounter = new GameObject("Enemy");
		Renderer enemyRenderer = encounter.AddComponent<Renderer>();
		Enemy enemy = encounter.AddComponent<Enemy>();

		GameObject watcher = new GameObject("LookAt");
		watcher.transform.position = new Vector3(0f, 3f, -10f);
		watcher.AddComponent<LookAt>().target = creature;

		CopyCam copy = new GameObject("CopyCam").AddComponent<CopyCam>();
		copy.target = playerCamera;
		copy.copyPosition = copy.copyRotation = copy.targetPositionInWorldSpace = copy.targetRotationInWorldSpace = true;

		GameObject mirror = new GameObject("Mirror");
		Camera mirrorCamera = mirror.AddComponent<Camera>();
		RenderTextureRecursion recursion = mirror.AddComponent<RenderTextureRecursion>();
		recursion.materials = new Material[] { new Material() };
		recursion.main = new RenderTexture(1, 1);
		recursion.back = new RenderTexture(1, 1);
		recursion.size = new Vector2(2f, 2f);
		recursion.minFrameTime = 0.5f;
		recursion.maxFrameTime = 1.5f;

		for(int frame = 1; frame <= 1200; frame++) {
			// Keypad Enter twice; the creature's modes set by hand, as another script would.
			if(frame == 300 || frame == 900) { Input.Press(KeyCode.KeypadEnter); }
			if(frame == 180) { beast.Charge = true; }
			if(frame == 480) { beast.Follow = true; }
			if(frame == 600) { enemy.Spawn(); }
			if(frame == 720) { beast.Banished = true; }
			if(frame == 1080) { beast.Rewind = true; }
			Engine.RunFrame(1f / 60f);
			// Every 60th frame is one simulated second, so frame / 60 prints 1 to 20.
			if(frame % 60 == 0) {
				Vector3 at = creature.transform.position;
				// The distance is to the camera's world position, which moves as the player turns;
				// the mirror's size reads 640x360 once the relative size of 2 by 2 halves the
				// 1280x720 screen.
				System.Console.WriteLine($"t={frame / 60,2}s creature {at} {Vector3.Distance(at, playerCamera.transform.position):F1} m{(beast.Banished ? " banished" : "")}"
					+ $" | enemy {(enemyRenderer.enabled ? "shown " + encounter.transform.position : "hidden")} | cursor {Cursor.lockState}, controller {(controller.enabled ? "on" : "off")}"
					+ $" | spinner {player.transform.forward} | look-at {watcher.transform.forward} | copy {copy.transform.localPosition} {copy.transform.forward}"
					+ $" | mirror records into {(mirrorCamera.targetTexture == recursion.main ? "main" : "back")} {recursion.main.width}x{recursion.main.height}");
			}
		}
	}
}
