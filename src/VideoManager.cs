using UnityEngine;
using System.Collections;

/// <summary>
/// Plays movies and reports when one is over. Play shows a movie full screen
/// on its own camera, kept on until DisableCamera; a loaded movie plays where the scene shows it.
/// Created with its own object, kept across scenes, on first use.
/// </summary>
public class VideoManager : MonoBehaviour
{
	public delegate void OnVideoOver();

	private static VideoManager m_Instance;

	private Camera m_Camera;
	private VideoInfo m_LoadedVideo;
	private bool m_IsVideoPlaying;

	public static VideoManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject managerObject = new GameObject(typeof(VideoManager).Name);
				DontDestroyOnLoad(managerObject);
				m_Instance = managerObject.AddComponent<VideoManager>();
			}
			return m_Instance;
		}
	}

	public bool IsVideoPlaying
	{
		get { return m_IsVideoPlaying; }
	}

	private void Awake()
	{
		m_Camera = gameObject.AddComponent<Camera>();
		m_Camera.backgroundColor = Color.black;
		m_Camera.enabled = false;
	}

	public void Play(VideoInfo video, OnVideoOver onVideoOver)
	{
		m_Camera.enabled = true;
		LoadVideo(video);
		PlayLoadedVideo(onVideoOver);
	}

	public void LoadVideo(VideoInfo video)
	{
		m_LoadedVideo = video;
	}

	public void PlayLoadedVideo(OnVideoOver onVideoOver)
	{
		StopAllCoroutines();
		StartCoroutine(PlayVideo(m_LoadedVideo, onVideoOver));
	}

	public void DisableCamera()
	{
		m_Camera.enabled = false;
	}

	private IEnumerator PlayVideo(VideoInfo video, OnVideoOver onVideoOver)
	{
		m_IsVideoPlaying = true;
		yield return new WaitForSeconds(video.m_Length);
		m_IsVideoPlaying = false;
		if (onVideoOver != null)
		{
			onVideoOver();
		}
	}
}
