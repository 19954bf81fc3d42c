// Stand-in for the Unity engine: box colliders, the character controller, ray and sphere casts.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 Min => transform.position;
		internal virtual Vector3 Max => transform.position;
	}

	// Its box is transform.position + center with the given size; rotation and scale are ignored.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Min => transform.position + center - size / 2;
		internal override Vector3 Max => transform.position + center + size / 2;
	}

	// Its box: radius around x/z, height up from the position.
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		internal override Vector3 Min => transform.position - new Vector3(radius, 0, radius);
		internal override Vector3 Max => transform.position + new Vector3(radius, height, radius);
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		// Solid boxes only: no triggers, disabled colliders, inactive objects or character controllers.
		static BoxCollider[] Solids() => Array.FindAll(Array.ConvertAll(Engine.comps.ToArray(), c => c as BoxCollider),
			b => b != null && b.enabled && !b.isTrigger && b.Live);

		internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax) =>
			amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			foreach (var b in Solids())
				if (Slab(origin, direction, b.Min, b.Max)) return true;
			return false;
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
		{
			float t0 = 0, t1 = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				t0 = Math.Max(t0, Math.Min(a, b));
				t1 = Math.Min(t1, Math.Max(a, b));
				if (t0 > t1) return false;
			}
			return true;
		}

		// Moves the sphere in small steps; the first step where a box lies within the radius gives the nearest such box.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = default;
			var dir = direction.normalized;
			var boxes = Solids();
			float max = Math.Min(maxDistance, 1000f), step = 0.02f;
			for (int i = 0; i <= (int)Math.Ceiling(max / step); i++)
			{
				float t = Math.Min(i * step, max), best = float.MaxValue;
				var centre = origin + dir * t;
				foreach (var b in boxes)
				{
					Vector3 lo = b.Min, hi = b.Max;
					var q = new Vector3(Mathf.Clamp(centre.x, lo.x, hi.x), Mathf.Clamp(centre.y, lo.y, hi.y), Mathf.Clamp(centre.z, lo.z, hi.z));
					float d = Vector3.Distance(centre, q);
					if (d <= radius && d < best) { best = d; hitInfo = new RaycastHit { collider = b }; }
				}
				if (best <= radius) return true;
			}
			return false;
		}
	}
}
