/*
 * A draggable puzzle piece that tells its observers when it is picked up, dropped, snapped or sent
 * back. A touch starts a tween toward full size and the piece's straightened angle. On release, if
 * the render's position lies inside the target collider's bounds, the piece snaps there and stays
 * locked; otherwise it glides back to its home position, scale and tilt. Setting Orientation
 * mirrors the piece by turning the transform and flipping the mesh's UVs and normals, after
 * undoing any earlier flip. Coroutines are stopped before each new tween, so only one runs at a
 * time.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;
using TelraTia;

public class PuzzlePiece : Subject, ITouchable
{	
	public int _pieceId;
	public GameObject m_PieceRender;
	public AudioClip m_SFX_OnGrab;
	public AudioClip m_SFX_OnTarget;
	public AudioClip m_SFX_NotOnTarget;

	public TouchHandler.Priority touchPriority					= TouchHandler.Priority.Lowest;
	public bool m_SwallowsTouches								= true;
	public float m_SnapTime 									= 1f;
	public float m_RepositionTime								= 2.0f;
	public float m_ScaleTime 									= 2f;

	//Declare enum
	public enum eDraggingState 
	{
		DragStarted,
		DragSucceed,
		DragFailed
	};

	//Declare enum
	public enum ePuzzleAnimationState
	{
		SnapStarted,
		SnapDone,
		MoveBackStarted,
		MoveBackDone,
		Picked
	}

	/// <summary>
	/// DragStarted on each accepted touch, DragSucceed only for a drop inside the target,
	/// DragFailed otherwise.
	/// </summary>
	protected eDraggingState m_DraggingState									= eDraggingState.DragFailed;
	public Vector3 m_StartRotation;
	public Vector3 m_TargetRotation;

	protected DraggableComponent draggableCtrl;

	private Vector3 _animScale;
	/// <summary>
	/// Home spot for MoveBack; captured in Start, on the first touch and by SetPosition.
	/// </summary>
	private Vector3 m_initialPosition;
	private Vector3 m_initialScale 												= Vector3.one;
	private bool m_IsInFinalPosition;
	private GameObject m_target;
	/// <summary>
	/// False until the first touch, which then records the home position.
	/// </summary>
	private bool m_IsPieceEnabled;

	/// <summary>
	/// Drop zone; a drop can only count if it has a collider.
	/// </summary>
	protected GameObject m_TargetArea;
	protected PuzzleController.eOrientation m_CrtOrientation;


	#region MonoBehaviour Functions
	protected virtual void Start()
	{
		m_IsInFinalPosition														= false;

		draggableCtrl 															= new DraggableComponent(this);
		draggableCtrl.RegisterTouchComponent(touchPriority);
		if (draggableCtrl.getTouchHandler() != null)
		{
			draggableCtrl.getTouchHandler().m_swallowsTouches							= m_SwallowsTouches;
		}
			
		m_initialPosition														= transform.position;
		m_initialScale															= transform.localScale;

		//Type of Animation
		_animScale																= new Vector3(1.0f,1.0f,1.0f);

		// Resting pose is a random z tilt between -30 and 30 degrees; ScaleAnimation straightens
		// it toward m_StartRotation when grabbed.
		m_TargetRotation														= new Vector3(0f, 0f, Random.Range(-30.0f, 30f));
		transform.localEulerAngles												= m_TargetRotation;

		// Integer Random.Range excludes its max, so this loads clip 1, 2 or 3.
		int numVOSFX = Random.Range(0, 3);
		m_SFX_OnTarget															= Resources.Load("Audio/SFX/PuzzleScene/PuzzleScene_PieceDownCorrect_" + (numVOSFX + 1)) as AudioClip;

		BoxCollider pieceCollider												= GetComponent<BoxCollider>();
		// Scales the collider against a reference orthographic size of 384; for example, 768
		// halves it and 192 doubles it.
		pieceCollider.size														*= 384f/CameraManager.Instance.MainCamera.orthographicSize;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		StopAllCoroutines();

		if (draggableCtrl != null)
		{
			draggableCtrl.UnregisterTouchComponent();
			draggableCtrl														= null;
		}
	}
#endregion

	#region Public Functions
	/// <summary>
	/// A target without a collider is still stored, but OnTouchEnded will then never accept a drop
	/// on it.
	/// </summary>
	public void SetTarget(GameObject target) {
		if(target.collider == null) {
			Debug.LogError("the Target must have a collider");
		}
		m_TargetArea = target;
	}

	/// <summary>
	/// Runs for m_ScaleTime seconds of real time after lowering local z by 1; the MoveTowards step
	/// grows with elapsed time, so the scale closes in on _animScale faster as it goes.
	/// </summary>
	IEnumerator ScaleAnimation()
	{
		Vector3 local = this.transform.localPosition;
		local.z -=1;
		this.transform.localPosition = local;

		float startTime = Time.realtimeSinceStartup;
		float timer = 0f;
		while (timer < m_ScaleTime) 
		{
			timer = Time.realtimeSinceStartup - startTime;
			transform.localScale = Vector3.MoveTowards(transform.localScale, _animScale, timer / m_ScaleTime);
			transform.localEulerAngles = Vector3.Lerp(m_TargetRotation, m_StartRotation, timer / m_ScaleTime );
			yield return null;
		}
	}

	void ResetScale(){
		this.transform.localScale = this.m_initialScale;
		this.transform.position = this.m_initialPosition;
	}

	/// <summary>
	/// Rotation is left untouched; only coroutines, the locked flag, scale and position are reset.
	/// </summary>
	public virtual void Reset(){
		StopAllCoroutines();
		m_IsInFinalPosition													= false;
		ResetScale();
	}

	/// <summary>
	/// The new spot also becomes home, so MoveBack returns here.
	/// </summary>
	public void SetPosition(Vector3 pos) {
		transform.position														= pos;
		m_initialPosition														= pos;
	}

	/// <summary>
	/// Orientation only work for horizontal and vertical mirroring
	/// </summary>
	public PuzzleController.eOrientation Orientation
	{
		get
		{
			return m_CrtOrientation;
		}
		// Undoing the current flip first means the new flip always starts from an unflipped mesh;
		// 1 - u is its own inverse.
		set
		{
			ResetRotation();
			RotatePiece(value);
		}
	}

	/// <summary>
	/// Restores identity rotation, normals facing -z and unflipped UVs, then records DEFAULT; it
	/// does nothing when the piece is already DEFAULT.
	/// </summary>
	private void ResetRotation()
	{
		if (m_CrtOrientation == PuzzleController.eOrientation.DEFAULT)
		{
			return;
		}

		transform.localRotation													= Quaternion.identity;

		Mesh pieceMesh															= m_PieceRender.GetComponent<MeshFilter>().mesh;
		var UVs																	= pieceMesh.uv1;
		var normals																= pieceMesh.normals;

		for (int i = 0; i < normals.Length; i++)
		{
			normals[i].z														= -1;
		}
		pieceMesh.normals														= normals;

		if (m_CrtOrientation == PuzzleController.eOrientation.FLIP_HORIZONTAL)
		{
			for (int i = 0; i < UVs.Length; i++)
 			{
				UVs[i].x														= 1 - UVs[i].x;
			}
		}
		else if (m_CrtOrientation == PuzzleController.eOrientation.FLIP_VERTICAL)
		{
			for (int i = 0; i < UVs.Length; i++)
 			{
					UVs[i].y													= 1 - UVs[i].y;
			}
		}
		else if (m_CrtOrientation == PuzzleController.eOrientation.FLIP_BOTH)
		{
			for (int i = 0; i < UVs.Length; i++)
 			{
				UVs[i].x														= 1 - UVs[i].x;
				UVs[i].y														= 1 - UVs[i].y;
			}
		}

		pieceMesh.uv1															= UVs;
		m_CrtOrientation														= PuzzleController.eOrientation.DEFAULT;
	}

	/// <summary>
	/// Applies each flip as both a 180-degree turn and a UV mirror; for example, FLIP_HORIZONTAL
	/// turns around the up axis and maps u 0.2 to 0.8. Single flips set normals to +z and FLIP_BOTH
	/// sets them to -z, while DEFAULT leaves the mesh unchanged.
	/// </summary>
	private void RotatePiece(PuzzleController.eOrientation orientation)
	{
		Mesh pieceMesh															= m_PieceRender.GetComponent<MeshFilter>().mesh;
		var UVs																	= pieceMesh.uv1;
		var normals																= pieceMesh.normals;

		if (orientation == PuzzleController.eOrientation.FLIP_HORIZONTAL)
		{

			transform.localRotation												= Quaternion.AngleAxis(180, Vector3.up);

			for (int i = 0; i < UVs.Length; i++)
 			{
				UVs[i].x 														= 1 - UVs[i].x;
			}

			for (int i = 0; i < normals.Length; i++)
 			{
				normals[i].z													= 1;
			}
			pieceMesh.normals													= normals;
		}
		else if (orientation == PuzzleController.eOrientation.FLIP_VERTICAL)
		{
			transform.localRotation												= Quaternion.AngleAxis(180, Vector3.right);

			for (int i = 0; i < UVs.Length; i++)
 			{
				UVs[i].y														= 1 - UVs[i].y;
			}

			for (int i = 0; i < normals.Length; i++)
 			{
				normals[i].z													= 1;
			}		

			pieceMesh.normals													= normals;
		}
		else if (orientation == PuzzleController.eOrientation.FLIP_BOTH)
		{
			transform.localRotation 											= Quaternion.identity;
			transform.Rotate(new Vector3(180, 180, 0));

			for (int i = 0; i < UVs.Length; i++)
 			{
				UVs[i].x														= 1 - UVs[i].x;
				UVs[i].y														= 1 - UVs[i].y;
			}		
			
			for (int i = 0; i < normals.Length; i++)
 			{
				normals[i].z													= -1;
			}
			pieceMesh.normals													= normals;
		}
		pieceMesh.uv1															= UVs;
		m_CrtOrientation														= orientation;

		// The flipped pose becomes the straight pose to grab toward after SetStartRotation rounds
		// it, and the resting tilt is a random ±30 degrees around it.
		m_StartRotation															= transform.localEulerAngles;

		SetStartRotation();

		m_TargetRotation														= m_StartRotation + (new Vector3(0f, 0f, Random.Range(-30.0f, 30f)));
		transform.localEulerAngles												= m_TargetRotation;
	}

	/// <summary>
	/// Sets z to 0 when it lies within 40 degrees of 0 or 360, and to 180 when within 40 of 180;
	/// otherwise z is kept. For example, 350 becomes 0, 185 becomes 180 and 90 stays 90.
	/// </summary>
	private void SetStartRotation()
	{
		//"Reduce" rotation when picking a flipped piece to make it easier to mirror it
		if ((m_StartRotation.z < 40 && m_StartRotation.z > -40) || (m_StartRotation.z < 400 && m_StartRotation.z > 320))
		{
			m_StartRotation 													= new Vector3(m_StartRotation.x, m_StartRotation.y, 0);
		}
		else if (m_StartRotation.z < 220 && m_StartRotation.z > 140)
		{
			m_StartRotation 													= new Vector3(m_StartRotation.x, m_StartRotation.y, 180);
		}
	}
	#endregion

	#region Private Functions
	private void SnapToClosest(GameObject target)
	{
		transform.localEulerAngles												= m_StartRotation; //To make sure the drop target is placed in the right place
		
		m_target																= target.gameObject;

		StopAllCoroutines();
		StartCoroutine(MoveToTargetPosition());
		
		// The piece is marked final at once, so touches during the snap glide are refused.
		m_IsInFinalPosition														= true;
	}

	private IEnumerator MoveToTargetPosition()
	{
		Vector3 finalPos														= m_target.transform.position;
		float timer																= 0;

		if(m_PieceRender != null)
		{
			// Subtracts the render's offset from the root, so the render rather than the root
			// lands on the target.
			finalPos															-= (m_PieceRender.transform.position - this.transform.position);
		}

		do 
		{
			timer																+= Time.deltaTime;
			// The Lerp factor timer / m_SnapTime reaches 1 at m_SnapTime, and the set after the
			// loop pins the exact spot.
			transform.position													= Vector3.Lerp(transform.position, finalPos, (timer / m_SnapTime));
			yield return null;
		} 
		while (timer < m_SnapTime);
		transform.position														= finalPos;

		NotifyObservers(ePuzzleAnimationState.SnapDone);
	}

	private IEnumerator MoveBack()
	{
		// Uses real time, unlike the snap, which uses Time.deltaTime and so follows timeScale.
		float startTime															= Time.realtimeSinceStartup;
		float timer																= 0f;
		// Euler angles read back lie in 0-360 and never equal a negative tilt, so the rotations
		// are compared by where they turn the piece's up direction.
		Vector3 targetUp														= Quaternion.Euler(m_TargetRotation) * Vector3.up;
		do
		{
			timer																= Time.realtimeSinceStartup - startTime;

			// Lerp clamps its factor at 1, so position, scale and rotation each reach their goal
			// once the timer passes their duration; the loop ends only when all three match, and
			// Unity's Vector3 comparisons are approximate.
			if(transform.position != m_initialPosition)
			{
				transform.position												= Vector3.Lerp(transform.position, m_initialPosition, timer / m_RepositionTime);
			}
			if(transform.localScale != m_initialScale)
			{
				transform.localScale											= Vector3.Lerp(transform.localScale, m_initialScale, timer / m_ScaleTime);
			}

			if(transform.localRotation * Vector3.up != targetUp)
			{
				transform.localEulerAngles										= Vector3.Lerp(m_StartRotation, m_TargetRotation, timer / m_ScaleTime);
			}
			yield return null;
		}
		while((transform.position != m_initialPosition) || (transform.localScale != m_initialScale) || (transform.localRotation * Vector3.up != targetUp));

		NotifyObservers(ePuzzleAnimationState.MoveBackDone);
	}
	#endregion

	#region TouchInputs
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		// Safety check, for when peoples touch the piece when it is moving back 
		if (transform.localScale != m_initialScale)
		{
			return false;
		}

		bool bStartDrag															= false;
		
		m_DraggingState															= eDraggingState.DragStarted;
		// On the first touch the current spot becomes home; a piece already snapped is refused and
		// its state is set to DragFailed.
		if (!m_IsPieceEnabled)
		{
			m_IsPieceEnabled													= true;
			m_initialPosition													= transform.position;
			
			bStartDrag															= true;
		}
		else if (m_IsInFinalPosition)
		{
			m_DraggingState														= eDraggingState.DragFailed;
			bStartDrag															= false;
		}
		else
		{
			bStartDrag															= true;
		}

		if (bStartDrag)
		{
			if (m_SFX_OnGrab != null)
			{
				AudioManager.Instance.PlaySFX(m_SFX_OnGrab);
			}

			StopAllCoroutines();
			StartCoroutine(ScaleAnimation());
			NotifyObservers(ePuzzleAnimationState.Picked);
		}
		
		// Sent on every touch that gets past the scale check, accepted or refused, after any
		// Picked.
		NotifyObservers();

		return bStartDrag;
	}
	
	public virtual void OnTouchMoved(TouchEvent evt)
	{
		NotifyObservers();
	}
	
	public virtual void OnTouchEnded(TouchEvent evt)
	{
		StopAllCoroutines();

		GameObject targetArea													= null;

		// StopAllCoroutines above halts ScaleAnimation, so a release before the piece has fully
		// scaled up is always a miss.
		if (transform.localScale == _animScale)
		{
			Transform pieceTransform											= transform;
			if(m_PieceRender != null)
			{
				pieceTransform													= m_PieceRender.transform;
			}
			if(m_TargetArea!=null && m_TargetArea.collider!=null){
				if(m_TargetArea.collider.bounds.Contains(pieceTransform.position)){
					targetArea = m_TargetArea;
				}
			}
		}

		if (targetArea != null)
		{
			if (m_SFX_OnTarget != null)
			{
				AudioManager.Instance.PlaySFX(m_SFX_OnTarget);
			}
			
			m_DraggingState														= eDraggingState.DragSucceed;
			SnapToClosest(targetArea);
			transform.localScale												= _animScale;

			NotifyObservers(ePuzzleAnimationState.SnapStarted);
		}

		// Any state other than DragSucceed sends the piece home.
		if (m_DraggingState != eDraggingState.DragSucceed)
		{
			if (m_SFX_NotOnTarget != null)
			{
				AudioManager.Instance.PlaySFX(m_SFX_NotOnTarget);
			}

			m_DraggingState														= eDraggingState.DragFailed;
			StartCoroutine(MoveBack());
			
			NotifyObservers(ePuzzleAnimationState.MoveBackStarted);
		}

		NotifyObservers();
	}
	#endregion
}
