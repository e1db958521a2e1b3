// Stand-in for the Unity engine (UnityEngine): Behaviour (enabled), MonoBehaviour (scripts, coroutines) and yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledRaw = true;

		internal override bool lifecycleEnabled { get { return enabledRaw; } }

		public bool enabled
		{
			get { return enabledRaw; }
			set
			{
				if (enabledRaw == value)
					return;
				enabledRaw = value;
				EngineHost.UpdateEnabledState(this, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal int executionOrder;
		internal EngineHost.ScriptInfo script;

		/// <summary>
		/// Unlike Unity, which can also start and stop coroutines by method name, this stub takes
		/// only an IEnumerator.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineHost.StopCoroutines(this, routine);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this, null);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
