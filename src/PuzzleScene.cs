/*
 * Hosts a puzzle and routes notifications from its controller, the difficulty toggles and views. A
 * view notification from a room loads puzzle data from a Resources path or an asset bundle and
 * enables the toggles, and one from the end popup either steps the difficulty up or restarts.
 * Toggle presses restart or change the difficulty, and the first press also hides the popup. When
 * the controller reports done, the scene waits for the voice line to finish and then leaves with
 * QUIT_RETURN carrying the difficulty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TelraTia.Extensions;
using TelraTia;


public class PuzzleScene : SubjectObserver
{
	public enum PuzzleDifficulty
	{
		EASY,
		MEDIUM,
		HARD,
		UNKNOWN
	};

	public PuzzleController m_PuzzleController;
	public Transform m_PuzzleArea;
	public ToggleButtonGroup m_ToggleBtns;
	public AudioClip m_RoomsMusicTheme;
	public AudioClip[] _BackgroundMusic;
	public PuzzleDifficultyPopupController m_Popup;
	public UIButton m_BackButton;


	private AssetBundle m_AssetBundle;
	private bool m_FirstDifficultyToggled										= false;
	private PuzzleDifficulty m_Difficulty										= PuzzleDifficulty.UNKNOWN;
	private string m_AssetBundleName											= string.Empty;

	/// <summary>
	/// The toggles stay disabled until LoadPuzzle hands the controller its data.
	/// </summary>
	protected void Awake()
	{
		foreach(UIToggleButton button in m_ToggleBtns.m_ToggleBtnList)
		{
			button.enabled														= false;
		}

		// These are the subjects whose notifications OnNotify handles.
		m_SubjectsList.Add(m_PuzzleController);
		m_SubjectsList.Add(m_ToggleBtns);
	}
	
	protected override void Start()
	{
		base.Start();

		// Picks one background track at random and loops it.
		if (_BackgroundMusic != null && _BackgroundMusic.Length > 0)
		{
			AudioManager.Instance.StopMusic();
			AudioManager.Instance.SetMusicAsLooping(true);
			AudioManager.Instance.PlayMusic(_BackgroundMusic[Random.Range(0, _BackgroundMusic.Length)]);
		}

		VOManager.Instance.StopVOSFX();

		if (m_RoomsMusicTheme == null)
		{
			m_RoomsMusicTheme													= Resources.Load("Audio/Music/Music_RoomsTheme") as AudioClip;
		}
	}

	protected void Update()
	{
		// Restarts a random background track whenever the toggles are shown and music has stopped.
		if (_BackgroundMusic != null && _BackgroundMusic.Length > 0 && m_ToggleBtns.gameObject.GetActivePre4() && !AudioManager.Instance.IsPlayingMusic)
		{
			AudioManager.Instance.PlayMusic(_BackgroundMusic[Random.Range(0, _BackgroundMusic.Length)]);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Voice is cut only when leaving before the puzzle is done, and only while the audio
		// manager still exists.
		if (m_PuzzleController.State != PuzzleController.eState.PUZZLEDONE &&
			!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopVOSFX(true);
		}

		AssetDownloader.Instance.Unload(m_AssetBundleName);
	}

	#region Public Function
	public PuzzleDifficulty GetPuzzleDifficulty()
	{
		return m_Difficulty;
	}
	#endregion

	#region Load Puzzle
	/// <summary>
	/// Instantiates a copy from Resources, whereas the bundle overload parents the object it is
	/// given.
	/// </summary>
	protected virtual void LoadPuzzle(string dataPath)
	{
		GameObject puzzleData												= (GameObject)Instantiate(Resources.Load(dataPath));
		PuzzleData data														= puzzleData.GetComponent<PuzzleData>();

		puzzleData.transform.parent 										= m_PuzzleArea;
		puzzleData.transform.localPosition									= Vector3.zero;

		m_PuzzleController.SetPuzzleData(data, string.Empty, null);

		foreach(UIToggleButton button in m_ToggleBtns.m_ToggleBtnList)
		{
			button.enabled													= true;
		}
	}

	protected virtual void LoadPuzzle(GameObject puzzleData, string bundleName, AssetBundle bundle = null)
	{
		PuzzleData data														= puzzleData.GetComponent<PuzzleData>();

		puzzleData.transform.parent 										= m_PuzzleArea;
		puzzleData.transform.localPosition									= Vector3.zero;

		m_PuzzleController.SetPuzzleData(data, bundleName, bundle);

		foreach(UIToggleButton button in m_ToggleBtns.m_ToggleBtnList)
		{
			button.enabled													= true;
		}
	}

	void ChangeDifficulty(PuzzleDifficulty diff)
	{
		m_Difficulty														= diff;

		m_PuzzleController.SetDifficulty(m_Difficulty); //Change the difficulty

		// The toggle index follows the enum value: EASY 0, MEDIUM 1, HARD 2.
		m_ToggleBtns.SetActiveButton((int)m_Difficulty);
	}
	#endregion

	/// <summary>
	/// Polls once per frame until the voice line ends, so the scene change does not cut the
	/// finishing voice.
	/// </summary>
	IEnumerator WaitAnimationVOEnd()
	{
		while (AudioManager.Instance.IsVOSFXPlaying())
		{
			yield return null;
		}

		Dictionary<string, object> param									= new Dictionary<string, object>();

		param["difficulty"]						 							= m_Difficulty;
		FlowManager.Instance.TriggerAction("QUIT_RETURN", param, null);

		yield return null;
	}

	#region OnNotify functions
	public override void OnNotify (ISubject aSubject, System.Object aArgs)
	{
		if (aSubject is ToggleButtonGroup)
		{
			// Only the first toggle press hides the popup.
			if (!m_FirstDifficultyToggled)
			{
				m_FirstDifficultyToggled										= true;

				if (m_Popup != null)
				{
					m_Popup.HidePopup();
				}
			}

			PuzzleDifficulty difficulty											= (PuzzleDifficulty)aArgs;

			// Pressing the current difficulty restarts the same puzzle; any other difficulty
			// switches the controller to it.
			if (difficulty == m_Difficulty)
			{
				m_PuzzleController.Restart(true);
			}
			else
			{
				m_Difficulty													= difficulty;
				m_PuzzleController.SetDifficulty(difficulty);
			}
		}
		else if (aSubject is View)
		{
			// Any view notification shows the toggles again, reversing the hiding done while a
			// puzzle plays.
			m_ToggleBtns.gameObject.SetActiveRecursivelyPre4(true);
			Dictionary<string, object>parameters								= (Dictionary<string, object>)aArgs;

			if ((string)parameters["FROM"] == "PUZZLE_POPUP")
			{
				if ((bool)parameters["PlayNextLevel"])
				{
					// Steps EASY to MEDIUM and MEDIUM to HARD, while HARD restarts; UNKNOWN
					// matches no case, so nothing happens.
					switch (m_Difficulty)
					{
						case PuzzleDifficulty.EASY:
						{
							ChangeDifficulty(PuzzleDifficulty.MEDIUM);
							break;
						}
						case PuzzleDifficulty.MEDIUM:
						{
							ChangeDifficulty(PuzzleDifficulty.HARD);
							break;
						}
						case PuzzleDifficulty.HARD: //when puzzle is of hard difficulty, normally restart
						{
							m_PuzzleController.Restart(true);
							break;
						}
					}
				}
				else
				{
					m_PuzzleController.Restart(true);
				}

			}
			else if (parameters["FROM"].ToString().Contains("PUZZLE_ROOM"))
			{
				// For bundle loads the back button is disabled around the import and load, both of
				// which run within this call.
				if (parameters.ContainsKey("AssetBundleName"))
				{
					m_AssetBundleName											= (string)parameters["AssetBundleName"];

					if (m_BackButton != null)
					{
						m_BackButton.SetEnabled(false);
					}

					UnityEngine.Object obj 										= AssetDownloader.Instance.ImportObjectFromUncompressedAssetBundle(
																				(string)parameters["AssetBundleName"],
																				(string)parameters["AssetBundlePuzzleName"]);

					LoadPuzzle(obj as GameObject, m_AssetBundleName, m_AssetBundle);

					if (m_BackButton != null)
					{
						m_BackButton.SetEnabled(true);
					}
				}
				else
				{
					LoadPuzzle((string)parameters["PuzzleDataPath"]);
				}
			}
		}
		else if (aSubject is PuzzleController)
		{
			if (m_PuzzleController.State == PuzzleController.eState.PUZZLEDONE)
			{
				// Started by name, so it can also be stopped by name.
				StartCoroutine("WaitAnimationVOEnd");
			}
			else
			{
				// Any other controller notification hides the toggles.
				m_ToggleBtns.gameObject.SetActiveRecursivelyPre4(false);
			}
		}
	}
	#endregion
}
