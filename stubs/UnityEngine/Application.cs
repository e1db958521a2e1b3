// Stand-in for the Unity engine (UnityEngine): Quit records the request; the host ends the run.
namespace UnityEngine
{
	public sealed class Application
	{
		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }
	}
}
