// The start: the host part of the engine. It loads the launch scene, runs the frames, feeds a short script of taps,
// drags and waits, and prints each screen the flow opens, what the device's Java side was asked, and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	const string Usage = "usage: [SCRIPT|-] [--data DIR] [--fresh]   script lines: tap X Y | tap NAME | drag X1 Y1 X2 Y2 | drag NAME1 NAME2 | wait S | back | gate";

	static int s_JavaSeen, s_UrlsSeen;
	static View s_Screen, s_Opening;
	static int s_OpeningFrame;
	static bool s_StoreWatched;
	static readonly Watcher s_Watcher = new Watcher();
	static readonly Dictionary<TextMesh, string> s_Texts = new Dictionary<TextMesh, string>();

	static int Main(string[] args)
	{
		string data = Path.Combine(Path.GetTempPath(), "house-of-puzzles"), script = null;
		bool fresh = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--fresh") fresh = true;
			else if (args[i].StartsWith("--")) { Console.WriteLine(Usage); return 2; }
			else script = args[i];
		}
		if (fresh && Directory.Exists(data)) Directory.Delete(data, true);
		Directory.CreateDirectory(data);
		Host.PersistentDataPath = data;
		Host.Reset(keepPlayerPrefs: true);
		// The device's Java side tells the app's version (the settings show it).
		Host.SetJavaAnswer("GetApplicationVersion", "1.0");
		Scenes.PutFiles();
		Host.OnLog += (type, text) => Console.WriteLine(type == LogType.Log ? "  log: " + text : $"  {type.ToString().ToUpper()}: {text}");
		Console.WriteLine($"data folder {data}: expansion file and the free pack's server in place");
		Scenes.RegisterAll();
		Scenes.Launch();
		Poll();

		// The splash (video, then the last step) leads to the title screen by itself.
		for (int i = 0; i < 30 / Host.FrameStep && s_Screen?.name != "TitleScreen"; i++) Frame();
		Wait(1f);

		IEnumerable<string> lines = script == null ? (Console.IsInputRedirected ? ReadLines(Console.In) : new string[0])
			: script == "-" ? ReadLines(Console.In) : File.ReadAllLines(script);
		foreach (string line in lines) Run(line.Trim());
		return 0;
	}

	static IEnumerable<string> ReadLines(TextReader reader)
	{
		for (string line; (line = reader.ReadLine()) != null;) yield return line;
	}

	static void Run(string line)
	{
		if (line == "") return;
		Console.WriteLine(line.StartsWith("#") ? line : "> " + line);
		if (line.StartsWith("#")) return;
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int at = 1;
		switch (w[0])
		{
			case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				Wait(seconds);
				break;
			case "tap":
				if (Point(w, ref at, out Vector2 p)) Tap(p);
				break;
			case "drag":
				if (Point(w, ref at, out Vector2 from) && Point(w, ref at, out Vector2 to))
				{
					Host.Drag(from.x, from.y, to.x, to.y);
					Poll();
				}
				break;
			case "back":
				Host.PressKey(KeyCode.Escape);
				Poll();
				break;
			case "gate":
				Gate();
				break;
			default:
				Console.WriteLine("  ? " + Usage);
				break;
		}
	}

	/// <summary>Reads a point from the script: two numbers (screen pixels) or the name of an object on screen.</summary>
	static bool Point(string[] w, ref int at, out Vector2 point)
	{
		point = default;
		if (at + 1 < w.Length && float.TryParse(w[at], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
			&& float.TryParse(w[at + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
		{
			point = new Vector2(x, y);
			at += 2;
			return true;
		}
		GameObject go = at < w.Length ? Scenes.Find(w[at]) : null;
		if (go == null)
		{
			Console.WriteLine(at < w.Length ? $"  no '{w[at]}' on screen" : "  ? " + Usage);
			return false;
		}
		point = Scenes.ScreenPoint(go);
		at++;
		return true;
	}

	static void Tap(Vector2 p)
	{
		Host.Tap(p.x, p.y);
		Poll();
	}

	/// <summary>Types the parents' gate code as a person would: reads the number words the popup shows and taps those keys.</summary>
	static void Gate()
	{
		TextMesh code = Scenes.Find("CodeText")?.GetComponent<TextMesh>();
		if (code == null)
		{
			Console.WriteLine("  no parents' gate on screen");
			return;
		}
		foreach (string word in code.text.Split(", "))
		{
			int digit = Enumerable.Range(0, 10).FirstOrDefault(d => LocalizationManager.Instance.GetLocalizedString("NUMBER_" + d) == word);
			Console.WriteLine($"  reads \"{word}\", taps Key{digit}");
			Tap(Scenes.ScreenPoint("Key" + digit));
		}
	}

	static void Wait(float seconds)
	{
		for (int i = 0; i < Mathf.CeilToInt(seconds / Host.FrameStep - 1e-4f); i++) Frame();
	}

	static void Frame()
	{
		Host.Frame();
		Poll();
	}

	/// <summary>Prints what changed: the device's Java calls, opened URLs, the screen on top, texts shown, store results.</summary>
	static void Poll()
	{
		for (; s_JavaSeen < Host.JavaCalls.Count; s_JavaSeen++)
		{
			JavaCall c = Host.JavaCalls[s_JavaSeen];
			Console.WriteLine($"  java: {c.ClassName}.{c.Method}({string.Join(", ", c.Args)})");
		}
		for (; s_UrlsSeen < Host.OpenedUrls.Count; s_UrlsSeen++) Console.WriteLine("  url: " + Host.OpenedUrls[s_UrlsSeen]);
		if (!s_StoreWatched && !DownloadableStore.IsInstanceNull)
		{
			DownloadableStore.Instance.RegisterObserver(s_Watcher);
			s_StoreWatched = true;
		}
		// A screen is shown once opened, a frame after it loaded.
		View screen = FlowManager.Instance.CurrentView;
		if (screen != s_Opening)
		{
			s_Opening = screen;
			s_OpeningFrame = Time.frameCount;
		}
		if (s_Opening != s_Screen && Time.frameCount > s_OpeningFrame)
		{
			s_Screen = s_Opening;
			if (screen != null)
			{
				Console.WriteLine($"[screen] {screen.name}: {string.Join("  ", Buttons(screen.transform.root).Select(Label))}");
				foreach (Subject subject in screen.transform.root.GetComponentsInChildren<PuzzleController>().Concat<Subject>(screen.transform.root.GetComponentsInChildren<PuzzlePiece>(true)))
				{
					subject.RegisterObserver(s_Watcher);
				}
			}
		}
		foreach (GameObject go in Host.SceneObjects)
		{
			TextMesh text = go.activeInHierarchy ? go.GetComponent<TextMesh>() : null;
			if (text == null || (s_Texts.TryGetValue(text, out string shown) ? shown : "") == text.text) continue;
			s_Texts[text] = text.text;
			Console.WriteLine($"  text {go.name}: \"{text.text}\"");
		}
	}

	/// <summary>The buttons a player can tap: the top screen's and those of objects outside the flow's views (the more-apps button).</summary>
	static IEnumerable<UIButton> Buttons(Transform screen) => Host.SceneObjects
		.Where(go => go.activeInHierarchy && go.GetComponent<UIButton>() != null && go.GetComponent<Collider>().enabled)
		.Where(go => go.transform.root == screen || go.transform.root.GetComponent<View>() == null)
		.Select(go => go.GetComponent<UIButton>());

	static string Label(UIButton b) => b switch
	{
		HouseButton h => h.name + (h.MenuState == ActionStateUIButton.MenuItemState.locked ? "[locked]" : "") + $"[{SaveManager.Instance.GetStarsAcquired(h.m_RoomIndex)} stars]",
		PuzzleSelectionButton p => p.name + (p.m_CompletionStar.activeInHierarchy ? "[star]" : ""),
		_ when b.transform.parent?.GetComponent<PackController>() is PackController pack => pack.name + "/" + b.name + (pack.Pack.IsUnlocked ? "[unlocked]" : ""),
		_ => b.name,
	};

	/// <summary>Prints the store's purchase and download results, and the pieces and state of a puzzle.</summary>
	sealed class Watcher : IObserver
	{
		public void OnNotify(ISubject subject, object args)
		{
			string what = args switch
			{
				DownloadableStore.sTransaction t => $"{t.productName} {t.result}",
				PuzzlePiece.ePuzzleAnimationState.SnapDone => "snapped onto the board",
				PuzzlePiece.ePuzzleAnimationState.MoveBackDone => "went back to the tray",
				PuzzleController.eState state => state.ToString(),
				_ => null,
			};
			if (what != null) Console.WriteLine($"  {((Component)subject).name}: {what}");
		}
	}
}
