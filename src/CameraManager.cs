using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the scene cameras by object name. Init collects the cameras present; a name not found,
/// or a camera since destroyed, makes it look again.
/// </summary>
public class CameraManager
{
	private const string MAIN_CAMERA_NAME = "MainCamera";

	private static CameraManager m_Instance;

	private Dictionary<string, Camera> m_Cameras = new Dictionary<string, Camera>();

	public static CameraManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				Init();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static void Init()
	{
		if (m_Instance == null)
		{
			m_Instance = new CameraManager();
		}
		m_Instance.CollectCameras();
	}

	/// <summary>
	/// The camera named "MainCamera", else the engine's main camera.
	/// </summary>
	public Camera MainCamera
	{
		get
		{
			Camera camera = this[MAIN_CAMERA_NAME];
			return camera != null ? camera : Camera.main;
		}
	}

	public Camera this[string cameraName]
	{
		get
		{
			Camera camera;
			if (!m_Cameras.TryGetValue(cameraName, out camera) || camera == null)
			{
				CollectCameras();
				m_Cameras.TryGetValue(cameraName, out camera);
			}
			return camera;
		}
	}

	private void CollectCameras()
	{
		m_Cameras.Clear();
		foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
		{
			m_Cameras[camera.name] = camera;
		}
	}
}
