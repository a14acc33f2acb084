// Stand-in for the Unity engine: AudioClip and AudioSource (nothing is heard; a clip "plays" for its length in engine time).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float m_Length;
		internal AudioClip(string name, float length) { this.name = name; m_Length = length; }
		public float length => m_Length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Start, m_PausedAt, m_OneShotEnd;
		/// <summary>The names of the clips played, in order (what the player heard).</summary>
		internal static readonly System.Collections.Generic.List<string> s_Played = new System.Collections.Generic.List<string>();

		static float Now => Time.realtimeSinceStartup;
		float Rate => Math.Abs(pitch) < 1e-4f ? 1e-4f : Math.Abs(pitch);
		bool Audible => m_Enabled && gameObject.activeInHierarchy;

		internal override void EngineAwake() { if (playOnAwake && clip != null && m_Enabled) Play(); }

		public bool isPlaying => Audible && ((m_Playing && clip != null && (loop || (Now - m_Start) * Rate < clip.length)) || Now < m_OneShotEnd);

		/// <summary>Playback position in seconds.</summary>
		public float time
		{
			get
			{
				if (clip == null || clip.length <= 0f) return 0f;
				float t = m_Paused ? m_PausedAt : m_Playing ? (Now - m_Start) * Rate : 0f;
				return loop ? t % clip.length : Math.Min(t, clip.length);
			}
			set { m_Start = Now - value / Rate; m_PausedAt = value; }
		}

		public void Play()
		{
			if (!Audible) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (!m_Paused && clip != null) s_Played.Add(clip.name);
			m_Start = Now - (m_Paused ? m_PausedAt / Rate : 0f);
			m_Playing = true;
			m_Paused = false;
		}
		public void Play(ulong delay) => Play();
		public void Stop() { m_Playing = m_Paused = false; m_OneShotEnd = 0f; }
		public void Pause()
		{
			if (!m_Playing) return;
			m_PausedAt = (Now - m_Start) * Rate;
			m_Playing = false;
			m_Paused = true;
		}
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !Audible) return;
			s_Played.Add(clip.name);
			m_OneShotEnd = Math.Max(m_OneShotEnd, Now + clip.length / Rate);
		}
	}
}
