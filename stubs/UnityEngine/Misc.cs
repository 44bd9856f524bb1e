// Stand-in for the engine's small services (UnityEngine): Debug, SystemInfo, SleepTimeout, WWW and
// the inspector attribute, written for this game's build.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			PlayerLoop.Print(message == null ? "Null" : message.ToString());
		}

		// Draws nothing: debug lines are the renderer's job, and this stand-in has no renderer.
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
		{
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return Environment.MachineName + " (" + Environment.OSVersion + ", " + Environment.ProcessorCount + " processors)"; }
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// A download that never goes out: this stand-in makes no network calls.
	public class WWW
	{
		public string error { get; private set; }

		public WWW(string url)
		{
			error = "No network access in this stand-in (" + url + " was not fetched)";
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
