// Stand-in for UnityEngine's physics (Collider, Collision, RaycastHit, Physics): every collider is a sphere.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		/// <summary>
		/// Unity's base Collider has no radius, only SphereCollider does; here every collider is a
		/// sphere of this radius.
		/// </summary>
		public float radius = 0.5f;
		internal float worldRadius => radius * new[] { transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z }.Max(Math.Abs);
	}

	public class Collision
	{
		public Collider collider;
		public Collision(Collider collider) { this.collider = collider; }
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point, normal;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit);

		// The nearest collider that the ray enters within its range; one that holds the origin is passed over.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Engine.Live<Collider>())
			{
				Vector3 centre = c.transform.position, oc = origin - centre;
				float r = c.worldRadius, b = Vector3.Dot(oc, d), inside = Vector3.Dot(oc, oc) - r * r, disc = b * b - inside;
				if (inside <= 0 || disc < 0)
					continue;
				float t = -b - MathF.Sqrt(disc);
				if (t < 0 || t > best)
					continue;
				best = t;
				Vector3 point = origin + t * d;
				hit = new RaycastHit { transform = c.transform, point = point, normal = (point - centre) / r };
			}
			return hit.transform != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, float.PositiveInfinity);
	}
}
