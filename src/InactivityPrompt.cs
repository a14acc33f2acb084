/*
 * Plays spoken hints when the player is idle. A FixedUpdate timer counts down while no voice or
 * child tappable sound is heard; when it runs out, a coroutine waits for silence and plays the
 * next clip in rotation. Clips and timings are static, so SetPrompt can set them before this
 * component's Start. SetScene then uses that setting once, or else loads two clips for the
 * language with 12-second timings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class InactivityPrompt : MonoBehaviour {

	private const float MINIMUM_WAIT = 0.5f;

	public List<TappablePuzzleItem> _tappablesSounds = new List<TappablePuzzleItem>();

	private bool m_IsPlaying = true; // Is paused or not.

	private static float m_InactivityDelay = 12.0f;
	private static float m_InactivityWait;
	private float nextInactivityPrompt;

	public static AudioClip[] m_inactivityVO;

	private int _index;
	private bool m_PlayedOnce;
	private static bool m_AddedByCode;



	
	void Start () {
		FindTappableItems();
		SetScene();
		
		nextInactivityPrompt = Time.time + m_InactivityWait;
	}
	
	void OnDestroy() {

		if(!VOManager.IsInstanceNull) {
			VOManager.Instance.StopNonPrioritaryVO(true);
		}
	}

	private void SetScene() {
		m_PlayedOnce = false;
		
		// A SetPrompt call since the last SetScene keeps its clips and timings, and the flag is
		// cleared so the next scene falls back to the defaults.
		if (!m_AddedByCode) {
			m_inactivityVO = new AudioClip[2];
			
			//select the right sfx base on the user language
			switch (SaveManager.Instance.CurrentLanguageCode) {
				case SystemLanguage.English:
					m_inactivityVO[0] = Resources.Load("Audio/VO/EN/Puzzles/InactivityPrompts/CanYouHelpMefind") as AudioClip;
					m_inactivityVO[1] = Resources.Load("Audio/VO/EN/Puzzles/InactivityPrompts/YouCanTapOnThings") as AudioClip;
					break;
				case SystemLanguage.Spanish:		
					m_inactivityVO[0] = Resources.Load("Audio/VO/ES/Puzzles/InactivityPrompts/CanYouHelpMefind") as AudioClip;
					m_inactivityVO[1] = Resources.Load("Audio/VO/ES/Puzzles/InactivityPrompts/YouCanTapOnThings") as AudioClip;
					break;
				case SystemLanguage.French:
					m_inactivityVO[0] = Resources.Load("Audio/VO/FR/Puzzles/InactivityPrompts/CanYouHelpMefindFR") as AudioClip;
					m_inactivityVO[1] = Resources.Load("Audio/VO/FR/Puzzles/InactivityPrompts/YouCanTapOnThingsFR") as AudioClip;
					break;
				case SystemLanguage.Portuguese:
					m_inactivityVO[0] = Resources.Load("Audio/VO/PT/Puzzles/InactivityPrompts/CanYouHelpMefindPT") as AudioClip;
					m_inactivityVO[1] = Resources.Load("Audio/VO/PT/Puzzles/InactivityPrompts/YouCanTapOnThingsPT") as AudioClip;
					break;
				default:
					m_inactivityVO[0] = Resources.Load("Audio/VO/EN/Puzzles/InactivityPrompts/CanYouHelpMefind") as AudioClip;
					m_inactivityVO[1] = Resources.Load("Audio/VO/EN/Puzzles/InactivityPrompts/YouCanTapOnThings") as AudioClip;
					break;
			}
			
			m_InactivityWait = 12.0f;
			m_InactivityDelay = 12.0f;
		} else {
				m_AddedByCode = false;
		} 
		
		// Keeps the first hint from firing almost at once; for example, SetPrompt's default wait
		// of 0 becomes 0.5 seconds.
		if(m_InactivityWait < MINIMUM_WAIT) {
			m_InactivityWait = MINIMUM_WAIT;
		}
	}

	//Fills tappablesSound for all children
	private void FindTappableItems(){

		// Scans direct children only; their sounds are checked later so a hint does not talk over
		// a tapped item.
		foreach(Transform child in transform){
			
			if(child.GetComponent<TappablePuzzleItem>() != null){
				_tappablesSounds.Add(child.GetComponent<TappablePuzzleItem>());
			}
		
		}
	
	}

	public static void SetPrompt(AudioClip audioClip, float delay, float wait = 0f) {
		m_InactivityDelay = delay;
		m_InactivityWait = wait;

		m_inactivityVO = new AudioClip[1];
		m_inactivityVO[0] = audioClip;

		m_AddedByCode = true;
	}
	
	
	public static void SetPrompt(AudioClip[ ] audioClips, float delay, float wait = 0f) {
		m_InactivityDelay = delay;
		m_InactivityWait = wait;
		
		m_inactivityVO = audioClips;
	
		m_AddedByCode = true;
	}
	
	public void StartPrompt() {
		m_IsPlaying = true;
	}
	
	public void StopPrompt() {
		m_IsPlaying = false;
		// Clearing this makes the next countdown use the first-wait value rather than the repeat
		// delay.
		m_PlayedOnce = false;
	}

	void Destroy() {	
		if(_tappablesSounds != null){
			_tappablesSounds.Clear();
			_tappablesSounds = null;
		}
		
		
	} 

	IEnumerator PlayVO() {
		
		if(m_inactivityVO != null && m_inactivityVO.Any()) {
			// Waits one frame at a time until voice, UI sounds and all tappable sounds are silent.
			while(AudioManager.Instance.IsVOSFXPlaying() || AudioManager.Instance.IsUISFXPlaying() || _tappablesSounds.Any(c => c.SoundPlaying())) {
				yield return null;
			}
			
			// Rotates through the clips: with two clips, calls play index 0, 1, 0, 1; the modulo
			// keeps the index in range if a shorter array was set.
			int tempIndx = _index++;
			VOManager.Instance.PlayVOSFX(m_inactivityVO[tempIndx % m_inactivityVO.Length], false);
			
			if(_index >= m_inactivityVO.Length) {
				_index = 0;
			}
		}
	}
		
	void FixedUpdate () {
		if(AudioManager.Instance.IsVOSFXPlaying() || _tappablesSounds.Any(c => c.SoundPlaying())) {
			// While sound plays, the countdown is pushed back every step: by the repeat delay once
			// a hint has played, otherwise by the first wait.
			if(m_PlayedOnce) {
				nextInactivityPrompt = Time.time + m_InactivityDelay;
			} else {
				nextInactivityPrompt = Time.time + m_InactivityWait;
			}
		} else if (Time.time > nextInactivityPrompt && m_IsPlaying) {
			nextInactivityPrompt = Time.time + m_InactivityDelay;
			StartCoroutine(PlayVO());
			m_PlayedOnce = true;
		}
	}
}
