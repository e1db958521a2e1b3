// Stand-in for the Unity engine (UnityEngine): cursor state of the screen.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
	}
}
