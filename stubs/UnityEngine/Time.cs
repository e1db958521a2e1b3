// Stand-in for the Unity engine (UnityEngine): game time, advanced by EngineHost.Step.
namespace UnityEngine
{
	public sealed class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}
}
