// Stand-in for the Unity engine (UnityEngine): Component, a part attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool enabledActive;

		internal override string GetName() { return owner.name; }
		internal override void SetName(string value) { owner.name = value; }

		internal virtual bool lifecycleEnabled { get { return true; } }

		public Transform transform { get { return owner.transform; } }
		public GameObject gameObject { get { return owner; } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
		public NetworkView networkView { get { return owner.GetComponent<NetworkView>(); } }

		/// <summary>
		/// Unlike Unity, whose GetComponent&lt;T&gt; accepts any type T (interfaces among them),
		/// this stub allows only Component types.
		/// </summary>
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
	}
}
