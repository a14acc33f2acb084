// Stand-in for the Unity engine: the host side of the player (what the engine's runtime and the device do): frames, input, scenes, prefabs, and what the game asked of the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Drives the stand-in engine: builds nothing of the game, only runs frames and feeds the device's side.</summary>
	public static class Host
	{
		/// <summary>Destroys every object and clears scenes, prefabs, time, input, records and log; PlayerPrefs are deleted unless kept.</summary>
		public static void Reset(bool keepPlayerPrefs = false)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Application.s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.s_Language = SystemLanguage.English;
			Application.s_OpenedUrls.Clear();
			AudioSource.s_Played.Clear();
			Application.targetFrameRate = -1;
			AndroidJavaObject.s_Calls.Clear();
			AndroidJavaObject.s_Answers.Clear();
			Debug.s_Lines.Clear();
			Debug.s_OnLog = null;
			Resources.s_Loaded.Clear();
			TouchScreenKeyboard.s_Current = null;
			TouchScreenKeyboard.hideInput = false;
			Random.Reset();
			if (!keepPlayerPrefs && File.Exists(PlayerPrefs.FilePath)) File.Delete(PlayerPrefs.FilePath);
			PlayerPrefs.Unload();
		}

		/// <summary>Runs a builder with Awake/OnEnable held back until it returns, as when the engine loads a scene.</summary>
		public static void Build(Action build) => Engine.Build(build);
		/// <summary>A scene that Application.LoadLevelAdditiveAsync builds by name.</summary>
		public static void RegisterScene(string name, Action build) => Engine.s_Scenes[name] = build;
		/// <summary>Builds a prefab (outside the scene, no Awake) that Resources.Load(path) returns.</summary>
		public static void RegisterPrefab(string resourcesPath, Func<GameObject> build)
		{
			Engine.s_AssetMode++;
			try { Engine.s_Prefabs[resourcesPath] = build(); }
			finally { Engine.s_AssetMode--; }
		}

		public static string ResourcesPath { get => Resources.s_Root; set => Resources.s_Root = value; }
		/// <summary>Where PlayerPrefs are kept (Application.persistentDataPath); changing it rereads them from there.</summary>
		public static string PersistentDataPath
		{
			get => Application.s_PersistentDataPath;
			set { Application.s_PersistentDataPath = value; PlayerPrefs.Unload(); }
		}
		/// <summary>Seconds of game time per frame (default 1/30).</summary>
		public static float FrameStep { get => Time.frameStep; set => Time.frameStep = value; }

		public static void Frame() => Engine.Frame();
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float seconds) => RunFrames(Mathf.CeilToInt(seconds / Time.frameStep - 1e-4f));

		/// <summary>Runs one frame in which a touch begins at these screen coordinates (pixels, origin bottom left).</summary>
		public static void TouchDown(float x, float y) => TouchFrame(TouchPhase.Began, x, y);
		public static void TouchMove(float x, float y) => TouchFrame(TouchPhase.Moved, x, y);
		public static void TouchUp(float x, float y) => TouchFrame(TouchPhase.Ended, x, y);
		static void TouchFrame(TouchPhase phase, float x, float y)
		{
			Input.s_NextTouch = (phase, new Vector2(x, y));
			Frame();
		}
		/// <summary>Two frames: the touch begins, then ends, at the same point.</summary>
		public static void Tap(float x, float y) { TouchDown(x, y); TouchUp(x, y); }
		/// <summary>A touch that begins at (x1, y1), moves there over the given number of frames, then ends.</summary>
		public static void Drag(float x1, float y1, float x2, float y2, int steps = 5)
		{
			TouchDown(x1, y1);
			for (int i = 1; i <= steps; i++) TouchMove(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
			TouchUp(x2, y2);
		}
		/// <summary>Two frames: the key goes down, then up (KeyCode.Escape is the Android back button).</summary>
		public static void PressKey(KeyCode key)
		{
			Input.s_NextDown.Add(key);
			RunFrames(2);
		}

		public static void Pause(bool paused) => Engine.Broadcast("OnApplicationPause", paused, true);
		public static void SetInternetReachability(NetworkReachability reachability) => Application.s_Reachability = reachability;
		public static void SetSystemLanguage(SystemLanguage language) => Application.s_Language = language;

		/// <summary>The open touch keyboard, if any; KeyboardInput types into it, and done closes it.</summary>
		public static TouchScreenKeyboard Keyboard => TouchScreenKeyboard.s_Current;
		public static void KeyboardInput(string text, bool done = false)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.s_Current;
			if (k == null) return;
			k.text = text;
			if (done) k.active = false;
		}

		/// <summary>What the device's Java side answers to a method (by name) that returns a value, instead of the default.</summary>
		public static void SetJavaAnswer(string method, object answer) => AndroidJavaObject.s_Answers[method] = answer;
		public static IReadOnlyList<JavaCall> JavaCalls => AndroidJavaObject.s_Calls;
		public static JavaCall[] FindJavaCalls(string method) => AndroidJavaObject.s_Calls.Where(c => c.Method == method).ToArray();
		public static IReadOnlyList<string> OpenedUrls => Application.s_OpenedUrls;
		/// <summary>The names of the clips each AudioSource played (Play or PlayOneShot), in order.</summary>
		public static IReadOnlyList<string> PlayedClips => AudioSource.s_Played;
		public static IReadOnlyList<string> LogLines => Debug.s_Lines;
		/// <summary>Each Debug line as it is written (cleared by Reset).</summary>
		public static event Action<LogType, string> OnLog { add => Debug.s_OnLog += value; remove => Debug.s_OnLog -= value; }
		/// <summary>The scene's objects (active or not) in creation order.</summary>
		public static GameObject[] SceneObjects => Engine.s_Objects.ToArray();
	}
}
