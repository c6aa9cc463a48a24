// A stand-in for the Unity engine, which is not rebuilt: vectors, quaternions (System.Numerics' math),
// transforms, Mathf and Random, on the engine's axes: x right, y up, z forward.
using N = System.Numerics;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 down => new Vector3(0f, -1f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);
		/// <summary>
		/// Normalizing a zero vector gives NaN components here, whereas Unity returns a zero vector
		/// for near-zero lengths.
		/// </summary>
		public Vector3 normalized => N.Vector3.Normalize(this);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

		public void Scale(Vector3 scale) {
			x *= scale.x;
			y *= scale.y;
			z *= scale.z;
		}

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion {
		N.Quaternion value;

		Quaternion(N.Quaternion value) { this.value = value; }

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		// Degrees about z, then x, then y.
		public static Quaternion Euler(Vector3 euler) {
			const float toRadians = Mathf.PI / 180f;
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(euler.y * toRadians, euler.x * toRadians, euler.z * toRadians));
		}

		public static Quaternion Inverse(Quaternion rotation) => new Quaternion(N.Quaternion.Inverse(rotation.value));

		// CreateWorld turns z to the opposite of the forward it is given.
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) => new Quaternion(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, forward * -1f, up)));

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
		public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.value);
	}

	// Local, and world through the parents; no scale.
	public class Transform : Component {
		/// <summary>
		/// A plain field: assigning it keeps localPosition and localRotation, so the world pose
		/// jumps with the new parent, whereas Unity's parent setter keeps the world pose.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
	}

	public static class Mathf {
		public const float PI = System.MathF.PI;

		public static float Sin(float f) => System.MathF.Sin(f);
		public static float Cos(float f) => System.MathF.Cos(f);
		public static float Min(float a, float b) => System.MathF.Min(a, b);
		public static float Max(float a, float b) => System.MathF.Max(a, b);
		public static float Abs(float f) => System.MathF.Abs(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// NextSingle stays below 1, so max is never returned, unlike Unity's float Range, which
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * random.NextSingle();

		// max excluded; min when equal.
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
