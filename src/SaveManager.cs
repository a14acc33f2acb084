using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The player's progress, kept in PlayerPrefs so it survives a restart. A key given to
/// AddEncryptedKey is stored as "value|signature", the signature an HMAC of key and value under a
/// secret bound to the device, so a value edited by hand reads as never saved.
/// </summary>
public class SaveManager
{
	private const string STARS_KEY = "STARS_ACQUIRED_";
	private const string PUZZLE_COMPLETED_KEY = "PUZZLE_COMPLETED_";
	private const string HOUSE_BUTTON_INDEX_KEY = "HOUSE_BUTTON_INDEX";
	private const string LANGUAGE_KEY = "CURRENT_LANGUAGE";
	private const string IS_MELVARIO_KEY = "IS_MELVARIO";
	private const string SIGNATURE_SECRET = "SaveManager.RalvezaHouseOfPuzzles.";
	private const char SIGNATURE_SEPARATOR = '|';

	private static SaveManager m_Instance;

	/// <summary>
	/// True until the house menu is left for the first time.
	/// </summary>
	public bool m_IsFromTitleScreen = true;
	public int m_NbrPuzzleCompletedInRoom;

	private HashSet<string> m_EncryptedKeys = new HashSet<string>();
	private HMACSHA256 m_Signer;
	/// <summary>
	/// Stars earned this session; the saved count is the "previous" one until SaveStarsAcquired.
	/// </summary>
	private Dictionary<int, int> m_StarsAcquired = new Dictionary<int, int>();
	private List<int> m_UnsavedCompletedPuzzles = new List<int>();
	private int m_LastCompletedPuzzle = -1;

	public static SaveManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new SaveManager();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public bool JustCompletedARoom { get; set; }

	public bool IsMelvaRio
	{
		get { return Load(IS_MELVARIO_KEY, false); }
		set { Save(IS_MELVARIO_KEY, value); }
	}

	/// <summary>
	/// The saved language; before any choice, the device language when the game speaks it, else
	/// English.
	/// </summary>
	public SystemLanguage CurrentLanguageCode
	{
		get
		{
			SystemLanguage language = (SystemLanguage)Load(LANGUAGE_KEY, (int)Application.systemLanguage);
			switch (language)
			{
			case SystemLanguage.Spanish:
			case SystemLanguage.French:
			case SystemLanguage.Portuguese:
				return language;
			default:
				return SystemLanguage.English;
			}
		}
	}

	public void SetCurrentLanguage(SystemLanguage language)
	{
		Save(LANGUAGE_KEY, (int)language);
		LocalizationManager.Instance.InitWithSavedLanguage();
	}

	public void SetHouseButtonIndex(int index)
	{
		Save(HOUSE_BUTTON_INDEX_KEY, index);
	}

	#region Stars

	public int GetStarsAcquired(int roomIndex)
	{
		int stars;
		return m_StarsAcquired.TryGetValue(roomIndex, out stars) ? stars : GetPreviousStarsAcquired(roomIndex);
	}

	public int GetPreviousStarsAcquired(int roomIndex)
	{
		return Load(STARS_KEY + roomIndex, 0);
	}

	public void SetStarsAcquired(int roomIndex, int stars)
	{
		m_StarsAcquired[roomIndex] = stars;
	}

	public void SaveStarsAcquired()
	{
		foreach (KeyValuePair<int, int> stars in m_StarsAcquired)
		{
			Save(STARS_KEY + stars.Key, stars.Value);
		}
	}

	#endregion

	#region Puzzles

	public bool IsPuzzleCompleted(int puzzleIndex)
	{
		return Load(PUZZLE_COMPLETED_KEY + puzzleIndex, false);
	}

	public bool IsPuzzleCompletedAndUnsaved(int puzzleIndex)
	{
		return m_UnsavedCompletedPuzzles.Contains(puzzleIndex);
	}

	/// <summary>
	/// A completion is held unsaved, and the puzzle is the last completed, until SavePuzzlesCompleted.
	/// </summary>
	public void SetPuzzleCompleted(int puzzleIndex, bool completed)
	{
		m_UnsavedCompletedPuzzles.Remove(puzzleIndex);
		if (completed)
		{
			m_UnsavedCompletedPuzzles.Add(puzzleIndex);
			m_LastCompletedPuzzle = puzzleIndex;
		}
		else
		{
			Save(PUZZLE_COMPLETED_KEY + puzzleIndex, false);
		}
	}

	public void SavePuzzlesCompleted()
	{
		foreach (int puzzleIndex in m_UnsavedCompletedPuzzles)
		{
			Save(PUZZLE_COMPLETED_KEY + puzzleIndex, true);
		}
		m_UnsavedCompletedPuzzles.Clear();
	}

	/// <summary>
	/// A room is entered with nothing just completed in it.
	/// </summary>
	public void ResetPuzzleCompleted()
	{
		m_UnsavedCompletedPuzzles.Clear();
		m_NbrPuzzleCompletedInRoom = 0;
	}

	public int GetLastCompletedPuzzle()
	{
		return m_LastCompletedPuzzle;
	}

	public void ResetLastCompletedPuzzle()
	{
		m_LastCompletedPuzzle = -1;
	}

	#endregion

	#region Load / Save

	public void AddEncryptedKey(string key)
	{
		m_EncryptedKeys.Add(key);
	}

	public int Load(string key, int defaultValue)
	{
		if (!m_EncryptedKeys.Contains(key))
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		string saved = PlayerPrefs.GetString(key, string.Empty);
		int separator = saved.IndexOf(SIGNATURE_SEPARATOR);
		int value;
		if (separator > 0 && int.TryParse(saved.Substring(0, separator), out value) && saved.Substring(separator + 1) == Sign(key, value))
		{
			return value;
		}
		return defaultValue;
	}

	public bool Load(string key, bool defaultValue)
	{
		return Load(key, defaultValue ? 1 : 0) != 0;
	}

	public void Save(string key, int value)
	{
		if (m_EncryptedKeys.Contains(key))
		{
			PlayerPrefs.SetString(key, value.ToString() + SIGNATURE_SEPARATOR + Sign(key, value));
		}
		else
		{
			PlayerPrefs.SetInt(key, value);
		}
		PlayerPrefs.Save();
	}

	public void Save(string key, bool value)
	{
		Save(key, value ? 1 : 0);
	}

	private string Sign(string key, int value)
	{
		if (m_Signer == null)
		{
			m_Signer = new HMACSHA256(Encoding.UTF8.GetBytes(SIGNATURE_SECRET + SystemInfo.deviceUniqueIdentifier));
		}
		return Convert.ToBase64String(m_Signer.ComputeHash(Encoding.UTF8.GetBytes(key + SIGNATURE_SEPARATOR + value)));
	}

	#endregion
}
