using System.IO;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using static TestScene;

public class SceneTests {

	public SceneTests() {
		// Reset empties only the component and coroutine lists; static state such as Cursor,
		// Screen and pending keys carries over between tests.
		Engine.Reset();
	}

	[Fact]
	public void EnemyShowsItselfAlongTheViewForItsTimeThenHidesUntilSpawnedAgain() {
		GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 1f, 0f);
		// A 90° turn about y points the camera's forward from +z to +x, so 4 m along the view from
		// (0, 1, 0) is the (4, 1, 0) checked below.
		camera.transform.Rotate(new Vector3(0f, 90f, 0f));
		Renderer renderer = new GameObject("Enemy").AddComponent<Renderer>();
		Enemy enemy = renderer.gameObject.AddComponent<Enemy>();
		enemy.distanceToPlayer = 4f;
		enemy.minTimeInView = enemy.maxTimeInView = 0.5f;

		// With the view time fixed at 0.5 s, the enemy is shown after 0.5 s and hidden again by
		// 0.7 s.
		Run(5, 0.1f);
		Assert.True(renderer.enabled);
		Near(new Vector3(4f, 1f, 0f), enemy.transform.position);
		Run(2, 0.1f);
		Assert.False(renderer.enabled);
		// Spawn shows it at once, with no frame run in between.
		enemy.Spawn();
		Assert.True(renderer.enabled);
	}

	[Fact]
	public void KeypadEnterTogglesTheCursorLockAndTheParentsController() {
		GameObject player = new GameObject("Player");
		FirstPersonController controller = player.AddComponent<FirstPersonController>();
		// LockCursor sits on a child, yet the test expects the player's controller, on the parent,
		// to be toggled.
		new GameObject("Camera").AddComponent<LockCursor>().transform.parent = player.transform;
		StringWriter log = new StringWriter();
		// The stub's Debug.Log writes to the console, so redirecting it captures the Lock and
		// Unlock lines.
		System.Console.SetOut(log);
		Input.Press(KeyCode.KeypadEnter);
		// The key is down in the first of the two frames only, so the lock toggles once.
		Run(2, 0.1f);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.True(controller.enabled);
		Input.Press(KeyCode.KeypadEnter);
		Run(1, 0.1f);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.False(controller.enabled);
		// Carriage returns are dropped so the check holds whatever newline the platform writes.
		Assert.Equal("Lock\nUnlock\n", log.ToString().Replace("\r", ""));
	}

	[Fact]
	public void CopyCamCopiesTheTargetsWorldOrLocalValuesIntoItsLocalTransform() {
		GameObject parent = new GameObject("Parent");
		parent.transform.position = new Vector3(1f, 0f, 0f);
		parent.transform.Rotate(new Vector3(0f, 90f, 0f));
		GameObject target = new GameObject("Target");
		target.transform.parent = parent.transform;
		// Worked through: the parent at (1, 0, 0), turned 90° about y, carries the local (0, 0, 2)
		// to the world point (3, 0, 0) and faces +x, while the target's own local values stay (0,
		// 0, 2) and +z.
		target.transform.localPosition = new Vector3(0f, 0f, 2f);
		CopyCam world = new GameObject("World").AddComponent<CopyCam>();
		world.target = target;
		world.copyPosition = world.copyRotation = world.targetPositionInWorldSpace = world.targetRotationInWorldSpace = true;
		CopyCam local = new GameObject("Local").AddComponent<CopyCam>();
		local.target = target;
		local.copyPosition = local.copyRotation = true;

		Run(1, 0.1f);
		Near(new Vector3(3f, 0f, 0f), world.transform.localPosition);
		Near(Vector3.right, world.transform.forward);
		Near(new Vector3(0f, 0f, 2f), local.transform.localPosition);
		Near(Vector3.forward, local.transform.forward);
	}

	[Fact]
	public void LookAtTurnsToFaceTheTarget() {
		LookAt watcher = new GameObject("Watcher").AddComponent<LookAt>();
		watcher.transform.position = new Vector3(1f, 1f, 1f);
		watcher.target = new GameObject("Target");
		watcher.target.transform.position = new Vector3(1f, 4f, 5f);

		Run(1, 0.1f);
		// The direction is (0, 3, 4), 5 m long, which normalizes to (0, 0.6, 0.8).
		Near(new Vector3(0f, 0.6f, 0.8f), watcher.transform.forward);
	}

	[Fact]
	public void SpinnerTurnsBySpinDegreesPerSecondAboutItsOwnAxes() {
		Spinner spinner = new GameObject("Spinner").AddComponent<Spinner>();
		// A 90° roll about z leaves forward at +z but lays the spinner's own y axis flat.
		spinner.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
		spinner.Spin = new Vector3(0f, 90f, 0f);

		// Ten frames of 0.1 s at 90° a second make one 90° turn; about the flattened own y axis it
		// swings forward up to world up, where a turn about world y would keep it level.
		Run(10, 0.1f);
		Near(Vector3.up, spinner.transform.forward);
	}

	[Theory]
	[InlineData(false, 2f, 2f, 960, 540)]
	[InlineData(true, 300f, 200f, 300, 200)]
	public void RenderTextureRecursionSizesAndSwapsTheTexturesAtItsInterval(bool absoluteSize, float x, float y, int width, int height) {
		Screen.width = 1920;
		// With relative sizing, 2 by 2 gives half the screen each way, 960x540; with absolute
		// sizing, the size is used as pixels.
		Screen.height = 1080;
		Camera camera = new GameObject("Mirror").AddComponent<Camera>();
		RenderTextureRecursion recursion = camera.gameObject.AddComponent<RenderTextureRecursion>();
		recursion.materials = new[] { new Material() };
		recursion.main = new RenderTexture(16, 16);
		recursion.back = new RenderTexture(16, 16);
		recursion.minFrameTime = recursion.maxFrameTime = 0.5f;
		recursion.size = new Vector2(x, y);
		recursion.absoluteSize = absoluteSize;

		Run(5, 0.1f);
		Assert.Equal(new[] { width, height, width, height }, new[] { recursion.main.width, recursion.main.height, recursion.back.width, recursion.back.height });
		// Halfway through the fixed 0.5 s interval the camera renders into back while main feeds
		// the material's _Hole, and after 0.7 s the two have swapped.
		Assert.Same(recursion.back, camera.targetTexture);
		Assert.Same(recursion.main, recursion.materials[0].GetTexture("_Hole"));
		Run(2, 0.1f);
		Assert.Same(recursion.main, camera.targetTexture);
		Assert.Same(recursion.back, recursion.materials[0].GetTexture("_Hole"));
	}
}
