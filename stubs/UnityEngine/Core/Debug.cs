// Stand-in for part of the Unity engine: Debug (log lines go to the console).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine("Log: " + Text(message)); }
		/// <summary>
		/// The context object is ignored here, while Unity links the logged message to it.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception)
		{
			while (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
				exception = exception.InnerException;
			Console.Out.WriteLine("Exception: " + exception);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		/// <summary>
		/// These draw nothing in this stub, while Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
