// Stand-in for the Unity engine (UnityEngine): Transform, the position, rotation and scale hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRaw;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = new Vector3(0f, 0f, 0f);
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = new Vector3(1f, 1f, 1f);
		// World pose cache; a dirty transform has only dirty descendants.
		bool dirty = true, inverseValid;
		Affine world;
		Quaternion worldRot;
		Vector3 worldScale, inv0, inv1, inv2;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; MarkDirty(); } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; MarkDirty(); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; MarkDirty(); } }

		void MarkDirty()
		{
			if (dirty)
				return;
			dirty = true;
			foreach (Transform c in children)
				c.MarkDirty();
		}

		void Recalc()
		{
			if (!dirty)
				return;
			Affine local = Affine.TRS(localPos, localRot, localScl);
			if ((object)parentRaw == null)
			{
				world = local;
				worldRot = localRot;
				worldScale = localScl;
			}
			else
			{
				parentRaw.Recalc();
				world = parentRaw.world.Mul(local);
				worldRot = parentRaw.worldRot * localRot;
				worldScale = EngineMath.Scale(parentRaw.worldScale, localScl);
			}
			dirty = false;
			inverseValid = false;
		}

		internal Affine localToWorld { get { Recalc(); return world; } }

		// Rows of the inverse of the world 3x3 part.
		internal void WorldInverseRows(out Vector3 r0, out Vector3 r1, out Vector3 r2)
		{
			Recalc();
			if (!inverseValid)
			{
				world.InverseRows(out inv0, out inv1, out inv2);
				inverseValid = true;
			}
			r0 = inv0;
			r1 = inv1;
			r2 = inv2;
		}

		public Vector3 position
		{
			get { Recalc(); return world.t; }
			set { localPosition = (object)parentRaw == null ? value : parentRaw.localToWorld.InverseMultiplyPoint(value); }
		}

		public Quaternion rotation
		{
			get { Recalc(); return worldRot; }
			set { localRotation = (object)parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { Recalc(); return worldScale; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return parentRaw; }
			set
			{
				if (ReferenceEquals(value, parentRaw))
					return;
				for (Transform p = value; (object)p != null; p = p.parentRaw)
					if (ReferenceEquals(p, this))
					{
						Debug.LogError("Setting the parent of " + name + " would make a loop");
						return;
					}
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if ((object)parentRaw != null)
					parentRaw.children.Remove(this);
				parentRaw = null;
				if ((object)value != null)
					AttachRaw(value);
				MarkDirty();
				position = pos;
				rotation = rot;
				localScale = (object)value == null ? scale : EngineMath.Divide(scale, value.lossyScale);
				EngineHost.RefreshActive(gameObject);
			}
		}

		internal void AttachRaw(Transform p)
		{
			parentRaw = p;
			p.children.Add(this);
			MarkDirty();
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// This stub only matches the exact name of a direct child, while Unity's Find also accepts
		/// slash-separated paths to deeper children.
		/// </summary>
		public Transform FindChild(string name)
		{
			foreach (Transform c in children)
				if (c.name == name)
					return c;
			return null;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.magnitude > 1e-6f)
				rotation = Quaternion.LookRotation(dir);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRot * EngineMath.AngleAxis(angle, axis);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}

	internal static class EngineMath
	{
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
		public static Vector3 Abs(Vector3 a) { return new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}
	}

	// Local-to-world map: columns c0, c1, c2 of the 3x3 part, and the translation t.
	internal struct Affine
	{
		public Vector3 c0, c1, c2, t;

		public static Affine TRS(Vector3 pos, Quaternion rot, Vector3 scale)
		{
			Affine m;
			m.c0 = rot * new Vector3(scale.x, 0f, 0f);
			m.c1 = rot * new Vector3(0f, scale.y, 0f);
			m.c2 = rot * new Vector3(0f, 0f, scale.z);
			m.t = pos;
			return m;
		}

		public Vector3 MultiplyVector(Vector3 v) { return c0 * v.x + c1 * v.y + c2 * v.z; }
		public Vector3 MultiplyPoint(Vector3 p) { return MultiplyVector(p) + t; }

		public Affine Mul(Affine b)
		{
			Affine m;
			m.c0 = MultiplyVector(b.c0);
			m.c1 = MultiplyVector(b.c1);
			m.c2 = MultiplyVector(b.c2);
			m.t = MultiplyPoint(b.t);
			return m;
		}

		// Rows of the inverse 3x3 part (also the columns of its transpose, which maps normals).
		public void InverseRows(out Vector3 r0, out Vector3 r1, out Vector3 r2)
		{
			Vector3 x = Vector3.Cross(c1, c2);
			float inv = 1f / EngineMath.Dot(c0, x);
			r0 = x * inv;
			r1 = Vector3.Cross(c2, c0) * inv;
			r2 = Vector3.Cross(c0, c1) * inv;
		}

		public Vector3 InverseMultiplyVector(Vector3 v)
		{
			Vector3 r0, r1, r2;
			InverseRows(out r0, out r1, out r2);
			return new Vector3(EngineMath.Dot(r0, v), EngineMath.Dot(r1, v), EngineMath.Dot(r2, v));
		}

		public Vector3 InverseMultiplyPoint(Vector3 p) { return InverseMultiplyVector(p - t); }
	}
}
