// Stand-in for the Unity engine (UnityEngine): box-shaped colliders, raycasts against them, bounds, rays and layer masks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(origin, direction, distance, layerMask, out hit, null, true);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, layerMask, out hitInfo, null, true);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo, null, true);
		}

		// Nearest hit among enabled colliders on active objects in the mask; a ray starting inside a box misses it.
		internal static bool Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hit, Collider ignore, bool triggers)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.magnitude < 0.5f)
				return false;
			bool found = false;
			float best = distance;
			foreach (Collider c in EngineHost.colliders)
			{
				if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchyRaw || ReferenceEquals(c, ignore) || (!triggers && c.isTrigger))
					continue;
				if (((layerMask >> c.gameObject.layer) & 1) == 0)
					continue;
				float t;
				Vector3 n;
				if (c.RayTest(origin, dir, best, out t, out n))
				{
					best = t;
					found = true;
					hit.hitPoint = origin + dir * t;
					hit.hitNormal = n;
					hit.hitDistance = t;
					hit.hitCollider = c;
				}
			}
			return found;
		}
	}

	public class Collider : Component
	{
		bool colliderEnabled = true;
		bool trigger;

		public bool enabled { get { return colliderEnabled; } set { colliderEnabled = value; } }
		public bool isTrigger { get { return trigger; } set { trigger = value; } }

		internal virtual void LocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = Vector3.zero;
			halfSize = Vector3.zero;
		}

		public Bounds bounds
		{
			get
			{
				Vector3 c, h;
				LocalBox(out c, out h);
				Affine m = transform.localToWorld;
				Vector3 ext = EngineMath.Abs(m.c0) * h.x + EngineMath.Abs(m.c1) * h.y + EngineMath.Abs(m.c2) * h.z;
				return new Bounds(m.MultiplyPoint(c), ext * 2f);
			}
		}

		// Ray against the collider's box in its local space; the origin inside the box misses.
		internal bool RayTest(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 c, h, r0, r1, r2;
			LocalBox(out c, out h);
			Transform tr = owner.transform;
			Vector3 t = tr.localToWorld.t;
			tr.WorldInverseRows(out r0, out r1, out r2);
			float lx = origin.x - t.x, ly = origin.y - t.y, lz = origin.z - t.z;
			float tmin = float.NegativeInfinity, tmax = maxDistance, sign = 0f;
			int axis = -1;
			if (!Slab(r0.x * lx + r0.y * ly + r0.z * lz, r0.x * dir.x + r0.y * dir.y + r0.z * dir.z, c.x, h.x, 0, ref tmin, ref tmax, ref axis, ref sign)
				|| !Slab(r1.x * lx + r1.y * ly + r1.z * lz, r1.x * dir.x + r1.y * dir.y + r1.z * dir.z, c.y, h.y, 1, ref tmin, ref tmax, ref axis, ref sign)
				|| !Slab(r2.x * lx + r2.y * ly + r2.z * lz, r2.x * dir.x + r2.y * dir.y + r2.z * dir.z, c.z, h.z, 2, ref tmin, ref tmax, ref axis, ref sign)
				|| axis < 0 || tmin < 0f)
				return false;
			distance = tmin;
			normal = ((axis == 0 ? r0 : axis == 1 ? r1 : r2) * sign).normalized;
			return true;
		}

		static bool Slab(float o, float d, float c, float h, int i, ref float tmin, ref float tmax, ref int axis, ref float sign)
		{
			float min = c - h, max = c + h;
			if (Math.Abs(d) < 1e-12f)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d, s = -1f;
			if (t1 > t2)
			{
				float tmp = t1; t1 = t2; t2 = tmp;
				s = 1f;
			}
			if (t1 > tmin)
			{
				tmin = t1;
				axis = i;
				sign = s;
			}
			if (t2 < tmax)
				tmax = t2;
			return tmin <= tmax;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 boxCenter = new Vector3(0f, 0f, 0f);
		Vector3 boxSize = new Vector3(1f, 1f, 1f);

		public Vector3 center { get { return boxCenter; } set { boxCenter = value; } }
		public Vector3 size { get { return boxSize; } set { boxSize = value; } }

		internal override void LocalBox(out Vector3 c, out Vector3 halfSize)
		{
			c = boxCenter;
			halfSize = boxSize * 0.5f;
		}
	}

	public sealed class CharacterController : Collider
	{
		float ccHeight = 2f;

		public float height { get { return ccHeight; } set { ccHeight = value; } }

		/// <summary>
		/// This stub models the controller as a box 1 wide and deep, while Unity's
		/// CharacterController is a capsule, so hits near its corners differ.
		/// </summary>
		internal override void LocalBox(out Vector3 c, out Vector3 halfSize)
		{
			c = Vector3.zero;
			halfSize = new Vector3(0.5f, ccHeight * 0.5f, 0.5f);
		}

		/// <summary>
		/// This stub casts a short ray down from just above the bottom of the box and ignores its
		/// own collider, while Unity reports whether the last Move call touched the ground.
		/// </summary>
		public bool isGrounded
		{
			get
			{
				Bounds b = bounds;
				Vector3 origin = new Vector3(b.center.x, b.center.y - b.extents.y + 0.05f, b.center.z);
				RaycastHit hit;
				return Physics.Cast(origin, Vector3.down, 0.2f, -1, out hit, this, false);
			}
		}
	}

	public struct RaycastHit
	{
		internal Vector3 hitPoint, hitNormal;
		internal float hitDistance;
		internal Collider hitCollider;

		public Vector3 point { get { return hitPoint; } }
		public Vector3 normal { get { return hitNormal; } }
		public float distance { get { return hitDistance; } }
		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
	}

	public struct Ray
	{
		Vector3 rayOrigin, rayDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			rayOrigin = origin;
			rayDirection = direction.normalized;
		}

		public Vector3 origin { get { return rayOrigin; } }
		public Vector3 direction { get { return rayDirection; } }
	}

	public struct Bounds
	{
		Vector3 boundsCenter, boundsExtents;

		public Bounds(Vector3 center, Vector3 size)
		{
			boundsCenter = center;
			boundsExtents = size * 0.5f;
		}

		public Vector3 center { get { return boundsCenter; } }
		public Vector3 size { get { return boundsExtents * 2f; } }
		public Vector3 extents { get { return boundsExtents; } }
		internal Vector3 min { get { return boundsCenter - boundsExtents; } }
		internal Vector3 max { get { return boundsCenter + boundsExtents; } }

		internal bool Overlaps(Bounds o)
		{
			Vector3 a0 = min, a1 = max, b0 = o.min, b1 = o.max;
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}
	}

	public struct LayerMask
	{
		int mask;

		public static implicit operator int(LayerMask m) { return m.mask; }

		public static implicit operator LayerMask(int i)
		{
			LayerMask m;
			m.mask = i;
			return m;
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++)
				if (EngineHost.layerNames[i] == layerName && !string.IsNullOrEmpty(layerName))
					return i;
			return -1;
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < 32 ? EngineHost.layerNames[layer] ?? "" : "";
		}
	}
}
