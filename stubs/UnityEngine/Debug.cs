// Stand-in for the Unity engine (UnityEngine): log messages go to standard output, one line each.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context argument is ignored; Unity links the message to it.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void Break() { Console.Out.WriteLine("Debug.Break"); }

		static void Write(string prefix, object message)
		{
			Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}
}
