/*
 * Drives one puzzle button in a room screen and the star that marks its puzzle as complete. Awake
 * reads SaveManager and picks one of three states: a puzzle just completed plays the star
 * celebration, one completed earlier shows its star hovering in place, and an open puzzle fades
 * its sprite in and out as a hint. The celebration is a chain of interpolation callbacks, from
 * StarCentered to StarPulsing to StarCompleted to an endless Hover. Along the way it counts the
 * completed sibling buttons under the same parent to choose sounds and interstitials and to decide
 * whether the room is done. Update advances the time-based overlay fade, pulse and hint
 * animations, and each of these is gated by its own flags.
 */
using UnityEngine;
using System.Collections;

public class PuzzleSelectionButton : ActionUIButton
{
	/// <summary>
	/// Room 0 is treated as the four-star room; other rooms count as complete at three completions.
	/// </summary>
	public int m_RoomIndex = -1;
	/// <summary>
	/// Key for every SaveManager lookup, and also used to stagger the first hint wait.
	/// </summary>
	public int m_PuzzleIndex = -1;

	/// <summary>
	/// Delay passed along with the localized completion voice lines.
	/// </summary>
	private const float WAIT_FOR_STAR = 3f;
	private const string MUSIC_PATH = "Audio/Music/Music_RoomsTheme";

	/// <summary>
	/// Found by name in Awake and null when no such object exists; the sound helpers skip playback
	/// in that case.
	/// </summary>
	private GameObject m_PuzzleCompletionSounds;

	/*puzzle completion prompt*/
	public ParticleSystem m_CompletionSparkle;
	public GameObject m_CompletionStar;
	public GameObject m_CompletionPrompt;
	public ParticleSystem m_CompletionStarSparkle;

	/*star completion animation*/
	private const float STAR_ANIM_TIME = 2f;
	/// <summary>
	/// Rest position and scale of the star, saved before it is collapsed to the center, so
	/// StarPulsing can animate it back.
	/// </summary>
	private Vector3 m_StarStartPosition;
	private Vector3 m_StarStartScale;
	private bool m_StarAnimationEnded;

	/*star hiding overlay animation*/
	private float m_HidingWaitTime = 1;
	private const float HIDING_OVERLAY_TIME = 0.5f;
	/// <summary>
	/// A value of 0 means the fade has not started yet; Update records the start time on its first
	/// fading frame.
	/// </summary>
	private float m_HidingStartTime;
	private Color m_HidingEndColor;
	private bool m_HidingOverlay;
	private const string HIDING_OVERLAY_SFX = "Audio/SFX/Rooms/Rooms_PuzzleFade";
	private const string STAR_SFX = "Audio/SFX/Rooms/Rooms_PuzzleStar";
	private const string THREE_STARS_SFX = "Audio/SFX/Rooms/Rooms_PuzzleThreeStars";

	/*pulse animation*/
	private bool m_IsPulseStarting;
	private bool m_IsPulsing;
	private bool m_PulseScalingUp = true;
	private float m_PulseStartTime;
	private float m_PulseStartScale;
	private float m_ScaleMultiplier = 1.5f;
	/// <summary>
	/// Duration of one half-pulse, up or down; m_PulseTotalTime is how long StarPulsing keeps
	/// pulsing, about two full up-and-down cycles.
	/// </summary>
	private float m_PulseTime = 1;
	private float m_PulseTotalTime = 4f;

	/// <summary>
	/// Flipped on every Hover call, so the star alternates between moving up and moving down.
	/// </summary>
	private bool m_HoverMovingUp;

	/*hint animation*/
	private bool m_WillShowHint;
	private bool m_HintFirstWait = true;
	/// <summary>
	/// Set in Awake to 0.5 times the puzzle index modulo 3, which gives waits of 0, 0.5 or 1 second
	/// so neighbouring buttons do not pulse in step.
	/// </summary>
	private float m_HintFirstWaitTime;
	private float m_HintFirstWaitVariationTime = 0.5f;
	private float m_HintWaitTime;
	private float m_HintWaitStartTime;
	private float m_HintTime = 1.5f;
	private float m_HintStartTime;
	private bool m_HintFadeOut = true;
	/// <summary>
	/// The hint fades alpha from 1 down to 1 minus this value (0.4), then back up again.
	/// </summary>
	private float m_HintAlphaFade = 0.6f;

	//Trick to avoid using the puzzle completion prompt as a room completion prompt... Always use same scale and same star size for all rooms 
	private bool m_IsFourStarRoom;

	protected override void Awake()
	{
		// The star and the prompt start hidden; only the branches below reveal them.
		GameObjectPre4Support.SetActiveRecursivelyPre4(m_CompletionStar, false);
		if (m_CompletionPrompt != null)
			GameObjectPre4Support.SetActiveRecursivelyPre4(m_CompletionPrompt, false);
		
		LocalizationManager.Instance.InitWithSavedLanguage();

		m_PuzzleCompletionSounds = GameObject.Find("PuzzleCompletionSounds");

		base.Awake();

		m_HidingEndColor = new Color(1, 1, 1, 0);

		m_IsFourStarRoom = m_RoomIndex == 0;

		// This is the just-completed case: the puzzle is either completed but not yet saved, or
		// recorded as the last completed puzzle.
		if (SaveManager.Instance.IsPuzzleCompletedAndUnsaved(m_PuzzleIndex) ||
			SaveManager.Instance.GetLastCompletedPuzzle() == m_PuzzleIndex)
		{	
			int completionCount = 0;
			// Counts every completed PuzzleSelectionButton under the same parent, this one
			// included.
			foreach (PuzzleSelectionButton psb in transform.parent.GetComponentsInChildren<PuzzleSelectionButton>() )
			{
				if (psb.IsCompleted())
				{
					completionCount ++;
				}
			}

			// The stored star count is only ever raised here, never lowered.
			if (completionCount > SaveManager.Instance.GetStarsAcquired(m_RoomIndex))
				SaveManager.Instance.SetStarsAcquired(m_RoomIndex, completionCount);

			Debug.Log(" --- completionCount----" + completionCount);
		
			SaveManager.Instance.m_NbrPuzzleCompletedInRoom = completionCount;

			// Sound choice: room 0 plays the first-completion line at 1, the next-completion line
			// at 2 or 3, and both that line and a button shutdown at 4. Other rooms play the
			// next-completion line at 2, and at 3 they also shut the buttons down.
			if (completionCount == 1)
			{
				PlaySoundFirstCompletion();
			}
			
			// Hack: this room doesn't have the same amount of puzzles as the others...
			if (completionCount == 2 || (completionCount == 3 && m_IsFourStarRoom))
			{
				PlaySoundNextCompletion();
			}
						
			if (completionCount == 4 || (completionCount == 3 && !m_IsFourStarRoom))
			{
				PlaySoundNextCompletion();
								
				foreach (PuzzleSelectionButton psb in transform.parent.GetComponentsInChildren<PuzzleSelectionButton>() )
				{
					psb.SetActive(false);
				}
			}
			
			// Tappables stay disabled during the animation; StarCompleted turns them back on
			// unless the room has just been completed.
			foreach (TappablePuzzleItem tappable in transform.parent.GetComponentsInChildren<TappablePuzzleItem>() )
			{
				tappable.EnableTappableSparkles(false);
				tappable.collider.enabled = false;
			}
			
			// Starts the overlay fade that Update runs.
			m_HidingOverlay = true;
			SaveManager.Instance.SavePuzzlesCompleted();
			
			//setting up the star animation
			m_StarStartPosition = m_CompletionStar.transform.localPosition;
			m_StarStartScale = m_CompletionStar.transform.localScale;
			m_CompletionStar.transform.position = Vector3.zero;
			m_CompletionStar.transform.localPosition = Vector3.zero;
			m_CompletionStar.transform.localScale = Vector3.zero;
			
			GameObjectPre4Support.SetActiveRecursivelyPre4(m_CompletionStar, true);
			AudioClip starclip = Resources.Load(STAR_SFX) as AudioClip;
			if (starclip != null)
			{
				AudioManager.Instance.PlaySFX(starclip);
			}
			
			// This is true unless this completion finishes the room; in that case StarCompleted
			// starts the music after the three-stars clip instead.
			if ((completionCount != 3 && !m_IsFourStarRoom) || (completionCount != 4 && m_IsFourStarRoom))
			{
				StartCoroutine(StartMusicAfter(starclip.length));
			}
			
			m_CompletionStarSparkle.enableEmission = true;
			
			// Grows the star to scale 1 at local (0, 0, -1) over one second, then calls
			// StarCentered.
			RalvezaInterpolationAnimation anim = RalvezaInterpolationAnimation.InterpolateObject(m_CompletionStar, new Vector3(0, 0, -1), m_CompletionStar.transform.localEulerAngles, new Vector3(1,1,1), 1f, RalvezaInterpolationAnimation.EaseInOutType.Expo, StarCentered);
			anim.Start();
		} 
		else if (SaveManager.Instance.IsPuzzleCompleted(m_PuzzleIndex))
		{
			GameObjectPre4Support.SetActiveRecursivelyPre4(m_CompletionStar, true);
			m_CompletionStarSparkle.enableEmission = false;
			renderer.enabled = false;
			
			m_StarAnimationEnded = true;
			
			UpdateStarAnim();
		}
		else
		{
			// An open puzzle runs the hint loop in Update.
			m_WillShowHint = true;
			m_HintFirstWaitTime = m_HintFirstWaitVariationTime * (m_PuzzleIndex % 3);
			m_HintWaitStartTime = Time.time;
			
			// Starts the rooms theme when the saved last-completed value is -1 or is this puzzle.
			if (SaveManager.Instance.GetLastCompletedPuzzle() == -1 || SaveManager.Instance.GetLastCompletedPuzzle() == m_PuzzleIndex)
			{
				AudioManager.Instance.PlayMusic(MUSIC_PATH);
			}
		}
	}
	
	/// <summary>
	/// Starts hovering only when the puzzle is completed and the star animation is marked as ended.
	/// </summary>
	void UpdateStarAnim()
	{
		if (SaveManager.Instance.IsPuzzleCompleted(m_PuzzleIndex) && m_StarAnimationEnded){
			Hover(null);
		}
	}
	
	void PlaySoundFirstCompletion()
	{
		if (m_PuzzleCompletionSounds != null)
			m_PuzzleCompletionSounds.GetComponent<PuzzleCompletionSounds>().PlayLocalizedSound(true, WAIT_FOR_STAR);

	}
	
	void PlaySoundNextCompletion()
	{
		if (m_PuzzleCompletionSounds != null)
			m_PuzzleCompletionSounds.GetComponent<PuzzleCompletionSounds>().PlayLocalizedSound(false, WAIT_FOR_STAR);

	}

	/// <summary>
	/// Room 0 additionally chooses between the four-star and three-star graphic based on
	/// starCompleted; other rooms only show the prompt.
	/// </summary>
	void ActivateCompletionPrompt(int starCompleted)
	{
		GameObjectPre4Support.SetActiveRecursivelyPre4(m_CompletionPrompt, true);
		
		if (m_RoomIndex == 0) // Hack : this room doesn't have the 'standard' amount of puzzles....
		{
			CompletionPrompt prompt = m_CompletionPrompt.GetComponent<CompletionPrompt>();
			if (prompt != null)
			{
				GameObjectPre4Support.SetActiveRecursivelyPre4(prompt.m_4Stars, starCompleted == 4);
				GameObjectPre4Support.SetActiveRecursivelyPre4(prompt.m_3Stars, starCompleted == 3);
			}
		}
	}
	
	/// <summary>
	/// Either the unsaved or the saved state counts, which is what the sibling counting relies on.
	/// </summary>
	public bool IsCompleted()
	{
		return SaveManager.Instance.IsPuzzleCompletedAndUnsaved(m_PuzzleIndex) ||
			SaveManager.Instance.IsPuzzleCompleted(m_PuzzleIndex);
	}
	
	/// <summary>
	/// After the wait, the theme is loaded from Resources; if the clip is missing, no music starts.
	/// </summary>
	IEnumerator StartMusicAfter(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		AudioClip roomsMusicTheme = Resources.Load(MUSIC_PATH) as AudioClip;
		if (roomsMusicTheme != null)
		{
			AudioManager.Instance.PlayMusic(roomsMusicTheme);
		}
	}
	
	public void StarCentered(GameObject target)
	{
		StartCoroutine("StarPulsing");
	}
	
	/// <summary>
	/// Pulses for m_PulseTotalTime seconds, and Pulse(false) restores the base scale of child 1.
	/// The star then animates back to its saved position and scale, and StarCompleted runs when
	/// that finishes.
	/// </summary>
	IEnumerator StarPulsing()
	{
		Pulse(true);
		yield return new WaitForSeconds(m_PulseTotalTime);
		Pulse(false);

		RalvezaInterpolationAnimation anim = RalvezaInterpolationAnimation.InterpolateObject(m_CompletionStar, m_StarStartPosition, m_CompletionStar.transform.localEulerAngles, m_StarStartScale, 1f, RalvezaInterpolationAnimation.EaseInOutType.Expo, StarCompleted);
		anim.Start();
	}
	
	public virtual void StarCompleted(GameObject target)
	{
		m_StarAnimationEnded = true;
		
		m_CompletionStarSparkle.enableEmission = false;

		// The count is taken again at this point, with the same sibling rule as in Awake.
		int completionCount = 0;
		foreach (PuzzleSelectionButton psb in transform.parent.GetComponentsInChildren<PuzzleSelectionButton>() )
		{
			if (psb.IsCompleted())
			{
				completionCount ++;
			}
		}
		
		if (completionCount == 1)
		{
			ChartboostInterstitialManager.Instance.ShowManagedInterstitialAtLocation("RALVEZA_1STPUZZLE");
		}
		else if (completionCount == 2)
		{
			ChartboostInterstitialManager.Instance.ShowManagedInterstitialAtLocation("RALVEZA_2NDPUZZLE");
		}
		
		// A count of 4 qualifies in any room, while a count of 3 qualifies only outside room 0.
		if ((completionCount == 3 && !m_IsFourStarRoom) || completionCount == 4)
		{
			AudioClip threestarclip = Resources.Load(THREE_STARS_SFX) as AudioClip;
			if (threestarclip != null)
			{
				AudioManager.Instance.PlaySFX(threestarclip);

				if (m_PuzzleCompletionSounds != null)
					m_PuzzleCompletionSounds.GetComponent<PuzzleCompletionSounds>().PlayLocalizedPuzzleComplete(3.5f);
				else
					Debug.LogError("PuzzleCompletionSounds not found");
				
				StartCoroutine(StartMusicAfter(threestarclip.length));
			}

			GameObjectPre4Support.SetActiveRecursivelyPre4(GameObject.Find("HomeButton"), false);
			
			
			ActivateCompletionPrompt(completionCount);
			
			GameObject mailbuttonGameObject = GameObject.Find("MailButton");
			if (mailbuttonGameObject != null && !RalvezaCst.EMAIL_SHARE_FEATURE_ENABLED)
			{
				GameObjectPre4Support.SetActiveRecursivelyPre4(mailbuttonGameObject, false);
			}
			
			PuzzleRoomView roomView = FindObjectOfType(typeof(PuzzleRoomView)) as PuzzleRoomView;
			if (roomView!=null){
				roomView.RoomIndex = m_RoomIndex;
			}

			SaveManager.Instance.JustCompletedARoom = true;

			// The object holding the InactivityPrompt is the parent in room 0 and the grandparent
			// in other rooms.
			GameObject promptHolder;
			if (m_RoomIndex == 0)
				promptHolder = transform.gameObject.transform.parent.gameObject;
			else
				promptHolder = transform.gameObject.transform.parent.parent.gameObject;
			
			if (promptHolder != null)
			{
				//Didnt find a better way of getting to the other game object...
				InactivityPrompt roomPrompt = promptHolder.GetComponent<InactivityPrompt>();
				if (roomPrompt != null)
				{
					roomPrompt.StopPrompt();
				}
				else
				{
					Debug.Log ("Could not stop Inactivity prompt");
				}
			}
			
							
			// The event name uses GetRoomName, so room 4 logs "RoomCompleted:Kitchen".
			LandanoTelemetryWrapper.LogEvent("RoomCompleted:"+GetRoomName(m_RoomIndex));
		}
		else
		{
			// The room is not finished, so a completed puzzle starts hovering and the tappables
			// come back on.
			if (IsCompleted())
			{
				Hover(null);
			}
			
			foreach (TappablePuzzleItem tappable in transform.parent.GetComponentsInChildren<TappablePuzzleItem>() )
			{
				tappable.EnableTappableSparkles(true);
				tappable.collider.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// With pulse true, the base scale is read from child index 1 when scale is 0, or else taken
	/// from scale. With pulse false, child 1 is reset to that base scale.
	/// </summary>
	public void Pulse(bool pulse, float scale = 0)
	{
		m_IsPulsing = pulse;
		if (pulse)
		{
			m_IsPulseStarting = true;
			m_PulseScalingUp = true;
			if (scale == 0)
			{
				m_PulseStartScale = transform.GetChild(1).localScale.x;
			}
			else
			{
				m_PulseStartScale = scale;
			}
		}
		else
		{
			transform.GetChild(1).localScale = new Vector3(m_PulseStartScale, m_PulseStartScale, 1);
		}
	}
	
	/// <summary>
	/// Passes itself as the completion callback, so the star keeps bobbing 0.05 units up and down.
	/// Each target is measured from the star's current position.
	/// </summary>
	public void Hover(GameObject target)
	{
		m_HoverMovingUp = !m_HoverMovingUp;
		
		RalvezaInterpolationAnimation anim = RalvezaInterpolationAnimation.InterpolateObject(m_CompletionStar, m_CompletionStar.transform.localPosition + new Vector3(0, m_HoverMovingUp ? .05f : -.05f, 0), m_CompletionStar.transform.eulerAngles, m_CompletionStar.transform.localScale, 1f, RalvezaInterpolationAnimation.EaseInOutType.Quad, Hover);
		anim.Start();
	}
	
	protected virtual void Update()
	{
		if (m_HidingOverlay)
		{
			if (m_HidingWaitTime > 0)
			{
				m_HidingWaitTime -= Time.deltaTime;
			}
			else
			{
				// On the first frame after the wait ends, the sparkle is turned on and the start
				// time is recorded.
				if (m_HidingStartTime == 0)
				{
					if (m_CompletionSparkle != null)
					{
						m_CompletionSparkle.enableEmission = true;
					}
					m_HidingStartTime = Time.time;
				}
				
				if (Time.time - m_HidingStartTime < HIDING_OVERLAY_TIME)
				{
					// The blend is linear in elapsed time over 0.5 seconds; for example, at 0.25
					// seconds the alpha is 0.5.
					GetComponent<tk2dSprite>().color = Color.Lerp(Color.white, m_HidingEndColor, (Time.time - m_HidingStartTime) / HIDING_OVERLAY_TIME);
				} 
				else 
				{
					// Once the fade has run its course, the sprite renderer is hidden for good and
					// the sparkle stops.
					m_HidingOverlay = false;
					renderer.enabled = false;
					if (m_CompletionSparkle != null)
					{
						m_CompletionSparkle.enableEmission = false;
					}
				}
			}
			
		}

		if (m_IsPulsing)
		{
			if (m_IsPulseStarting)
			{
				m_PulseStartTime = Time.time;
				m_IsPulseStarting = false;
			}

			// easedTime moves from 0 toward 1 over m_PulseTime. With a base scale of 1 and the 1.5
			// multiplier, child 1 grows from 1 to 1.5, then shrinks from 1.5 back to 1.
			float easedTime = MathfPlus.EaseInOutInterpolation(m_PulseStartTime, m_PulseStartTime + m_PulseTime, Time.time, MathfPlus.EaseInOutType.Quad);
			float endScale = m_PulseStartScale*m_ScaleMultiplier;

			if (m_PulseScalingUp)
			{
				transform.GetChild(1).localScale = new Vector3(m_PulseStartScale + ( (endScale - m_PulseStartScale) * easedTime), 
				                                               m_PulseStartScale + ( (endScale - m_PulseStartScale) * easedTime), 
				                                               1);
			}
			else
			{
				transform.GetChild(1).localScale = new Vector3(endScale - ( (endScale - m_PulseStartScale) * easedTime), 
				                                               endScale - ( (endScale - m_PulseStartScale) * easedTime), 
				                                               1);
			}

			// On reaching 1, the half-pulse restarts with its direction flipped.
			if (easedTime >= 1)
			{
				m_PulseStartTime = Time.time;
				m_PulseScalingUp = !m_PulseScalingUp;
			}
		}

		// The staggered first wait applies only to the first cycle; later cycles wait
		// m_HintWaitTime.
		float usedHintWaitTime = m_HintWaitTime;
		if (m_HintFirstWait)
		{
			usedHintWaitTime = m_HintFirstWaitTime;
		}
		
		if (m_WillShowHint && Time.time - m_HintWaitStartTime > usedHintWaitTime)
		{
			// A value of 0 marks the start of a new fade-out cycle.
			if (m_HintStartTime == 0)
			{
				m_HintStartTime = Time.time;
			}
			
			if (m_HintFirstWait)
			{
				m_HintFirstWait = false;
			}

			float easedTime = MathfPlus.EaseInOutInterpolation(m_HintStartTime, m_HintStartTime + m_HintTime, Time.time, MathfPlus.EaseInOutType.Quad);

			if (m_HintFadeOut)
			{
				// Example: with easedTime at 0.5, alpha is 1 - 0.6 * 0.5 = 0.7, and it ends at
				// 0.4.
				float alpha = 1 - m_HintAlphaFade * easedTime;
				Color spriteColor = GetComponent<tk2dSprite>().color;
				GetComponent<tk2dSprite>().color = new Color( spriteColor.r, spriteColor.g, spriteColor.b, alpha);
				
				if (easedTime >= 1)
				{
					m_HintFadeOut = false;
					m_HintStartTime = Time.time;
				}
				
				
			}
			else
			{
				// Fades back in from 0.4 to 1, then resets the wait so that the next cycle starts
				// over.
				float alpha = 1 - m_HintAlphaFade + m_HintAlphaFade *easedTime;
				Color spriteColor = GetComponent<tk2dSprite>().color;
				GetComponent<tk2dSprite>().color = new Color( spriteColor.r, spriteColor.g, spriteColor.b, alpha);
				
				if (easedTime >= 1)
				{
					m_HintWaitStartTime = Time.time;
					m_HintStartTime = 0;
					m_HintFadeOut = true;
				}
			}
		}
	}
	
	public override void OnButtonFire ()
	{
		// The last-completed record is cleared before the base button action runs.
		SaveManager.Instance.ResetLastCompletedPuzzle();
		
		base.OnButtonFire ();
	}
	
	public static string GetRoomName(int roomIndex)
	{
		// Any index outside 0 to 5 returns this default text exactly as it is spelled.
		string roomName = "Unkown Room";
		
		switch(roomIndex)
		{
		case 0:
			roomName = "Ralveza's Room";
			break;
		case 1:
			roomName = "Rosie's Room";
			break;
		case 2:
			roomName = "Mommy and Daddy's Room";
			break;
		case 3:
			roomName = "Bathroom";
			break;
		case 4:
			roomName = "Kitchen";
			break;
		case 5:
			roomName = "Living Room";
			break;
		}
		
		return roomName;
	}
}
