using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Localised strings in the saved language, read from Resources/Localization/Strings.txt: one
/// line per key, "KEY" then the English, Spanish, French and Portuguese texts, tab separated.
/// </summary>
public class LocalizationManager
{
	private const string STRINGS_PATH = "Localization/Strings";
	private static readonly SystemLanguage[] LANGUAGES = { SystemLanguage.English, SystemLanguage.Spanish, SystemLanguage.French, SystemLanguage.Portuguese };
	private static readonly string[] LANGUAGE_CODES = { "en", "es", "fr", "pt" };

	private static LocalizationManager m_Instance;

	private Dictionary<string, string[]> m_Strings = new Dictionary<string, string[]>();
	private int m_LanguageIndex;

	public static LocalizationManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LocalizationManager();
			}
			return m_Instance;
		}
	}

	private LocalizationManager()
	{
		TextAsset strings = Resources.Load(STRINGS_PATH) as TextAsset;
		foreach (string line in strings.text.Split('\n'))
		{
			string[] columns = line.TrimEnd('\r').Split('\t');
			if (columns.Length > LANGUAGES.Length)
			{
				m_Strings[columns[0]] = columns;
			}
		}
		InitWithSavedLanguage();
	}

	public SystemLanguage CurrentSystemLanguage
	{
		get { return LANGUAGES[m_LanguageIndex]; }
	}

	/// <summary>
	/// The two-letter code of the current language, as the servers take it ("en", "es", "fr", "pt").
	/// </summary>
	public string Language
	{
		get { return LANGUAGE_CODES[m_LanguageIndex]; }
	}

	public void InitWithSavedLanguage()
	{
		m_LanguageIndex = Array.IndexOf(LANGUAGES, SaveManager.Instance.CurrentLanguageCode);
	}

	/// <summary>
	/// An unknown key is returned as is.
	/// </summary>
	public string GetLocalizedString(string key)
	{
		string[] texts;
		return m_Strings.TryGetValue(key, out texts) ? texts[m_LanguageIndex + 1] : key;
	}
}
