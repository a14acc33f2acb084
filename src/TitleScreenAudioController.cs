/*
 * Plays title-screen music and voice prompts through a small state machine in Update, timed in
 * real seconds. Start starts localization, records the start time and starts the looping theme.
 * Once no voice clip is playing and 0.5 s have passed, it plays the welcome clip for the saved
 * language. When that clip ends, it plays the inactivity clip and then repeats it every 12 s.
 * OnDestroy stops any voice clip still playing.
 */
using UnityEngine;

public class TitleScreenAudioController : MonoBehaviour
{
	private const float		m_WelcomeDelay = 0.5f;
	private const float		m_InactivityDelay = 12f;
	
	public AudioClip		m_MainMusicTheme;
	public AudioClip[]		m_WelcomeAudio;
	public AudioClip[] 		m_InactivityAudio;
	
	private float			m_WelcomeWaitStartTime;
	
	private bool			m_WelcomePlayed;
	private bool			m_WelcomePlaying;
	
	private float			m_InactivityStartTime;
	
	void Start()
	{
		LocalizationManager.Instance.InitWithSavedLanguage();
		
		// realtimeSinceStartup is not scaled by Time.timeScale, so the delays still run while the
		// game time is slowed or stopped.
		m_WelcomeWaitStartTime = Time.realtimeSinceStartup;
		
		if ( m_MainMusicTheme != null )
		{
			AudioManager.Instance.SetMusicAsLooping( true );
			AudioManager.Instance.PlayMusic( m_MainMusicTheme );
		}
	}
	
	void OnDestroy()
	{
		if ( AudioManager.Instance != null && AudioManager.Instance.IsVOSFXPlaying() )
		{
			AudioManager.Instance.StopVOSFX();
		}
	}
	
	void Update()
	{
		if ( ! m_WelcomePlayed )
		{
			// The welcome branch waits whenever a voice clip is playing, including the welcome
			// clip itself.
			if ( ! AudioManager.Instance.IsVOSFXPlaying() )
			{
				if ( ! m_WelcomePlaying )
				{
					if ( Time.realtimeSinceStartup - m_WelcomeWaitStartTime > m_WelcomeDelay )
					{
						// Each clip array is indexed by language: 0 for English, Unknown and any
						// other language, 1 Spanish, 2 French, 3 Portuguese. Each array therefore
						// needs at least four clips.
						switch( SaveManager.Instance.CurrentLanguageCode )
						{
							case SystemLanguage.English :
							case SystemLanguage.Unknown :
							default :
								VOManager.Instance.PlayVOSFX( m_WelcomeAudio[0] );
								break;
							case SystemLanguage.Spanish : 
								VOManager.Instance.PlayVOSFX( m_WelcomeAudio[1] );
								break;
							case SystemLanguage.French : 
								VOManager.Instance.PlayVOSFX( m_WelcomeAudio[2] );
								break;
							case SystemLanguage.Portuguese : 
								VOManager.Instance.PlayVOSFX( m_WelcomeAudio[3] );
								break;
						}
						
						m_WelcomePlaying = true;
					}
				}
				else
				{
					// This runs on the first frame after the welcome clip was started and no voice
					// clip is playing any more, that is, once it has finished.
					m_WelcomePlayed = true;
					m_WelcomePlaying = false;
					
					switch( SaveManager.Instance.CurrentLanguageCode )
					{
						case SystemLanguage.English :
						case SystemLanguage.Unknown :
						default :
							VOManager.Instance.PlayVOSFX( m_InactivityAudio[0] );
							break;
						case SystemLanguage.Spanish : 
							VOManager.Instance.PlayVOSFX( m_InactivityAudio[1] );
							break;
						case SystemLanguage.French : 
							VOManager.Instance.PlayVOSFX( m_InactivityAudio[2] );
							break;
						case SystemLanguage.Portuguese : 
							VOManager.Instance.PlayVOSFX( m_InactivityAudio[3] );
							break;
					}
					
					// The inactivity timer counts from when a clip starts, not from when it ends.
					m_InactivityStartTime = Time.realtimeSinceStartup;
				}
			}
		}
		else
		{
			// For example, a clip started at t = 20 s repeats on the first frame after t = 32 s,
			// whether or not a voice clip is still playing.
			if ( Time.realtimeSinceStartup - m_InactivityStartTime > m_InactivityDelay )
			{
				switch( SaveManager.Instance.CurrentLanguageCode )
				{
					case SystemLanguage.English :
					case SystemLanguage.Unknown :
					default :
						VOManager.Instance.PlayVOSFX( m_InactivityAudio[0] );
						break;
					case SystemLanguage.Spanish : 
						VOManager.Instance.PlayVOSFX( m_InactivityAudio[1] );
						break;
					case SystemLanguage.French : 
						VOManager.Instance.PlayVOSFX( m_InactivityAudio[2] );
						break;
					case SystemLanguage.Portuguese : 
						VOManager.Instance.PlayVOSFX( m_InactivityAudio[3] );
						break;
				}
				
				m_InactivityStartTime = Time.realtimeSinceStartup;
			}
		}
	}
}
