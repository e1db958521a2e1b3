// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (name, null-on-destroy, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int instanceId = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>
		/// This stub uses plain reference equality, while Unity's Equals also treats a destroyed
		/// object as equal to null, as its == operator does.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				EngineHost.QueueDestroy(obj);
		}

		// ---- cloning ----

		static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component)
				srcRoot = ((Component)original).gameObject;
			if (srcRoot == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.ResetIdentity();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(srcRoot, null, map, pairs);
			root.name = srcRoot.name + "(Clone)";
			Transform st = srcRoot.transform, rt = root.transform;
			rt.localPosition = setPose ? position : st.position;
			rt.localRotation = setPose ? rotation : st.rotation;
			rt.localScale = st.localScale;
			foreach (var p in pairs)
				CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
			foreach (var p in pairs)
				EngineHost.Activate(p.Value);
			return map[original];
		}

		internal void ResetIdentity()
		{
			instanceId = ++nextId;
			destroyed = false;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.tag = src.tag;
			go.activeSelfRaw = src.activeSelf;
			map[src] = go;
			Transform t = go.transform, s = src.transform;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if ((object)parent != null)
				t.AttachRaw(parent);
			go.activeInHierarchyRaw = go.activeSelfRaw && ((object)parent == null || parent.owner.activeInHierarchyRaw);
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour)
					((Behaviour)n).enabledRaw = ((Behaviour)c).enabledRaw;
				go.AttachComponent(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in s.children.ToArray())
				CloneTree(child.gameObject, t, map, pairs);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
		}

		// Fields that Unity would serialize on this type (walking base classes).
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result))
				return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					if (IsSerializable(f.FieldType, false))
						list.Add(f);
				}
			}
			result = list.ToArray();
			fieldCache[type] = result;
			return result;
		}

		static bool IsSerializable(Type t, bool element)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsValueType)
				return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			if (t.IsArray)
				return !element && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), true);
			if (t.IsGenericType)
				return !element && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0], true);
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace != null && t.Namespace.StartsWith("System")))
				return false;
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(type))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || t.IsValueType || t == typeof(string))
				return v;
			Object o = v as Object;
			if ((object)o != null)
			{
				Object r;
				return map.TryGetValue(o, out r) ? r : o;
			}
			if (t.IsArray)
			{
				Array a = (Array)v;
				Type et = t.GetElementType();
				Array n = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(CopyValue(a.GetValue(i), et, map, depth), i);
				return n;
			}
			if (t.IsGenericType)
			{
				Type et = t.GetGenericArguments()[0];
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					n.Add(CopyValue(e, et, map, depth));
				return n;
			}
			if (depth >= 7)
				return null;
			object inst = Activator.CreateInstance(t, true);
			CopyFields(v, inst, t, map, depth + 1);
			return inst;
		}
	}
}
