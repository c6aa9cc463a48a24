// A stand-in for the Unity engine, which is not rebuilt: axis-aligned box colliders and rays cast
// against them with a slab test.
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {

	// An axis-aligned box, centred on its transform.
	public class Collider : Component {
		public Vector3 size = new Vector3(1f, 1f, 1f);
		public bool enabled = true;

		public Bounds bounds => new Bounds { center = transform.position, extents = size * 0.5f };
	}

	public struct Bounds {
		public Vector3 center, extents;
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public float distance;
		public Vector3 point;
	}

	public static class Physics {
		const int IgnoreRaycastLayer = 2;

		// Every collider that the ray enters, in creation order.
		public static RaycastHit[] RaycastAll(Ray ray) {
			return Engine.components.OfType<Collider>().Where(collider => collider.enabled && collider.gameObject.layer != IgnoreRaycastLayer)
				.Select(collider => Entry(ray, collider.bounds)).Where(distance => distance >= 0f)
				.Select(distance => new RaycastHit { distance = distance, point = ray.origin + ray.direction * distance }).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			RaycastHit[] hits = RaycastAll(ray).Where(hit => hit.distance <= maxDistance).OrderBy(hit => hit.distance).ToArray();
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		// The slab test: the distance at which the ray enters the box, negative when it misses it or
		// starts inside it (NaN when it grazes a face).
		static float Entry(Ray ray, Bounds box) {
			N.Vector3 origin = ray.origin, direction = ray.direction, min = box.center - box.extents, max = box.center + box.extents;
			float entry = float.NegativeInfinity, exit = float.PositiveInfinity;
			for(int axis = 0; axis < 3; axis++) {
				float near = (min[axis] - origin[axis]) / direction[axis];
				float far = (max[axis] - origin[axis]) / direction[axis];
				entry = Mathf.Max(entry, Mathf.Min(near, far));
				exit = Mathf.Min(exit, Mathf.Max(near, far));
			}
			return entry <= exit ? entry : -1f;
		}
	}
}
