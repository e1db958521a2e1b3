// Stand-in for the Unity engine (UnityEngine): GameObject, a named, layered, tagged holder of components in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfRaw = true;
		internal bool activeInHierarchyRaw = true;
		readonly Transform trans;
		string tagName = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			AttachComponent(trans);
			EngineHost.RegisterObject(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored; Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any tag is accepted; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return activeSelfRaw; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			if (activeSelfRaw == value)
				return;
			activeSelfRaw = value;
			EngineHost.RefreshActive(this);
		}

		internal void AttachComponent(Component c)
		{
			c.owner = this;
			components.Add(c);
			EngineHost.RegisterComponent(c);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add " + componentType.Name + " to " + name);
				return null;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.requiredType != null && GetComponent(r.requiredType) == null)
					AddComponent(r.requiredType);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			EngineHost.Activate(c);
			return c;
		}

		public T[] GetComponents<T>() where T : Component
		{
			var list = new List<T>();
			foreach (Component c in components)
			{
				T t = c as T;
				if ((object)t != null)
					list.Add(t);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<Component>();
			CollectInChildren(typeof(T), false, list);
			T[] result = new T[list.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = (T)list[i];
			return result;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !activeInHierarchyRaw)
				return;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					into.Add(c);
			foreach (Transform child in trans.children)
				child.gameObject.CollectInChildren(type, includeInactive, into);
		}
	}
}
