// Stand-in for the Unity engine: AudioClip and AudioSource (nothing is heard; a clip "plays" for its length in engine time).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip(string name) { this.name = name; }
		/// <summary>A blank clip lasts one second.</summary>
		public float length => 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_Start, m_OneShotEnd;
		/// <summary>The names of the clips played, in order (what the player heard).</summary>
		internal static readonly System.Collections.Generic.List<string> s_Played = new System.Collections.Generic.List<string>();

		static float Now => Time.realtimeSinceStartup;
		bool Audible => m_Enabled && gameObject.activeInHierarchy;

		public bool isPlaying => Audible && ((m_Playing && clip != null && (loop || Now - m_Start < clip.length)) || Now < m_OneShotEnd);

		public void Play()
		{
			if (!Audible) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (clip != null) s_Played.Add(clip.name);
			m_Start = Now;
			m_Playing = true;
		}
		public void Stop() { m_Playing = false; m_OneShotEnd = 0f; }
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null || !Audible) return;
			s_Played.Add(clip.name);
			m_OneShotEnd = Math.Max(m_OneShotEnd, Now + clip.length);
		}
	}
}
