/*
 * Shows the difficulty-choice popup: it sets up a repeating, localized voice prompt, subscribes to
 * each toggle under m_Buttons, and drops those subscriptions after the first notification.
 * HidePopup only raises a flag; Update then tweens the buttons toward m_HidingPoint over
 * m_HidingDuration seconds while fading the background and captions, and finally turns their
 * renderers off.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia;
using TelraTia.Extensions;

public class PuzzleDifficultyPopupController : MonoBehaviour, IObserver
{
	private const float DELAY_BETWEEN_PROMPT = 10.0f;

	// The time to wait before prompting for the first time.
	private const float WAIT_BEFORE_FIRST_PROMPT = 0.0f;

	// The time to wait before prompting the first time, if it is not the first time this popup is opened
	private const float WAIT_BEFORE_PROMPT = 2.0f;

	public GameObject m_BG;
	public List<GameObject> m_Captions;
	public GameObject m_Buttons;
	public GameObject m_HidingPoint;
	public AudioClip[] m_Welcome;

	private bool m_Hiding = false;
	private float m_HidingStartTime = 0.0f;
	private float m_HidingDuration = 0.5f;

	#region MonoBehaviour Functions
	void Start ()
	{
		// With no puzzle completed in this room yet the prompt may start at once, otherwise after
		// two seconds; either way it repeats every ten seconds.
		if (SaveManager.Instance.m_NbrPuzzleCompletedInRoom == 0)
		{
			InactivityPrompt.SetPrompt(LocalizedSound(), DELAY_BETWEEN_PROMPT, WAIT_BEFORE_FIRST_PROMPT);
		}
		else
		{
			InactivityPrompt.SetPrompt(LocalizedSound(), DELAY_BETWEEN_PROMPT, WAIT_BEFORE_PROMPT);
		}

		if (gameObject.GetComponent<InactivityPrompt>() == null)
		{
			gameObject.AddComponent<InactivityPrompt>();
		}

		UIToggleButton[] buttons = m_Buttons.GetComponentsInChildren<UIToggleButton>();
		foreach (UIToggleButton button in buttons)
		{
			button.RegisterObserver(this);
		}
	}

	/// <summary>
	/// Index 0 is the fallback, then Spanish, French and Portuguese, so m_Welcome needs four clips.
	/// </summary>
	private AudioClip LocalizedSound()
	{
		switch (SaveManager.Instance.CurrentLanguageCode)
		{
			case SystemLanguage.Spanish:
			{
				return m_Welcome[1];
			}
			case SystemLanguage.French:
			{
				return m_Welcome[2];
			}
			case SystemLanguage.Portuguese:
			{
				return m_Welcome[3];
			}
			default:
			{
				return m_Welcome[0];
			}
		}
	}

	void Update()
	{
		if (m_Hiding)
		{
			// Zero means the hide has not started yet, so the tween is launched only once.
			if (m_HidingStartTime == 0.0f)
			{
				m_HidingStartTime = Time.realtimeSinceStartup;
				RalvezaInterpolationAnimation hiding = RalvezaInterpolationAnimation.InterpolateObject(m_Buttons, m_HidingPoint.transform.position,
																						 m_Buttons.transform.localEulerAngles, new Vector3(192.0f, 192.0f, 192.0f),
																						 m_HidingDuration);
				hiding.Start();
			}

			if (Time.realtimeSinceStartup - m_HidingStartTime < m_HidingDuration)
			{
				// Each frame subtracts the elapsed fraction from alpha, so the fade speeds up; at
				// 0.25 of 0.5 seconds, 0.5 is taken off in that frame.
				Color deltaColor = new Color(0.0f, 0.0f, 0.0f, (Time.realtimeSinceStartup - m_HidingStartTime) / m_HidingDuration);
				m_BG.GetComponent<tk2dSprite>().color -= deltaColor;
				foreach (GameObject caption in m_Captions)
				{
					caption.renderer.material.color -= deltaColor;
				}
			}
			else
			{
				// m_HidingStartTime is not reset, so a later HidePopup skips the tween and lands
				// straight in this branch.
				m_BG.renderer.enabled = false;
				foreach (GameObject caption in m_Captions)
				{
					caption.renderer.enabled = false;
				}

				m_Hiding = false;
			}
		}
	}
	#endregion

	#region Public Functions
	public void HidePopup()
	{
		m_Hiding = true;
	}

	#endregion

	#region IObserver
	/// <summary>
	/// Any notification detaches this popup from every toggle, so only the first press reaches it.
	/// </summary>
	public void OnNotify (ISubject aSubject, System.Object aArgs)
	{
		UIToggleButton[] buttons = m_Buttons.GetComponentsInChildren<UIToggleButton>();
		foreach (UIToggleButton button in buttons)
		{
			button.UnregisterObserver(this);
		}
	}
	#endregion
}
