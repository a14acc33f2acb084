using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Schedules voice lines on AudioManager's voice channel. A priority line plays at once and cuts
/// the line playing; a non-priority line waits until the channel is free; a waiting line plays
/// after its delay, with priority.
/// </summary>
public class VOManager : MonoBehaviour
{
	private struct sVOLine
	{
		public AudioClip m_Clip;
		public float m_StartTime;
		public bool m_IsPriority;
	}

	private static VOManager m_Instance;

	private List<sVOLine> m_PendingLines = new List<sVOLine>();
	private bool m_IsPlayingPriority;

	public static VOManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject managerObject = new GameObject(typeof(VOManager).Name);
				DontDestroyOnLoad(managerObject);
				m_Instance = managerObject.AddComponent<VOManager>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	private void Update()
	{
		for (int i = 0; i < m_PendingLines.Count; i++)
		{
			sVOLine line = m_PendingLines[i];
			if (Time.time >= line.m_StartTime && (line.m_IsPriority || !AudioManager.Instance.IsVOSFXPlaying()))
			{
				m_PendingLines.RemoveAt(i);
				Play(line.m_Clip, line.m_IsPriority);
				return;
			}
		}
	}

	public void PlayVOSFX(AudioClip clip)
	{
		PlayVOSFX(clip, true);
	}

	public void PlayVOSFX(AudioClip clip, bool priority)
	{
		if (priority || !AudioManager.Instance.IsVOSFXPlaying())
		{
			Play(clip, priority);
		}
		else
		{
			AddLine(clip, 0f, false);
		}
	}

	public void PlayWaitingVOSFX(AudioClip clip, float wait)
	{
		AddLine(clip, wait, true);
	}

	/// <summary>
	/// Drops the non-priority lines waiting; immediate also cuts one that is playing.
	/// </summary>
	public void StopNonPrioritaryVO(bool immediate)
	{
		m_PendingLines.RemoveAll(line => !line.m_IsPriority);
		if (immediate && !m_IsPlayingPriority)
		{
			AudioManager.Instance.StopVOSFX();
		}
	}

	public void StopVOSFX()
	{
		m_PendingLines.Clear();
		AudioManager.Instance.StopVOSFX();
	}

	private void AddLine(AudioClip clip, float wait, bool priority)
	{
		sVOLine line = new sVOLine();
		line.m_Clip = clip;
		line.m_StartTime = Time.time + wait;
		line.m_IsPriority = priority;
		m_PendingLines.Add(line);
	}

	private void Play(AudioClip clip, bool priority)
	{
		m_IsPlayingPriority = priority;
		AudioManager.Instance.PlayVOSFX(clip);
	}
}
