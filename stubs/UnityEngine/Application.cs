// Stand-in for the Unity engine: Application, Time, Debug, SystemInfo and their enums (the device runs Android).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	/// <summary>
	/// Lacks Unity's ReachableViaCarrierDataNetwork (1).
	/// </summary>
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
	/// <summary>The engine's values (the game saves the language as its number).</summary>
	public enum SystemLanguage { English = 10, French = 14, German = 15, Portuguese = 28, Spanish = 34, ChineseSimplified = 40, Unknown = 42 }
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		internal static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
		internal static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		internal static SystemLanguage s_Language = SystemLanguage.English;
		internal static readonly List<string> s_OpenedUrls = new List<string>();

		/// <summary>
		/// Always Android here, unlike Unity, which reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isPlaying => true;
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string persistentDataPath => Directory.CreateDirectory(s_PersistentDataPath).FullName;
		/// <summary>
		/// Only stored: nothing here paces frames by it, as Unity does.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability => s_Reachability;
		public static SystemLanguage systemLanguage => s_Language;

		/// <summary>
		/// Only records the URL; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) => s_OpenedUrls.Add(url);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.LoadLevelAsync(name);
	}

	public static class Time
	{
		internal const float kFixedDeltaTime = 0.02f;
		internal static float frameStep = 1f / 30f, s_FixedTime;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		/// <summary>
		/// realtimeSinceStartup moves by the fixed frameStep too, not by the wall clock as in
		/// Unity.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			realtimeSinceStartup += frameStep;
			deltaTime = frameStep;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = s_FixedTime = 0f;
			frameCount = 0;
			frameStep = 1f / 30f;
		}
	}

	public static class Debug
	{
		internal static readonly List<string> s_Lines = new List<string>();
		internal static Action<LogType, string> s_OnLog;

		static void Write(LogType type, object message)
		{
			string text = message?.ToString() ?? "Null";
			s_Lines.Add(type == LogType.Log ? text : type + ": " + text);
			s_OnLog?.Invoke(type, text);
		}

		public static void Log(object message) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogException(Exception exception) => Write(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}\n{exception.StackTrace}");
	}

	public static class SystemInfo
	{
		public static string deviceModel => "StandIn Tablet";
		public static string operatingSystem => "Android OS 4.4.2 / API-19";
		public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
	}
}
