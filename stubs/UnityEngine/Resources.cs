// Stand-in for the Unity engine: Resources (registered prefabs, text files of the Resources folder, blank placeholders for missing art and audio), TextAsset, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly string[] kTextExtensions = { ".xml", ".txt" };
		internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		internal static string s_Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		/// <summary>A registered prefab, then a text file under the Resources folder, then a blank placeholder: a clip under Audio/, else a texture (nothing under Prefabs/).</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Like the engine, a path with an empty folder name ("a//b") names no asset.
			if (path.Contains("//")) return null;
			if (Engine.s_Prefabs.TryGetValue(path, out GameObject prefab)) return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
			if (s_Loaded.TryGetValue(path, out Object cached) && !Object.IsNull(cached) && systemTypeInstance.IsInstanceOfType(cached)) return cached;
			Object found = LoadText(path);
			if (found == null && !path.StartsWith("Prefabs/"))
			{
				string name = path.Substring(path.LastIndexOf('/') + 1);
				found = path.StartsWith("Audio/") ? new AudioClip(name) : (Object)new Texture { name = name };
			}
			if (found == null || !systemTypeInstance.IsInstanceOfType(found)) return null;
			return s_Loaded[path] = found;
		}

		static TextAsset LoadText(string path)
		{
			string file = kTextExtensions.Select(e => Path.Combine(s_Root, path + e)).FirstOrDefault(File.Exists);
			return file == null ? null : new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			Engine.s_Pending.Add(op);
			return op;
		}
	}

	/// <summary>A bundle file opened from disk; its objects are the prefabs the host registered under their name (or a path ending in /name), else blank textures.</summary>
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
		public static AssetBundle CreateFromFile(string path) => File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
		public Object Load(string name)
		{
			if (m_Destroyed) return null;
			GameObject prefab = Engine.s_Prefabs.FirstOrDefault(kv => kv.Key == name || kv.Key.EndsWith("/" + name)).Value;
			if (prefab != null) return prefab;
			if (!m_Loaded.TryGetValue(name, out Object o)) m_Loaded[name] = o = new Texture { name = name };
			return o;
		}
		public void Unload(bool unloadAllLoadedObjects) => m_Destroyed = true;
	}
}
