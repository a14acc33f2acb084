/*
 * Starts the looping room music if one is assigned and stops any voice effect. It then queues a
 * localized welcome prompt for InactivityPrompt, with wait 1.5 when coming from the title screen
 * and 5 otherwise, and adds that component.
 */
using UnityEngine;
using TelraTia.Data.API;

public class HouseMenuAudioController : MonoBehaviour 
{
	public AudioClip[] m_WelcomeAudio;
	public AudioClip m_RoomsMusicTheme;

	void Start () 
	{
		if(m_RoomsMusicTheme != null)
		{
			AudioManager.Instance.SetMusicAsLooping(true);
			AudioManager.Instance.PlayMusic(m_RoomsMusicTheme);
		}
		VOManager.Instance.StopVOSFX ();
		
		if (SaveManager.Instance.m_IsFromTitleScreen)
			PlayLocalizedSound(17f, 1.5f);
		else
			PlayLocalizedSound(17f, 5f);

		gameObject.AddComponent<InactivityPrompt>();
	}

	private void PlayLocalizedSound(float delay, float wait)
	{
		// English, Unknown and any language not listed use clip 0. Spanish, French and Portuguese
		// use clips 1, 2 and 3, so m_WelcomeAudio needs four entries for Portuguese.
		switch (SaveManager.Instance.CurrentLanguageCode)
		{
		case SystemLanguage.English:
		case SystemLanguage.Unknown:
		default:
			InactivityPrompt.SetPrompt(m_WelcomeAudio[0], delay, wait);
			break;
		case SystemLanguage.Spanish:
			InactivityPrompt.SetPrompt(m_WelcomeAudio[1], delay, wait);		
			break;
		case SystemLanguage.French:
			InactivityPrompt.SetPrompt(m_WelcomeAudio[2], delay, wait);		
			break;
		case SystemLanguage.Portuguese:
			InactivityPrompt.SetPrompt(m_WelcomeAudio[3], delay, wait);
			break;
		}
	}

	void OnDestroy()
	{
		
	}
	
	void Update () 
	{
	}
}
