// Stand-in for the Unity engine (UnityEngine): Resources; no art ships, so Load finds nothing.
namespace UnityEngine
{
	public sealed class Resources
	{
		public static Object Load(string path)
		{
			return null;
		}
	}
}
