using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so the tests run one at a time, each on a cleared scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestScene {

	public static void Run(int frames, float deltaTime) {
		for(int i = 0; i < frames; i++) {
			Engine.RunFrame(deltaTime);
		}
	}

	public static void Near(Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + ", got " + actual);
	}
}
