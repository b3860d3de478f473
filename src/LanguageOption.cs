/*
 * Language picker in the options menu. Start fills two parallel lists in the same order: display
 * names and SystemLanguage values. Save stores the chosen enum value, switches the live language
 * and refreshes any leaderboard challenge list. getIndex maps a saved language back to a list
 * position, so its cases must follow the order used in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageOption : Option
{
	private List<SystemLanguage> langs;

	public override void Start()
	{
		index = getIndex();
		stringList = new List<string>();

		langs = new List<SystemLanguage>();
		stringList.Add ("English");
		langs.Add (SystemLanguage.English);

		stringList.Add ("中文 (简体)");
		langs.Add (SystemLanguage.ChineseSimplified);

		stringList.Add ("中文 (繁體)");
		langs.Add (SystemLanguage.ChineseTraditional);

		stringList.Add ("Français");
		langs.Add (SystemLanguage.French);

		stringList.Add ("Deutsch");
		langs.Add (SystemLanguage.German);

		stringList.Add ("Italiano");
		langs.Add (SystemLanguage.Italian);

		stringList.Add ("日本語");
		langs.Add (SystemLanguage.Japanese);

		stringList.Add ("한국어");
		langs.Add (SystemLanguage.Korean);

		stringList.Add ("Português");
		langs.Add (SystemLanguage.Portuguese);

		stringList.Add ("Русский");
		langs.Add (SystemLanguage.Russian);

		stringList.Add ("Español");
		langs.Add (SystemLanguage.Spanish);

		// Highest valid index, not a count: eleven entries give 10.
		optionListLength = stringList.Count - 1;

		base.Start();
	}

	public override void Save() 
	{
		// Stores the enum value rather than the list position, so Localization can read the
		// preference directly as a SystemLanguage.
		SaveGame.SetInt(Localization.LANGUAGE_PREF, (int)langs[index]);
		Localization.UpdateLanguage(langs[index]);
		
		
		LeaderboardSelectOptions lso = GameObject.FindObjectOfType<LeaderboardSelectOptions>();
		if (lso != null) 
		{
			lso.RefreshChallenges();
		}
	}

	private int getIndex() 
	{
		// -1 means no language was ever saved, which maps to English at position 0; a saved French
		// value gives 3, the position of "Français".
		int language = SaveGame.GetInt(Localization.LANGUAGE_PREF, -1);

		if (language == -1) 
		{
			return 0;
		}

		switch ((SystemLanguage)language) 
		{
			case SystemLanguage.English: return 0;
			case SystemLanguage.ChineseSimplified: return 1;
			case SystemLanguage.ChineseTraditional: return 2;
			case SystemLanguage.French: return 3;
			case SystemLanguage.German: return 4;
			case SystemLanguage.Italian: return 5;
			case SystemLanguage.Japanese: return 6;
			case SystemLanguage.Korean: return 7;
			case SystemLanguage.Portuguese: return 8;
			case SystemLanguage.Russian: return 9;
			case SystemLanguage.Spanish: return 10;
			default: return 0; // shouldn't happen
		}
	}
}
