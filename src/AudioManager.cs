using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's audio on four channels: music (looping by default), sound effects, UI sounds
/// and voice lines. Created with its own object, kept across scenes, on first use.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private const float MUSIC_FADE_TIME = 1f;

	private static AudioManager m_Instance;

	private AudioSource m_MusicSource;
	private AudioSource m_SFXSource;
	private AudioSource m_UISFXSource;
	private AudioSource m_VOSource;

	public static AudioManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject managerObject = new GameObject(typeof(AudioManager).Name);
				DontDestroyOnLoad(managerObject);
				m_Instance = managerObject.AddComponent<AudioManager>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	private void Awake()
	{
		m_MusicSource = gameObject.AddComponent<AudioSource>();
		m_MusicSource.loop = true;
		m_SFXSource = gameObject.AddComponent<AudioSource>();
		m_UISFXSource = gameObject.AddComponent<AudioSource>();
		m_VOSource = gameObject.AddComponent<AudioSource>();
	}

	#region Music

	public bool IsPlayingMusic
	{
		get { return m_MusicSource.isPlaying; }
	}

	public void SetMusicAsLooping(bool loop)
	{
		m_MusicSource.loop = loop;
	}

	/// <summary>
	/// The clip already playing goes on rather than restarting; a fade out in progress is cancelled.
	/// </summary>
	public void PlayMusic(AudioClip clip)
	{
		StopCoroutine("FadeOutMusic");
		m_MusicSource.volume = 1f;
		if (clip != null && !(m_MusicSource.clip == clip && m_MusicSource.isPlaying))
		{
			m_MusicSource.clip = clip;
			m_MusicSource.Play();
		}
	}

	public void PlayMusic(string resourcePath)
	{
		PlayMusic(Resources.Load(resourcePath) as AudioClip);
	}

	public void StopMusic(bool fade = false)
	{
		if (fade)
		{
			StartCoroutine("FadeOutMusic");
		}
		else
		{
			m_MusicSource.Stop();
		}
	}

	private IEnumerator FadeOutMusic()
	{
		for (float time = 0f; time < MUSIC_FADE_TIME; time += Time.deltaTime)
		{
			m_MusicSource.volume = 1f - time / MUSIC_FADE_TIME;
			yield return null;
		}
		m_MusicSource.Stop();
		m_MusicSource.volume = 1f;
	}

	#endregion

	#region Sound effects

	public void PlaySFX(AudioClip clip)
	{
		if (clip != null)
		{
			m_SFXSource.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// Without stopPrevious, a UI sound already playing goes on under the new one.
	/// </summary>
	public void PlayUISFX(AudioClip clip, bool stopPrevious)
	{
		if (clip == null)
		{
			return;
		}
		if (stopPrevious || !m_UISFXSource.isPlaying)
		{
			m_UISFXSource.clip = clip;
			m_UISFXSource.Play();
		}
		else
		{
			m_UISFXSource.PlayOneShot(clip);
		}
	}

	public bool IsUISFXPlaying()
	{
		return m_UISFXSource.isPlaying;
	}

	public void StopUISFX()
	{
		m_UISFXSource.Stop();
	}

	#endregion

	#region Voice

	/// <summary>
	/// Cuts the line playing; VOManager decides when lines play.
	/// </summary>
	public void PlayVOSFX(AudioClip clip)
	{
		if (clip != null)
		{
			m_VOSource.clip = clip;
			m_VOSource.Play();
		}
	}

	public bool IsVOSFXPlaying()
	{
		return m_VOSource.isPlaying;
	}

	/// <summary>
	/// With includeWaiting, the lines VOManager holds for later are dropped too.
	/// </summary>
	public void StopVOSFX(bool includeWaiting = false)
	{
		m_VOSource.Stop();
		if (includeWaiting && !VOManager.IsInstanceNull)
		{
			VOManager.Instance.StopVOSFX();
		}
	}

	#endregion
}
