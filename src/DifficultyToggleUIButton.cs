/*
 * Plays a voice clip in the current language when a difficulty toggle fires, with presses
 * debounced. A press counts only if more than half a second has passed since the last accepted
 * press of any such button. Only an accepted press lets the fire step play audio and stop the
 * parent's inactivity prompt.
 */
using UnityEngine;

public class DifficultyToggleUIButton : UIToggleButton {

	public AudioClip[ ] m_DifficultyAudio;
	
	private bool	m_PressAccepted;
	

	/// <summary>
	/// Static, so every instance shares one debounce clock; -1 marks it unset until the first
	/// Start.
	/// </summary>
	static float m_LastPressTime = -1.0f;

	protected override void Start() {
		base.Start();

		if( m_LastPressTime == -1.0f ) {
			m_LastPressTime = Time.time;
		}
	}
	
	public override bool OnButtonDown() {
		if( Time.time - m_LastPressTime > 0.5f ) {

			m_LastPressTime = Time.time;
			base.OnButtonDown();

			m_PressAccepted = true;
		}

		// Returns true even when the press is rejected by the debounce.
		return true;
	}
	
	public override void OnButtonFire() {
		if (m_PressAccepted) {
			m_PressAccepted = false;
			
			base.OnButtonFire();
		
			if( m_DifficultyAudio != null ) { 
				AudioManager.Instance.StopVOSFX();
				PlayLocalizedSounds();
			
				InactivityPrompt prompt = transform.parent.parent.gameObject.GetComponent<InactivityPrompt>();
				if(prompt != null)
				{
					prompt.StopPrompt();
				}	
			}
		}
	}

	private void PlayLocalizedSounds(){
		//select the right sfx base on the user language
		switch(SaveManager.Instance.CurrentLanguageCode)
		{
			case SystemLanguage.English:
			case SystemLanguage.Unknown:
			default:
				VOManager.Instance.PlayVOSFX(m_DifficultyAudio[0]);
				break;
			case SystemLanguage.Spanish:
				VOManager.Instance.PlayVOSFX(m_DifficultyAudio[1]);
				break;
			case SystemLanguage.French:
				VOManager.Instance.PlayVOSFX(m_DifficultyAudio[2]);
				break;
			case SystemLanguage.Portuguese:
				VOManager.Instance.PlayVOSFX(m_DifficultyAudio[3]);
				break;
		}
	}

}
