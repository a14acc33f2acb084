/*
 * Shows a sparkle animation centered on a target object's BoxCollider, scaled to match the
 * collider's height. It replays the animation after randomized delays. CreateTappableSparkles
 * builds a disabled instance. EnableTappableSparkles stores the target's bounds and schedules the
 * first showing. Each completed animation schedules the next showing unless the effect is paused.
 * Only one delay coroutine is kept, and it is stopped before a new one starts.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

public class TappableSparkles : MonoBehaviour {
	
	private const float FIRST_SPARKLES_DELAY = 1.0f;
	private const float SPARKLES_DELAY = 5.0f;
	private const float SPARKLES_RANDOM_RANGE = 1.0f;
	
	public bool _IsEnable = false;
	public Vector3 m_Offset = Vector3.zero;
	public float m_ScaleFactor = 1f;
	
	private bool m_Initialized = false;
	private GameObject m_TappableAnimObj = null;
	/// <summary>
	/// A unit box at the origin until a target with a usable collider is set.
	/// </summary>
	private Bounds m_TappableAnimObjBounds = new Bounds(Vector3.zero, Vector3.one);
	private bool m_TappableAnimObjSet = false;
	private float m_InitialPositionZ;
	
	private tk2dAnimatedSprite m_TappableSparklesAnim = null;
	/// <summary>
	/// Height of this object's own collider in world units; it stays 1 when there is no collider
	/// and becomes the divisor for scaling.
	/// </summary>
	private float m_SizeY = 1f;
	private BoxCollider m_BoxCollider;
	private bool _IsPaused = false;
	
	private StoppableCoroutine sparklesDelayCoroutine;
	
	/// <summary>
	/// Initialize may already have run, because creation calls EnableTappableSparkles before Start.
	/// </summary>
	void Start () {
		Initialize();
		m_InitialPositionZ = transform.position.z;
	}
	
	void OnDestroy() {
		m_TappableSparklesAnim.animationCompleteDelegate -= new tk2dAnimatedSprite.AnimationCompleteDelegate(SparklesAnimationCompleteDelegate );
		
		// Coroutines are stopped only while the object is still active.
		if(GameObjectPre4Support.GetActivePre4(gameObject)) {
			StopAllCoroutines();
		}
		
		m_TappableSparklesAnim = null;
		m_TappableAnimObj = null;
	}
	
	private void Initialize() {
		// Guarded by the flag, so calls from both Start and EnableTappableSparkles subscribe the
		// completion callback only once.
		if( m_Initialized == false ) {
			m_Initialized = true;
			m_TappableSparklesAnim = gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
			if( m_TappableSparklesAnim != null ) {
					m_TappableSparklesAnim.animationCompleteDelegate += new tk2dAnimatedSprite.AnimationCompleteDelegate(SparklesAnimationCompleteDelegate );
			}
			m_BoxCollider = gameObject.GetComponentInChildren<BoxCollider>();
			if(m_BoxCollider != null) {
				m_SizeY = m_BoxCollider.bounds.size.y;
			}
		}
	}
	
	public static TappableSparkles CreateTappableSparkles( GameObject parent, Vector3 offset, float scaleFactor ) {
		GameObject tappableSparklesPrefab = Resources.Load("Prefabs/HotSpot/TappableSparkles") as GameObject;
		
		GameObject gameObj = Instantiate(tappableSparklesPrefab) as GameObject;
		if( parent != null ) {
			gameObj.transform.parent = parent.transform;
		}
		// Sits 0.01 in front of the parent plus the offset. Offset and scale are stored after the
		// disabling call because only a later showing reads them.
		gameObj.transform.localPosition = new Vector3(0,0,-0.01f) + offset;
		
		TappableSparkles tappableSparkles = gameObj.GetComponentInChildren<TappableSparkles>();
		// Starts disabled; the null target sets no target yet.
		tappableSparkles.EnableTappableSparkles(false, null);
		tappableSparkles.m_Offset = offset;
		tappableSparkles.m_ScaleFactor = scaleFactor;
		
		return tappableSparkles;
	}
	
	public void EnableTappableSparkles( bool enabled, GameObject tappableAnimObj ) {
		Initialize();

		// A target is accepted only when it has a child BoxCollider other than this object's own.
		m_TappableAnimObjSet = false;
		if( tappableAnimObj != null ) {
			BoxCollider boxCollider = tappableAnimObj.GetComponentInChildren<BoxCollider>();
			if( boxCollider != null && boxCollider != m_BoxCollider ) {
				m_TappableAnimObj = tappableAnimObj;
				m_TappableAnimObjBounds = boxCollider.bounds;
				
				m_TappableAnimObjSet = true;
			}
		}

		// Without a usable target collider only a disabling call does anything.
		if( m_TappableAnimObjSet == true || enabled == false )
		{
			_IsEnable = enabled;

			// Any pending delay is cancelled, and the animation is stopped and deactivated.
			// Enabling then schedules the first showing after a random 0 to 2 seconds.
			if (sparklesDelayCoroutine != null) sparklesDelayCoroutine.Stop();

			Pause(true);

			GameObjectPre4Support.SetActiveRecursivelyPre4(m_TappableSparklesAnim.gameObject, false);

			if( enabled == true ) {
				sparklesDelayCoroutine = this.StartStoppableCoroutine(EnableTappableSparklesDelay(FIRST_SPARKLES_DELAY, SPARKLES_RANDOM_RANGE), true);
			}
		}
	}
	
	/// <summary>
	/// With no animated sprite this does nothing, and _IsPaused keeps its value. Unpausing restarts
	/// and shows the children only if the animation is not already playing.
	/// </summary>
	public void Pause(bool pause) {
		if( m_TappableSparklesAnim != null ) {
			if( pause == true ) {
				_IsPaused = true;
				
				m_TappableSparklesAnim.Stop();

				foreach(Transform child in transform) {
					child.renderer.enabled = false;
				}
			}
			else {
				_IsPaused = false;
				
				if( m_TappableSparklesAnim.isPlaying() == false ) {
					m_TappableSparklesAnim.Play(0);

					foreach(Transform child in transform) {
						child.renderer.enabled = true;
					}
				}
			}
		}
	}
	
	private IEnumerator EnableTappableSparklesDelay(float delay, float randomRange) {
		if(randomRange != 0) {
			// For example, a delay of 5 with range 1 gives a value between 4 and 6; the first
			// showing's 0 to 2 is kept at or above 0 by the clamp below.
			delay = Random.Range(delay-randomRange, delay+randomRange);
		}
		
		if(delay < 0) {
			delay = 0;
		}
		
		yield return new WaitForSeconds(delay);

		EnableTappableSparkles();
	}

	private void EnableTappableSparkles() {
		float scale = 1f;
		// The bounds are read again because the target may have moved. For example, a target 2
		// high over an own height of 0.5 gives a scale of 4, which is then multiplied by
		// m_ScaleFactor.
		if( m_TappableAnimObjSet == true ) {
			if( m_TappableAnimObj != null )
			{
				BoxCollider boxCollider = m_TappableAnimObj.GetComponentInChildren<BoxCollider>();
				if( boxCollider != null && boxCollider != m_BoxCollider ) {
					m_TappableAnimObjBounds = boxCollider.bounds;
				}
			}
			
			float animSizeX = m_TappableAnimObjBounds.max.x - m_TappableAnimObjBounds.min.x;
			float animSizeY = m_TappableAnimObjBounds.max.y - m_TappableAnimObjBounds.min.y;
			
			scale = m_SizeY == 0 ? 1f : animSizeY / m_SizeY;

			Vector3 pos = gameObject.transform.position;
			pos.x = m_TappableAnimObjBounds.min.x + animSizeX/2 + m_Offset.x;
			pos.y = m_TappableAnimObjBounds.min.y + animSizeY/2 + m_Offset.y;
			pos.z = m_InitialPositionZ + m_Offset.z;
			gameObject.transform.position = pos;
		}
		
		gameObject.transform.eulerAngles = Vector3.zero;
		gameObject.transform.localScale = Vector3.one * scale * m_ScaleFactor;

		// If the effect was disabled during the wait, only the transform is updated.
		if(_IsEnable == true) {
			Pause(false);
			
			if( GameObjectPre4Support.GetActivePre4(m_TappableSparklesAnim.gameObject) == false ) {
				GameObjectPre4Support.SetActiveRecursivelyPre4(m_TappableSparklesAnim.gameObject, true);
			}
		}
	}

	// called when the sparkles animation is complete
	protected void SparklesAnimationCompleteDelegate( tk2dAnimatedSprite sprite, int clipId ) {
		// The next showing waits 4 to 6 seconds and is not scheduled while paused.
		if (sparklesDelayCoroutine != null) sparklesDelayCoroutine.Stop();

		// start the next sparkles after the delay
		if( !_IsPaused )
			sparklesDelayCoroutine = this.StartStoppableCoroutine(EnableTappableSparklesDelay(SPARKLES_DELAY, SPARKLES_RANDOM_RANGE), true);
	}
}
