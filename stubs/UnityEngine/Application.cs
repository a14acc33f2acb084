// Stand-in for the Unity engine: Application, Time, Debug, SystemInfo and their enums (the device runs Android).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		internal static string s_LoadedLevelName = "";
		internal static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
		internal static string s_DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		internal static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		internal static SystemLanguage s_Language = SystemLanguage.English;
		internal static readonly List<string> s_OpenedUrls = new List<string>();
		internal static bool s_QuitRequested;

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static string dataPath => s_DataPath;
		public static string persistentDataPath => Directory.CreateDirectory(s_PersistentDataPath).FullName;
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability => s_Reachability;
		public static SystemLanguage systemLanguage => s_Language;
		public static string loadedLevelName => s_LoadedLevelName;

		public static void OpenURL(string url) => s_OpenedUrls.Add(url);
		public static void Quit() => s_QuitRequested = true;
		public static void LoadLevel(string name) => Engine.LoadLevel(name, false);
		public static void LoadLevelAdditive(string name) => Engine.LoadLevel(name, true);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.LoadLevelAsync(name, true);
	}

	public static class Time
	{
		internal static float s_LevelLoadTime;
		internal static float frameStep = 1f / 30f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad => time - s_LevelLoadTime;
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = frameStep;
			realtimeSinceStartup += frameStep;
			deltaTime = frameStep * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = s_LevelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameStep = 1f / 30f;
		}
	}

	public static class Debug
	{
		internal static readonly List<string> s_Lines = new List<string>();
		internal static Action<LogType, string> s_OnLog;
		public static bool isDebugBuild => true;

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
