// Stand-in for the Unity engine (UnityEngine): the engine's own loop, driven by the host (scene load, frame step, quit, settings).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class ScriptInfo
		{
			internal MethodInfo awake, start, update, lateUpdate, onEnable, onDisable, onDestroy, onApplicationQuit, onTriggerEnter, onTriggerExit;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static string[] layerNames = BuiltinLayers();
		internal static bool loading;

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly HashSet<Object> pendingSet = new HashSet<Object>();
		static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		static readonly Dictionary<Type, ScriptInfo> scriptCache = new Dictionary<Type, ScriptInfo>();
		static readonly List<MonoBehaviour> frameBehaviours = new List<MonoBehaviour>();
		static readonly List<Collider> activeColliders = new List<Collider>();
		static List<(Collider, Collider)> overlapList = new List<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> overlapSet = new HashSet<(Collider, Collider)>();
		static int frame;
		static double now;
		static bool hasQuit;

		static string[] BuiltinLayers()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		// ---- host API ----

		public static void AddLayer(int index, string name)
		{
			layerNames[index] = name;
		}

		public static void SetExecutionOrder(Type type, int order)
		{
			executionOrder[type] = order;
		}

		public static void LoadScene(Action build)
		{
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			var all = new List<Component>();
			foreach (GameObject go in objects)
				if (!go.destroyed)
					all.AddRange(go.components);
			all.Sort((a, b) =>
			{
				int c = OrderOf(a).CompareTo(OrderOf(b));
				return c != 0 ? c : a.instanceId.CompareTo(b.instanceId);
			});
			foreach (Component c in all)
				Activate(c);
		}

		public static void Step(float deltaTime)
		{
			frame++;
			now += deltaTime;
			Time.deltaTime = deltaTime;
			Time.time = (float)now;
			CheckTriggers();
			frameBehaviours.Clear();
			frameBehaviours.AddRange(behaviours);
			foreach (MonoBehaviour b in frameBehaviours)
				if (!b.started && !b.destroyed && b.enabledActive)
				{
					b.started = true;
					// A Start that returns IEnumerator is invoked and its result dropped, so its
					// body never runs; Unity runs such a Start as a coroutine.
					Invoke(b, b.script.start, null);
				}
			foreach (MonoBehaviour b in frameBehaviours)
				if (b.script.update != null && b.started && !b.destroyed && b.enabledActive)
					Invoke(b, b.script.update, null);
			RunCoroutines();
			foreach (MonoBehaviour b in frameBehaviours)
				if (b.script.lateUpdate != null && b.started && !b.destroyed && b.enabledActive)
					Invoke(b, b.script.lateUpdate, null);
			ProcessDestroys();
			Input.EndFrame();
			if (Application.quitRequested)
				Quit();
		}

		public static void Quit()
		{
			if (hasQuit)
				return;
			hasQuit = true;
			// Only OnApplicationQuit runs; Unity then also tears the scene down, so scripts get
			// OnDisable and OnDestroy too.
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed)
					Invoke(b, b.script.onApplicationQuit, null);
		}

		public static IEnumerable<GameObject> AllObjects
		{
			get { return objects.FindAll(o => !o.destroyed); }
		}

		public static GameObject Find(string name)
		{
			GameObject inactive = null;
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.name != name)
					continue;
				if (go.activeInHierarchyRaw)
					return go;
				// The first inactive match is kept as a fallback, so Find can return an inactive
				// object; Unity's GameObject.Find returns only active ones.
				if (inactive == null)
					inactive = go;
			}
			return inactive;
		}

		// ---- registration and lifecycle ----

		static int OrderOf(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			return b == null ? 0 : b.executionOrder;
		}

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				b.script = GetScript(b.GetType());
				int order;
				executionOrder.TryGetValue(b.GetType(), out order);
				b.executionOrder = order;
				int i = behaviours.Count;
				while (i > 0 && behaviours[i - 1].executionOrder > order)
					i--;
				behaviours.Insert(i, b);
			}
			if (c is Collider)
				colliders.Add((Collider)c);
			if (c is Camera)
				cameras.Add((Camera)c);
		}

		// Awake once the object is active in the hierarchy, then OnEnable if enabled.
		internal static void Activate(Component c)
		{
			if (c.destroyed || loading)
				return;
			if (!c.awoken && c.owner.activeInHierarchyRaw)
			{
				c.awoken = true;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					Invoke(b, b.script.awake, null);
			}
			UpdateEnabledState(c, false);
		}

		internal static void UpdateEnabledState(Component c, bool dying)
		{
			bool want = !dying && c.awoken && !c.destroyed && c.lifecycleEnabled && c.owner.activeInHierarchyRaw;
			if (want == c.enabledActive)
				return;
			c.enabledActive = want;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
				Invoke(b, want ? b.script.onEnable : b.script.onDisable, null);
		}

		internal static void RefreshActive(GameObject go)
		{
			var changed = new List<GameObject>();
			Recompute(go, changed);
			foreach (GameObject g in changed)
				foreach (Component c in g.components.ToArray())
				{
					if (g.activeInHierarchyRaw)
						Activate(c);
					else
					{
						UpdateEnabledState(c, false);
						if (c is MonoBehaviour)
							StopCoroutines((MonoBehaviour)c, null);
					}
				}
		}

		static void Recompute(GameObject go, List<GameObject> changed)
		{
			Transform p = go.transform.parentRaw;
			bool active = go.activeSelfRaw && ((object)p == null || p.owner.activeInHierarchyRaw);
			if (active == go.activeInHierarchyRaw)
				return;
			go.activeInHierarchyRaw = active;
			changed.Add(go);
			foreach (Transform child in go.transform.children)
				Recompute(child.owner, changed);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o)
		{
			if (pendingSet.Add(o))
				pendingDestroy.Add(o);
		}

		static void ProcessDestroys()
		{
			bool any = false;
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				pendingSet.Clear();
				foreach (Object o in batch)
					if (!o.destroyed)
					{
						DestroyNow(o);
						any = true;
					}
			}
			if (any)
			{
				objects.RemoveAll(o => o.destroyed);
				behaviours.RemoveAll(o => o.destroyed);
				colliders.RemoveAll(o => o.destroyed);
				cameras.RemoveAll(o => o.destroyed);
			}
		}

		static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null)
			{
				var tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						Retire(c);
				Transform p = go.transform.parentRaw;
				if ((object)p != null)
					p.children.Remove(go.transform);
				go.transform.parentRaw = null;
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
				}
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Can't destroy the Transform of " + comp.name);
					return;
				}
				Retire(comp);
				comp.owner.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			o.destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children)
				CollectTree(child.owner, into);
		}

		static void Retire(Component c)
		{
			UpdateEnabledState(c, true);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				StopCoroutines(b, null);
				if (b.awoken)
					Invoke(b, b.script.onDestroy, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			if (!owner.gameObject.activeInHierarchyRaw)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner) && (routine == null || ReferenceEquals(co.routine, routine)))
					co.done = true;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more || co.done)
			{
				co.done = true;
				foreach (Coroutine w in coroutines.ToArray())
					if (ReferenceEquals(w.waitFor, co) && !w.done && !w.owner.destroyed)
						Advance(w);
				return;
			}
			object y = co.routine.Current;
			co.resumeFrame = frame + 1;
			co.waitFor = y as Coroutine;
			// Any other yielded value, WaitForEndOfFrame included, waits one frame here; Unity
			// resumes after WaitForEndOfFrame later in the same frame.
			co.resumeTime = y is WaitForSeconds ? now + ((WaitForSeconds)y).seconds : 0.0;
		}

		static void RunCoroutines()
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done)
					continue;
				if (co.owner.destroyed)
				{
					co.done = true;
					continue;
				}
				if (frame < co.resumeFrame || now + 1e-6 < co.resumeTime || (co.waitFor != null && !co.waitFor.done))
					continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- triggers ----

		static void CheckTriggers()
		{
			activeColliders.Clear();
			bool anyTrigger = false;
			foreach (Collider c in colliders)
				if (!c.destroyed && c.enabled && c.owner.activeInHierarchyRaw)
				{
					activeColliders.Add(c);
					anyTrigger |= c.isTrigger;
				}
			if (!anyTrigger && overlapList.Count == 0)
				return;
			var current = new List<(Collider, Collider)>();
			if (anyTrigger)
			{
				var bounds = new Bounds[activeColliders.Count];
				for (int i = 0; i < bounds.Length; i++)
					bounds[i] = activeColliders[i].bounds;
				for (int i = 0; i < bounds.Length; i++)
				{
					Collider a = activeColliders[i];
					if (!a.isTrigger)
						continue;
					for (int j = 0; j < bounds.Length; j++)
					{
						Collider b = activeColliders[j];
						// Pairs come from overlapping axis-aligned bounds, and no Rigidbody is
						// needed; Unity tests the real collider shapes and needs a Rigidbody on
						// one side.
						if (j == i || (b.isTrigger && j < i) || ReferenceEquals(a.owner, b.owner) || !bounds[i].Overlaps(bounds[j]))
							continue;
						current.Add(a.instanceId < b.instanceId ? (a, b) : (b, a));
					}
				}
			}
			var currentSet = new HashSet<(Collider, Collider)>(current);
			foreach (var pair in overlapList)
				if (!currentSet.Contains(pair))
				{
					SendTrigger(pair.Item1.owner, false, pair.Item2);
					SendTrigger(pair.Item2.owner, false, pair.Item1);
				}
			foreach (var pair in current)
				if (!overlapSet.Contains(pair))
				{
					SendTrigger(pair.Item1.owner, true, pair.Item2);
					SendTrigger(pair.Item2.owner, true, pair.Item1);
				}
			overlapList = current;
			overlapSet = currentSet;
		}

		static void SendTrigger(GameObject go, bool enter, Collider other)
		{
			if (go.destroyed || !go.activeInHierarchyRaw)
				return;
			object[] args = { other };
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed)
					Invoke(b, enter ? b.script.onTriggerEnter : b.script.onTriggerExit, args);
			}
		}

		// ---- messages ----

		static ScriptInfo GetScript(Type type)
		{
			ScriptInfo s;
			if (scriptCache.TryGetValue(type, out s))
				return s;
			s = new ScriptInfo();
			s.awake = FindMessage(type, "Awake", null);
			s.start = FindMessage(type, "Start", null);
			s.update = FindMessage(type, "Update", null);
			s.lateUpdate = FindMessage(type, "LateUpdate", null);
			s.onEnable = FindMessage(type, "OnEnable", null);
			s.onDisable = FindMessage(type, "OnDisable", null);
			s.onDestroy = FindMessage(type, "OnDestroy", null);
			s.onApplicationQuit = FindMessage(type, "OnApplicationQuit", null);
			s.onTriggerEnter = FindMessage(type, "OnTriggerEnter", typeof(Collider));
			// OnTriggerStay is never looked up or sent; Unity sends it every physics step while a
			// pair overlaps.
			s.onTriggerExit = FindMessage(type, "OnTriggerExit", typeof(Collider));
			scriptCache[type] = s;
			return s;
		}

		static MethodInfo FindMessage(Type type, string name, Type arg)
		{
			Type[] sig = arg == null ? Type.EmptyTypes : new Type[] { arg };
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
				if (m != null)
					return m;
			}
			return null;
		}

		// Calls a script method; an exception is printed and the frame goes on, as in Unity.
		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			if (m == null)
				return;
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		static void LogException(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message;
			if (e.StackTrace != null)
			{
				string[] lines = e.StackTrace.Split('\n');
				int shown = 0;
				foreach (string line in lines)
					if (shown < 3 && !line.Contains(" System.Reflection."))
					{
						text += "\n  " + line.Trim();
						shown++;
					}
			}
			Debug.LogError(text);
		}
	}
}
