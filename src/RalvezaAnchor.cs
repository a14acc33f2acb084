/*
 * Pins its transform to an edge or the centre of an orthographic camera's view, one axis at a
 * time. It also runs in edit mode. While playing it uses the assigned camera or else the main
 * camera; in the editor it uses m_EditorCamera. The position is recomputed at Start, on
 * ForceUpdatePosition, and in Update only when an anchor choice has changed. A camera that moves
 * or resizes is not followed automatically.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RalvezaAnchor : MonoBehaviour
{
	public Camera m_Camera = null;

	public Camera m_EditorCamera = null;

	public HorizontalAnchor m_Horizontal;
	public VerticalAnchor m_Vertical;
	
	/// <summary>
	/// Initialised to None so that only a real anchor change makes Update reposition.
	/// </summary>
	private HorizontalAnchor m_LastHorizontal = HorizontalAnchor.None;
	private VerticalAnchor m_LastVertical = VerticalAnchor.None;
	
	private Camera m_CurrentCamera = null;
	
	public enum HorizontalAnchor
	{
		None,
		Left,
		Center,
		Right
	}
	
	public enum VerticalAnchor
	{
		None,
		Top,
		Middle,
		Bottom
	}
		
	void Start()
	{
		if( m_Camera == null )
		{
			m_Camera = CameraManager.Instance.MainCamera;
		}
		
		UpdatePosition();
	}
	
	void Update()
	{
		// Camera movement alone does not trigger this; call ForceUpdatePosition for that case.
		if( m_Horizontal != m_LastHorizontal || m_Vertical != m_LastVertical )
		{
			UpdatePosition();
		}
	}
	
	public void ForceUpdatePosition()
	{
		UpdatePosition();
	}
		
	private void UpdatePosition()
	{
		// The camera is resolved once and cached. Later changes to m_Camera, or to play state, are
		// not picked up.
		if( m_CurrentCamera == null )
		{
			if( Application.isPlaying && m_Camera != null )
			{
				m_CurrentCamera = m_Camera;
			}
			else if ( Application.isPlaying && m_Camera == null ) 
			{
				m_CurrentCamera = CameraManager.Instance.MainCamera;
			}
			else if ( ! Application.isPlaying )
			{
				m_CurrentCamera = m_EditorCamera;
			}
		}
		
		if( m_CurrentCamera != null )
		{
			// Half extents of the view: orthographicSize is half the height, and multiplied by
			// aspect it gives half the width. For example, size 384 with aspect 4/3 gives
			// (512,384), so Left puts x at camera x − 512.
			Vector2 lCameraViewport = new Vector2( m_CurrentCamera.orthographicSize * m_CurrentCamera.aspect,
												   m_CurrentCamera.orthographicSize );
			
			// None on either axis leaves that coordinate unchanged.
			switch ( m_Vertical )
			{
				case VerticalAnchor.Top :
					transform.position = new Vector3( transform.position.x,
													  m_CurrentCamera.transform.position.y + lCameraViewport.y,
													  transform.position.z );
					break;
				case VerticalAnchor.Middle :
					transform.position = new Vector3( transform.position.x,
													  m_CurrentCamera.transform.position.y,
													  transform.position.z );
					break;
				case VerticalAnchor.Bottom :
					transform.position = new Vector3( transform.position.x,
													  m_CurrentCamera.transform.position.y - lCameraViewport.y,
													  transform.position.z );
					break;
			}
			
			switch ( m_Horizontal )
			{
				case HorizontalAnchor.Left :
					transform.position = new Vector3( m_CurrentCamera.transform.position.x - lCameraViewport.x,
													  transform.position.y,
													  transform.position.z );
					break;
				case HorizontalAnchor.Center :
					transform.position = new Vector3( m_CurrentCamera.transform.position.x,
													  transform.position.y,
													  transform.position.z );
					break;
				case HorizontalAnchor.Right :
					transform.position = new Vector3( m_CurrentCamera.transform.position.x + lCameraViewport.x,
													  transform.position.y,
													  transform.position.z );
					break;
			}
			
			// The last values are stored only when a camera was found, so Update keeps retrying
			// each frame until one is available.
			m_LastHorizontal = m_Horizontal;
			m_LastVertical = m_Vertical;
		}
	}
}
