// Stand-in for Unity's physics: Rigidbody, sphere and box colliders, contacts reported once on entering
// (OnCollisionEnter on both sides, OnTriggerEnter/Exit for triggers; not for what starts out touching), equal-mass sphere hits that pass
// the motion on, resting on boxes, damping that ends in an exact zero, gravity, and Physics.Raycast.
// Boxes turn with their object (a box against a box is compared axis-aligned).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		// below this speed a body comes to rest: its velocity becomes exactly zero
		public float sleepVelocity = 0.15f;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.Force: velocity += force * Time.fixedDeltaTime / mass; break;
			}
		}
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		internal Vector3 WorldCenter { get { return transform.position; } }
		internal virtual Vector3 Closest(Vector3 p) { return WorldCenter; }
		internal virtual float? RayHit(Ray ray) { return null; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float WorldRadius { get { Vector3 s = transform.localScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - WorldCenter;
			return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
		}
		internal override float? RayHit(Ray ray)
		{
			Vector3 oc = ray.origin - WorldCenter;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius, h = b * b - c;
			if (h < 0) return null;
			float t = -b - Mathf.Sqrt(h);
			return t >= 0 ? t : (c <= 0 ? 0f : (float?)null);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.localScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
		// a world point in the box's own frame, from its center
		private Vector3 Local(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - WorldCenter); }
		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 l = Local(p), h = Half;
			return WorldCenter + transform.rotation * new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
		}
		internal override float? RayHit(Ray ray)
		{
			Vector3 h = Half, lo = Local(ray.origin), ld = Quaternion.Inverse(transform.rotation) * ray.direction;
			float tMin = 0, tMax = float.MaxValue;
			float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z }, e = { h.x, h.y, h.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > e[i]) return null; continue; }
				float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			return tMin <= tMax ? tMin : (float?)null;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		// colliders already simulated: one that starts out touching another has not entered it
		private static HashSet<Collider> known = new HashSet<Collider>();

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			foreach (Collider c in Colliders())
			{
				float? t = c.RayHit(ray);
				if (t.HasValue && (hit.collider == null || t.Value < hit.distance))
					hit = new RaycastHit { collider = c, distance = t.Value };
			}
			return hit.collider != null;
		}

		private static List<Collider> Colliders()
		{
			return Player.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => !c.destroyed).ToList();
		}

		internal static void Simulate()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> all = Colliders();
			foreach (Rigidbody b in all.Select(c => c.attachedRigidbody).Where(b => b != null).Distinct())
			{
				if (b.useGravity) b.velocity += gravity * dt;
				b.transform.position += b.velocity * dt;
			}
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Action> events = new List<Action>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], c = all[j];
					if (a.gameObject == c.gameObject || (a.attachedRigidbody == null && c.attachedRigidbody == null)) continue;
					if (!Touch(a, c, !a.isTrigger && !c.isTrigger)) continue;
					var pair = Tuple.Create(a, c);
					now.Add(pair);
					if (!contacts.Contains(pair) && known.Contains(a) && known.Contains(c)) events.Add(() => Enter(a, c));
				}
			foreach (var gone in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
				events.Add(() => Exit(gone.Item1, gone.Item2));
			contacts = now;
			known = new HashSet<Collider>(all);
			foreach (Rigidbody b in all.Select(c => c.attachedRigidbody).Where(b => b != null).Distinct())
			{
				b.velocity = b.velocity * (1f / (1f + b.drag * dt));
				if (b.velocity.magnitude < b.sleepVelocity) b.velocity = Vector3.zero;
			}
			foreach (Action e in events) e();
		}

		// whether the two touch; solid ones are pushed apart and their motion into each other resolved
		private static bool Touch(Collider a, Collider c, bool solid)
		{
			SphereCollider sa = a as SphereCollider ?? c as SphereCollider;
			if (sa == null)
				return Overlap((BoxCollider)a, (BoxCollider)c);
			c = sa == a ? c : a;
			SphereCollider sc = c as SphereCollider;
			Vector3 p = sa.WorldCenter, q = sc != null ? sc.WorldCenter : c.Closest(p);
			float r = sc != null ? sa.WorldRadius + sc.WorldRadius : sa.WorldRadius;
			Vector3 d = p - q;
			float dist = d.magnitude;
			if (dist > r + 0.01f) return false;
			if (!solid) return true;
			Vector3 n = dist > 1e-5f ? d / dist : Vector3.up;
			Rigidbody ba = sa.attachedRigidbody, bc = c.attachedRigidbody;
			float push = r - dist;
			if (push > 0)
			{
				if (ba != null && bc != null) { ba.transform.position += n * (push / 2); bc.transform.position -= n * (push / 2); }
				else if (ba != null) ba.transform.position += n * push;
				else bc.transform.position -= n * push;
			}
			Vector3 va = ba != null ? ba.velocity : Vector3.zero, vc = bc != null ? bc.velocity : Vector3.zero;
			float approach = Vector3.Dot(va - vc, n);
			if (approach >= 0) return true;
			if (ba != null && bc != null)
			{
				// elastic along the normal: equal masses swap their motion along it
				float ma = ba.mass, mc = bc.mass, ua = Vector3.Dot(va, n), uc = Vector3.Dot(vc, n);
				ba.velocity = va + n * ((ua * (ma - mc) + 2 * mc * uc) / (ma + mc) - ua);
				bc.velocity = vc + n * ((uc * (mc - ma) + 2 * ma * ua) / (ma + mc) - uc);
			}
			else if (ba != null) ba.velocity = va - n * Vector3.Dot(va, n);
			else bc.velocity = vc - n * Vector3.Dot(vc, n);
			return true;
		}

		private static bool Overlap(BoxCollider a, BoxCollider c)
		{
			Vector3 d = a.WorldCenter - c.WorldCenter, h = a.Half + c.Half;
			return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
		}

		private static void Enter(Collider a, Collider c)
		{
			bool trigger = a.isTrigger || c.isTrigger;
			foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (trigger) Player.Call(m, "OnTriggerEnter", c); else Player.Call(m, "OnCollisionEnter", new Collision { collider = c });
			foreach (MonoBehaviour m in c.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (trigger) Player.Call(m, "OnTriggerEnter", a); else Player.Call(m, "OnCollisionEnter", new Collision { collider = a });
		}

		private static void Exit(Collider a, Collider c)
		{
			foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Player.Call(m, "OnTriggerExit", c);
			foreach (MonoBehaviour m in c.gameObject.components.OfType<MonoBehaviour>().ToList()) Player.Call(m, "OnTriggerExit", a);
		}
	}
}
