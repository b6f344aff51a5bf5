// Stand-in for the Unity engine: only what the game's scripts, the start and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	// A box; its world box is the axis-aligned box around it as its transform turns and scales it.
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);
		public bool isTrigger;

		internal void Bounds (out Vector3 min, out Vector3 max)
		{
			min = new Vector3 (float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int corner = 0; corner < 8; corner++)
			{
				Vector3 local = center + Vector3.Scale (size * 0.5f, new Vector3 ((corner & 1) * 2 - 1, (corner & 2) - 1, (corner & 4) / 2 - 1));
				Vector3 world = transform.TransformPoint (local);
				min = new Vector3 (Math.Min (min.x, world.x), Math.Min (min.y, world.y), Math.Min (min.z, world.z));
				max = new Vector3 (Math.Max (max.x, world.x), Math.Max (max.y, world.y), Math.Max (max.z, world.z));
			}
		}
	}

	public class Collision
	{}

	public struct RaycastHit
	{
		public Collider collider;
	}

	//========================================================================================================================
	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);

		private static HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>> ();

		private static Collider[] Colliders ()
		{
			return Engine.components.OfType<Collider> ().Where (collider => collider.gameObject.live).ToArray ();
		}

		// The nearest non-trigger collider on the ray; one that holds the origin is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			Vector3 d = direction.normalized;
			float nearest = maxDistance;
			// This stub skips triggers and tests the axis-aligned box around the collider. Unity
			// by default also hits triggers and tests the collider's real shape.
			foreach (Collider collider in Colliders ().Where (collider => !collider.isTrigger))
			{
				Vector3 min, max;
				collider.Bounds (out min, out max);
				float near = float.MinValue, far = float.MaxValue;
				if (Slab (origin.x, d.x, min.x, max.x, ref near, ref far) && Slab (origin.y, d.y, min.y, max.y, ref near, ref far)
				    && Slab (origin.z, d.z, min.z, max.z, ref near, ref far) && near > 0f && near <= far && near <= nearest)
				{
					nearest = near;
					hitInfo.collider = collider;
				}
			}
			return !ReferenceEquals (hitInfo.collider, null);
		}

		private static bool Slab (float origin, float direction, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs (direction) < 1e-7f)
				return origin >= min && origin <= max;
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			near = Math.Max (near, Math.Min (t1, t2));
			far = Math.Min (far, Math.Max (t1, t2));
			return true;
		}

		//========================================================================================================================
		// One step: bodies move by their velocity, then triggers that overlap another collider tell the scripts of both objects.
		internal static void Step ()
		{
			foreach (Rigidbody body in Engine.components.OfType<Rigidbody> ().Where (body => body.gameObject.live).ToArray ())
			{
				// The stub moves bodies by velocity alone and adds no gravity, unlike a Unity
				// Rigidbody, which falls under Physics.gravity by default.
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			}

			Collider[] colliders = Colliders ();
			Vector3[] min = new Vector3[colliders.Length], max = new Vector3[colliders.Length];
			for (int i = 0; i < colliders.Length; i++)
			{
				colliders[i].Bounds (out min[i], out max[i]);
			}
			HashSet<Tuple<Collider, Collider>> current = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Any overlapping pair that includes a trigger counts here. Unity also needs a
					// Rigidbody on one of the two objects before it sends trigger messages.
					if (!(a.isTrigger || b.isTrigger) || min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z)
						continue;

					Tuple<Collider, Collider> pair = Tuple.Create (a, b);
					current.Add (pair);
					if (!overlaps.Contains (pair))
					{
						Tell (a.gameObject, "OnTriggerEnter", b);
						Tell (b.gameObject, "OnTriggerEnter", a);
					}
					Tell (a.gameObject, "OnTriggerStay", b);
					Tell (b.gameObject, "OnTriggerStay", a);
				}
			}
			overlaps = current;
		}

		private static void Tell (GameObject gameObject, string message, Collider other)
		{
			foreach (Component component in gameObject.components.ToArray ())
			{
				if (component.awoken && gameObject.live)
					Engine.Send (component, message, other);
			}
		}
	}
}
