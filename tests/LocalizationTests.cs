/*
 * Tests Localization lookups, LocalizeMe labels, the language option menu and CSVReader. Each test
 * saves French as the language before Localization is created, so startup reads the saved
 * language.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : World
{
	/// <summary>
	/// The text becomes the object's name and, on a Text or TextMesh, the label's text as well,
	/// which LocalizeMe uses as the key.
	/// </summary>
	static T Add<T>(string text) where T : Component, new()
	{
		T label = new GameObject(text).AddComponent<T>();
		if (label is Text t) t.text = text;
		if (label is TextMesh tm) tm.text = text;
		return label;
	}

	[Fact]
	public void GetStringUsesTheSavedLanguageWithEnglishAndIdFallbacks()
	{
		SaveGame.SetInt(Localization.LANGUAGE_PREF, (int)SystemLanguage.French);
		// French is the sixth column, and the txt_bye row ends before it.
		AddLocalization(new TextAsset("id,English,,zh,zh,French\ntxt_hi,Hello,,你好,你好,Bonjour\ntxt_bye,Bye,,再见\n"));

		Assert.Equal(SystemLanguage.French, Localization.i.currentLanguage);
		Assert.Equal("Bonjour", Localization.getString("txt_hi"));
		// With no French cell, the English one is used.
		Assert.Equal("Bye", Localization.getString("txt_bye"));
		// An unknown id comes back unchanged.
		Assert.Equal("txt_none", Localization.getString("txt_none"));
	}

	[Fact]
	public void LocalizeMeTranslatesAtStartAndOnLanguageChange()
	{
		SaveGame.SetInt(Localization.LANGUAGE_PREF, (int)SystemLanguage.French);
		FontHolder fonts = AddLocalization();
		Text text = Add<Text>("txt_Score8");
		TextMesh mesh = Add<TextMesh>("txt_Drift6");
		text.gameObject.AddComponent<LocalizeMe>();
		mesh.gameObject.AddComponent<LocalizeMe>();
		Frames(1);
		Assert.Equal("Marquez {0} points", text.text);
		// World names each FontHolder font after its field, so the French font is found by
		// reference.
		Assert.Same(fonts.fr_fr, text.font);
		Assert.Equal("Driftez {0} fois", mesh.text);

		mesh.gameObject.SetActive(false);
		Localization.UpdateLanguage(SystemLanguage.German);
		Assert.Equal("Erziele {0} Punkte", text.text);
		Assert.Same(fonts.de_de, text.font);
		// The inactive TextMesh is still updated by UpdateLanguage.
		Assert.Equal("Drifte {0} Mal", mesh.text);
	}

	[Fact]
	public void LanguageOptionSavesAndAppliesTheChosenLanguage()
	{
		SaveGame.SetInt(Localization.LANGUAGE_PREF, (int)SystemLanguage.French);
		AddLocalization();
		EventChallengeTests.RegisterManager();
		GameObject menu = new GameObject("Options");
		// The menu stays inactive until the fields are wired.
		menu.SetActive(false);
		LanguageOption option = menu.AddComponent<LanguageOption>();
		option.optionText = Add<Text>("");
		option.leftArrow = new GameObject("Left");
		option.rightArrow = new GameObject("Right");
		LeaderboardSelectOptions board = menu.AddComponent<LeaderboardSelectOptions>();
		board.challengesText = Add<Text>("");
		menu.SetActive(true);
		Frames(1);
		Assert.Equal("Français", option.optionText.text);
		// The challenges text joins the first event's translated descriptions with newlines.
		Assert.StartsWith("Marquez 50,000 points\nAtteignez", board.challengesText.text);

		option.NextOption();
		Assert.Equal("Deutsch", option.optionText.text);
		// NextOption saves the chosen language as well as applying it.
		Assert.Equal((int)SystemLanguage.German, SaveGame.GetInt(Localization.LANGUAGE_PREF, -1));
		Assert.StartsWith("Erziele 50,000 Punkte\nErreiche", board.challengesText.text);
		Assert.True(option.leftArrow.activeSelf && option.rightArrow.activeSelf);

		option.index = 9;
		option.NextOption();
		option.NextOption();
		Assert.Equal("Español", option.optionText.text);
		// The right arrow hides at Español, the end of the list.
		Assert.False(option.rightArrow.activeSelf);
	}

	[Fact]
	public void CsvReaderKeepsQuotedCellsAndEmptyCells()
	{
		// The first row holds a quoted comma with doubled quotes and two trailing empty cells; the
		// second row has a quoted newline.
		string[][] grid = CSVReader.SplitCsvGrid("a,\"b, \"\"c\"\"\",,\r\n\"x\ny\",z");
		Assert.Equal(new[] { "a", "b, \"c\"", "", "" }, grid[0]);
		Assert.Equal(new[] { "x\ny", "z" }, grid[1]);
		// The text ends without a newline, so no empty third row is added.
		Assert.Equal(2, grid.Length);
	}
}
