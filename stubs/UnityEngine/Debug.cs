// Stand-in for Unity's API: Debug
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Raised with every line written, for tests.
		public static event Action<string> Logged;

		static void Write(string line)
		{
			Console.Out.WriteLine(line);
			Action<string> h = Logged;
			if (h != null) h(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("WARNING: " + message); }
		public static void LogError(object message) { Write("ERROR: " + message); }
		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + (e.StackTrace ?? "").Split('\n')[0].Trim()); }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
