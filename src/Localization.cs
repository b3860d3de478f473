/*
 * Persistent singleton that turns string ids into text for the current language, using a CSV whose
 * first column holds ids and whose other columns hold translations. Awake loads the table and the
 * saved language, and detectLanguage maps a SystemLanguage to its column. getString looks up a row
 * and falls back to English. UpdateLanguage switches the language and pushes the change to every
 * LocalizeMe and every active Option.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// columns in the CSV of each language, the first column is always the id
public class Localization : MonoBehaviour 
{
	public TextAsset textCSV;
	
	List<List<string>> strings;
	int idColumnIndex = 0;

	int currentLanguageIndex = 1; // default to 1 = English for error handling
	public SystemLanguage currentLanguage;
	public static Localization i;

	public static string LANGUAGE_PREF = "LANGUAGE";

	public static int ENGLISH_COLUMN = 1;
	public static int SIMP_CHINESE_COLUMN = 3;
	public static int TRAD_CHINESE_COLUMN = 4;
	public static int FRENCH_COLUMN = 5;
	public static int GERMAN_COLUMN = 6;
	public static int ITALIAN_COLUMN = 7;
	public static int JAPANESE_COLUMN = 8;
	public static int KOREAN_COLUMN = 9;
	public static int PORTUGESE_COLUMN = 10;
	public static int RUSSIAN_COLUMN = 11;
	public static int SPANISH_COLUMN = 12;

	// Awake for localization so it appears in main menu without delay introduced by start
	void Awake()
	{
		if(i == null)
		{
			// Only the first instance survives scene loads and becomes i; later instances leave i
			// unchanged and load nothing.
			DontDestroyOnLoad(gameObject);
			i = this;
			readCSV();
			// Starts in the saved language, English where none is saved.
			SystemLanguage sl = (SystemLanguage)SaveGame.GetInt(LANGUAGE_PREF, (int)SystemLanguage.English);
			currentLanguage = sl;

			detectLanguage(sl);
		}
	}

	void detectLanguage(SystemLanguage lang)
	{
		switch (lang) 
		{
			case SystemLanguage.English: currentLanguageIndex = ENGLISH_COLUMN; break;
			case SystemLanguage.ChineseSimplified: currentLanguageIndex = SIMP_CHINESE_COLUMN; break;
			case SystemLanguage.ChineseTraditional: currentLanguageIndex = TRAD_CHINESE_COLUMN; break;
			case SystemLanguage.French: currentLanguageIndex = FRENCH_COLUMN; break;
			case SystemLanguage.German: currentLanguageIndex = GERMAN_COLUMN; break;
			case SystemLanguage.Italian: currentLanguageIndex = ITALIAN_COLUMN; break;
			case SystemLanguage.Japanese: currentLanguageIndex = JAPANESE_COLUMN; break;		
			case SystemLanguage.Korean: currentLanguageIndex = KOREAN_COLUMN; break;
			case SystemLanguage.Portuguese: currentLanguageIndex = PORTUGESE_COLUMN; break;
			case SystemLanguage.Russian: currentLanguageIndex = RUSSIAN_COLUMN; break;
			case SystemLanguage.Spanish: currentLanguageIndex = SPANISH_COLUMN; break;
			// Any language without its own column reads the English column.
			default: currentLanguageIndex = ENGLISH_COLUMN; break;
		}
	}
	
	void readCSV()
	{
		strings = new List<List <string>>();

		string[][] grid = CSVReader.SplitCsvGrid(textCSV.text);

		for (int i = 0; i < grid.Length; i++)
		{
			var row = new List<string>();
			
			for (int j = 0; j < grid[i].Length; j++)
			{
				// Null cells are skipped, and a row is kept only if it has at least two cells, so
				// every stored row has an id and an index 1 for the English fallback.
				if (grid[i][j] != null)
				{
					row.Add(grid[i][j]);
				}
			}
			
			if (row.Count > 1)
			{
				strings.Add(row);
			}
		}
		
	}
	
    // Get string translation for id
    public static string getString(string id)
    {
        if (i == null)
        {
            Debug.LogError("localization was not initialized");
            return id;
        }
        var text = i.findId(id);
        
        if (text != null)
        {
        	// Uses the current column only when it is not the id column and the row reaches it;
        	// with French, column 5, a row of four cells falls back to column 1.
        	if (i.currentLanguageIndex != i.idColumnIndex && i.currentLanguageIndex < text.Count)
			{
        		return text[i.currentLanguageIndex];
        	}
        	else
        	{
        		Debug.Log(id + " - English fallback");
        		return text[ENGLISH_COLUMN];
        	}
        }
        
        // Unknown ids are returned unchanged, so a missing entry shows its id.
        return id;
    }
	
	List<string> findId(string t)
	{
		return strings.Find(x => x[idColumnIndex].Equals(t));
	}
	
	public static void UpdateLanguage(SystemLanguage sl) 
	{
		if (i != null)
		{
			i.currentLanguage = sl;
			i.detectLanguage(sl);
			// FindObjectsOfTypeAll also returns inactive LocalizeMe components, while
			// FindObjectsOfType below returns only active Options.
			LocalizeMe[]  objs = Resources.FindObjectsOfTypeAll<LocalizeMe> ();
			foreach ( LocalizeMe l in objs)
			{
				l.UpdateLanguage();
			}
			
			Option[] menuOptions = GameObject.FindObjectsOfType<Option>();
			foreach (Option o in menuOptions)
			{
				o.UpdateOptionTextAndArrows();
			}
		}
	}
}
