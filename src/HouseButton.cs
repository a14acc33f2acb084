/*
 * Drives one room button on the house menu. Awake sets the locked or unlocked look from the store
 * state, and Start fades out newly earned stars one after another. Press handlers do nothing until
 * the parent HouseMenuController reports HasInitiatedLoadingBar. Firing deactivates every control
 * listed by that controller and plays voice and UI sounds chosen by lock state and language. It
 * then zooms the camera onto the button and calls the base fire after the zoom time.
 */
using UnityEngine;
using System.Collections;
using System.Linq; // we need this to use .ToList()

public class HouseButton : ActionStateUIButton
{
	/// <summary>
	/// The room buttons, as saved by SaveManager.SetHouseButtonIndex.
	/// </summary>
	public enum HouseButtonSelected
	{
		RosieButton,
		ParentsButton,
		KitchenButton,
		LivingRoomButton,
		BathroomButton
	}
	
	/// <summary>
	/// The default -1 and 0 both fail the "&gt; 0" tests, so such rooms always count as unlocked
	/// and skip the store lookup.
	/// </summary>
	public int m_RoomIndex = -1;
	public Transform LoadingBar = null;
	public LoadingBar _Bar = null;
	public Transform[] _LockComponents = null;
	/// <summary>
	/// Cleared on every HouseButton in the menu when any one of them fires, so later presses are
	/// ignored.
	/// </summary>
	public bool m_Activated = true;
	public tk2dSprite[] m_Stars = null;
	public GameObject[] m_FlexibleStarObjects = null;
	/// <summary>
	/// Indexed by PlayLocalizedSound: 0 default, 1 Spanish, 2 French, 3 Portuguese, so the array
	/// needs four entries for those languages.
	/// </summary>
	public AudioClip[] m_LockedAudio;
	public AudioClip[] m_UnlockedAudio;
	public AudioClip m_LockedUIAudio;
	public AudioClip m_UnlockedUIAudio;
	public AudioClip[] m_StarsUnlockedAudio;
	
	/// <summary>
	/// Index of the star being faded, and the number still to fade, shared between Start and
	/// StarFadeCompleted.
	/// </summary>
	private int m_CrtAnimatedStar = 0;
	private int m_NumStarsToAnimate = 0;
	const float STAR_ANIM_TIME = 1.0f;
	
	private RalvezaInterpolationAnimation m_CurrentInterpolation;
	
	protected override void Awake()
	{
	  	// The lookup runs before the bar is deactivated, because GetComponentInChildren skips
	  	// inactive objects by default.
	  	base.Awake();	
		UpdateButtonState();

		if(LoadingBar != null) {
			_Bar = LoadingBar.GetComponentInChildren<LoadingBar>();
			GameObjectPre4Support.SetActiveRecursivelyPre4(LoadingBar.gameObject, false);
		}
	}
	
	protected override void Start()
	{
		// For example, with 1 star before and 3 now, star 0 is hidden, star 1 fades, then star 2
		// fades, and then the count is saved.
		int lastStar = SaveManager.Instance.GetPreviousStarsAcquired(m_RoomIndex);
		m_NumStarsToAnimate = SaveManager.Instance.GetStarsAcquired(m_RoomIndex) - SaveManager.Instance.GetPreviousStarsAcquired(m_RoomIndex);
		m_CrtAnimatedStar = lastStar;
		
		for(int i = 0; i < lastStar; ++i)
		    m_Stars[i].renderer.enabled = false;
		
		if(m_NumStarsToAnimate > 0)
		{
			if(m_CurrentInterpolation != null)
		    	m_CurrentInterpolation.Stop();
			m_CurrentInterpolation = RalvezaInterpolationAnimation.InterpolateSpriteColor(
				m_Stars[m_CrtAnimatedStar],
				Color.clear, STAR_ANIM_TIME,
				RalvezaInterpolationAnimation.EaseInOutType.Cubique,
				StarFadeCompleted);
		}
	}
	
	/// <summary>
	/// Stops any running star fade so no further fade is chained for this button.
	/// </summary>
	protected override void OnDestroy()
	{
	  	base.OnDestroy();
		
		if (m_CurrentInterpolation != null)
		{
	    	m_CurrentInterpolation.Stop();
			m_CurrentInterpolation = null;
		}
	}
	
	/// <summary>
	/// Each completed fade advances the index and starts the next fade until the count reaches
	/// zero, and only then saves.
	/// </summary>
	private void StarFadeCompleted(GameObject target)
	{
		++m_CrtAnimatedStar;
		--m_NumStarsToAnimate;
		if(m_NumStarsToAnimate > 0)
		{
			if(m_CurrentInterpolation != null)
		    	m_CurrentInterpolation.Stop();
			m_CurrentInterpolation = RalvezaInterpolationAnimation.InterpolateSpriteColor(
				m_Stars[m_CrtAnimatedStar],
				Color.clear, STAR_ANIM_TIME,
				RalvezaInterpolationAnimation.EaseInOutType.Cubique,
				StarFadeCompleted);
		}
		// save the new stars just in case
		else SaveManager.Instance.SaveStarsAcquired();
	}

	public void UpdateButtonState()
	{
		// A room index above 0 is locked until the store reports m_Product unlocked.
		if(m_RoomIndex > 0)
		{
			if(!DownloadableStore.Instance.IsProductUnlocked(m_Product))
			{
				MenuState = MenuItemState.locked;
				
				// here show all the lock components
				ShowHideComponents(true);
			}
			else
			{
				MenuState = MenuItemState.unlocked;
				
				// here hide all the lock components
				ShowHideComponents(false);
			}
		}
		else
		{
			MenuState = MenuItemState.unlocked;
			// here hide all the lock components
			ShowHideComponents(false);
		}
		UpdateMelvaRioStatus();
	}

	/// <summary>
	/// Runs only for exactly four stars, and indexes m_Stars by the flexible-object index, so there
	/// must be no more than four flexible objects. Object i goes to x = -0.2 + 0.13i (i = 2 gives
	/// 0.06) and keeps star i's y and z.
	/// </summary>
	private void UpdateMelvaRioStatus(){
		if(m_Stars.Length == 4 && m_FlexibleStarObjects.Length > 0){
			for(int i =0; i < m_FlexibleStarObjects.Length; i ++){
				m_FlexibleStarObjects[i].transform.localPosition = new Vector3 (-0.2f+ i*0.13f, m_Stars[i].transform.localPosition.y, m_Stars[i].transform.localPosition.z);
				// enable all the children renders
				if(i == 3){
					for(int j = 0; j < m_FlexibleStarObjects[i].transform.childCount; j++){
						m_FlexibleStarObjects[i].transform.GetChild(j).renderer.enabled = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A null or empty array leaves everything unchanged; otherwise each lock object is activated
	/// or deactivated with all its children.
	/// </summary>
	private void ShowHideComponents(bool show)
	{
		// show all the components
		if(_LockComponents != null && _LockComponents.Length > 0)
		   _LockComponents.ToList().ForEach(c => GameObjectPre4Support.SetActiveRecursivelyPre4(c.gameObject, show));

	}
	
	/// <summary>
	/// The zoom coroutine is started on this component and lasts as long as the wait, so the base
	/// fire comes after 0.7 s whether or not a CameraZoom exists.
	/// </summary>
	private IEnumerator ZoomAndFireAction()
	{
	  	SaveManager.Instance.ResetPuzzleCompleted();
	  
    	Transform t = transform.parent;
    	float _time = 0.7f;
		
    	if(t != null && t.GetComponent<CameraZoom>() != null)
    	{
    		t.GetComponent<CameraZoom>().CameraTarget = transform;
      		StartCoroutine(t.GetComponent<CameraZoom>().ZoomCameraCoroutine(true, _time));
    	}

    	yield return new WaitForSeconds(_time);
    
    	base.OnButtonFire();
	}
	
	public override bool OnButtonDown()
	{
		// A rejected press still returns true and leaves the text colour unchanged.
		if(m_Activated && transform.parent.gameObject.GetComponent<HouseMenuController>().HasInitiatedLoadingBar)
		{
			foreach(TextMesh t in gameObject.GetComponentsInChildren<TextMesh>())
			{
				t.renderer.material.color = Color.white;
			}
			return base.OnButtonDown();
		}
		return true;
	}
	
	public override void OnButtonUp()
	{
		if(m_Activated && transform.parent.gameObject.GetComponent<HouseMenuController>().HasInitiatedLoadingBar)
		{
			foreach(TextMesh t in gameObject.GetComponentsInChildren<TextMesh>())
			{
				t.renderer.material.color = Color.black;
			}
			base.OnButtonUp();
		}
	}
	
	public override void OnButtonFire()
	{
		if(m_Activated && transform.parent.gameObject.GetComponent<HouseMenuController>().HasInitiatedLoadingBar)
		{
			// Every HouseButton in the list, including this one, is deactivated, and other button
			// types are disabled, so no second fire can start during the zoom.
			foreach(BaseTouchable bt in transform.parent.gameObject.GetComponent<HouseMenuController>()._subjectsList)
			{
				if(bt is HouseButton)
					((HouseButton)bt).m_Activated = false;
				else if(bt is ActionUIButton)
					((ActionUIButton)bt).SetEnabled(false);
				else if(bt is MelvaRioActionUIButton)
					((MelvaRioActionUIButton)bt).SetEnabled(false);
			}
			
			if(m_RoomIndex > 0)
			{
				// Room 2 always gets the unlocked sounds; other rooms above 0 ask the store
				// product for its lock state.
				if(m_RoomIndex != 2)
				{
					if(!DownloadableStore.Instance.GetProduct(m_Product).IsUnlocked)
					{
						PlayLocalizedSound(true);
						AudioManager.Instance.PlayUISFX(m_LockedUIAudio, true);
					}
					else
					{
						PlayLocalizedSound(false);
						AudioManager.Instance.PlayUISFX(m_UnlockedUIAudio, true);
					}
				}
				else
				{
					PlayLocalizedSound(false);
					AudioManager.Instance.PlayUISFX(m_UnlockedUIAudio, true);
				}
			}
			else
			{
				PlayLocalizedSound(false);
				AudioManager.Instance.PlayUISFX(m_UnlockedUIAudio, true);
			}
			MoreAppsManager.Instance.HideMoreAppsButton();
			StartCoroutine(ZoomAndFireAction());
		}
	}
	
	private void PlayLocalizedSound(bool locked)
	{
		// English, Simplified Chinese and any unlisted language all use entry 0.
		switch(SaveManager.Instance.CurrentLanguageCode)
		{
			// English, play first audio
			case SystemLanguage.English:
			case SystemLanguage.ChineseSimplified: // don't have in chinese
			default:
				VOManager.Instance.PlayVOSFX(locked ? m_LockedAudio[0] : m_UnlockedAudio[0]);
				break;
			// Spanish
			case SystemLanguage.Spanish:
				VOManager.Instance.PlayVOSFX(locked ? m_LockedAudio[1] : m_UnlockedAudio[1]);
				break;
			case SystemLanguage.French:
				VOManager.Instance.PlayVOSFX(locked ? m_LockedAudio[2] : m_UnlockedAudio[2]);
				break;
			// Portuguese
			case SystemLanguage.Portuguese:
				VOManager.Instance.PlayVOSFX(locked ? m_LockedAudio[3] : m_UnlockedAudio[3]);
				break;
		}
	}
}
