/*
 * Zooms an orthographic camera toward a target while fading a background sprite, plus child
 * sprites and text, to transparent, or widens it back out to ZoomMax. Start hides the camera and
 * records its size and position. ZoomCameraCoroutine then shows the camera and steps the values
 * once per frame with the static helpers of RalvezaInterpolationAnimation. OnDestroy puts back the
 * recorded size and position. The coroutine zooms only after Start has set _started.
 */
using UnityEngine;
using System.Collections;

public class CameraZoom : MonoBehaviour 
{
	public float ZoomMax = 384f;
	public float ZoomMin;
	public Camera MainCamera;
	public GameObject BG;
	public Transform CameraTarget;
	/// <summary>
	/// When zooming in, the camera ends this far behind the target on z; a target at (5,3,0) gives
	/// (5,3,-100).
	/// </summary>
	private float distance = 100.0f;
	private float normal;
	
	bool _started;
	/// <summary>
	/// ResetZoom puts this snapshot back.
	/// </summary>
	Vector3 _startCameraPos;
	float _startOrthographicSize;
	
	Color _fadeColor;
	
	void Start () 
	{
		// The camera stays hidden until a zoom coroutine activates it.
		GameObjectPre4Support.SetActiveRecursivelyPre4(MainCamera.gameObject,false);
		_fadeColor = Color.white;
		_started = true;
		_startOrthographicSize = MainCamera.GetComponent<Camera>().orthographicSize;
		_startCameraPos = MainCamera.transform.position;
	}
	
	void ResetZoom()
	{
		if(MainCamera != null && MainCamera.GetComponent<Camera>() != null)
		{
			MainCamera.GetComponent<Camera>().orthographicSize = _startOrthographicSize;
			MainCamera.transform.position = _startCameraPos;
		}
	}
	
	void OnDestroy()
	{
		ResetZoom();
		MainCamera = null;
	}
	
	public IEnumerator ZoomCameraCoroutine(bool zoomIn, float zoomTime)
	{
		GameObjectPre4Support.SetActiveRecursivelyPre4(MainCamera.gameObject,true);
		if(_started && MainCamera != null)
			{
			float startTime = Time.time;
			float ratio = 0f;
			
			if(zoomIn)
			{
				float oldZoom = MainCamera.GetComponent<Camera>().orthographicSize; 
				float oldAlpha = BG.GetComponent<tk2dSprite>().color.a;
				float newAlpha = 0f;
				Vector3 oldPos = MainCamera.transform.position;
				Vector3 lookAt = CameraTarget.position;
				Vector3 newPos = new Vector3(0f, 0f, -distance) + lookAt;
			
				// The zoom runs while size, position or alpha still differ from their goals.
				while(ratio < 1f && zoomTime > 0f && (oldZoom != ZoomMin || oldPos != newPos || oldAlpha != newAlpha))
				{	
					// Linear returns an unclamped ratio, e.g. zoomTime 2 and 1 s elapsed gives
					// 0.5; Mathf.Lerp clamps it, so the frame past zoomTime sets the goal values
					// exactly.
					ratio = RalvezaInterpolationAnimation.GetInterpolationRatio(startTime, startTime + zoomTime, Time.time, RalvezaInterpolationAnimation.EaseInOutType.Linear);
					float alpha = RalvezaInterpolationAnimation.GetInterpolationFloat(oldAlpha, newAlpha, ratio);
					BG.GetComponent<tk2dSprite>().color = new Color(_fadeColor.r, _fadeColor.g, _fadeColor.b, alpha);
					ChangeColorText(BG.GetComponent<tk2dSprite>().color, alpha);
				
					// Children are fetched every frame, so sprites added during the zoom fade too.
					tk2dSprite[] childSprites = gameObject.GetComponentsInChildren<tk2dSprite>();
					foreach(tk2dSprite childSprite in childSprites)
					   childSprite.color = new Color(_fadeColor.r, _fadeColor.g, _fadeColor.b, alpha);
					
					MainCamera.GetComponent<Camera>().orthographicSize = RalvezaInterpolationAnimation.GetInterpolationFloat(oldZoom, ZoomMin, ratio);
					MainCamera.transform.position = RalvezaInterpolationAnimation.GetInterpolationVector3(oldPos, newPos, ratio);
					yield return null;
				}						
			}
			else
			{
				float oldZoom = MainCamera.GetComponent<Camera>().orthographicSize; 
				// Zooming out changes only the size; position and alpha stay as they are.
				while(ratio < 1f && zoomTime > 0f && oldZoom != ZoomMax)
				{	
					ratio = RalvezaInterpolationAnimation.GetInterpolationRatio(startTime, startTime + zoomTime, Time.time, RalvezaInterpolationAnimation.EaseInOutType.Linear);
					MainCamera.GetComponent<Camera>().orthographicSize = RalvezaInterpolationAnimation.GetInterpolationFloat(oldZoom, ZoomMax, ratio);
					yield return null;
				}
			}
		}
	}
	
	private void ChangeColorText(Color color, float alpha)
	{
		// Each text keeps its own RGB; only its alpha follows the fade.
		TextMesh[] textMeshAll = gameObject.GetComponentsInChildren<TextMesh>();
		foreach(TextMesh textMesh in textMeshAll)
		    textMesh.renderer.material.color = new Color(textMesh.renderer.material.color.r, textMesh.renderer.material.color.g, textMesh.renderer.material.color.b, alpha);
	}
}
