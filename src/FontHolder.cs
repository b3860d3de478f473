using UnityEngine;

/**
 * 
 * Manages all the fonts, falls back to en_us if font is not found for language
 * 
 */
public class FontHolder : MonoBehaviour 
{
	public Font en_us;
	public Font ru_ru;
	public Font de_de;
	public Font es_es;
	public Font fr_fr;
	public Font it_it;
	public Font pt_br;
	public Font ja_jp;
	public Font ko_kr;
	public Font zh_cn;
	public Font zh_tw;

	/// <summary>
	/// The first FontHolder to wake becomes the shared instance; later ones leave it unchanged.
	/// </summary>
	public static FontHolder i;
	public static SystemLanguage locale;

	private void Awake()
	{
		if(i == null)
		{
			i = this; 
		}
	}

	// Returns the relevant font based on the current language of Localization
	public static Font getFont()
	{
		// English is used until a Localization instance exists, so a font is returned even before
		// localization starts.
		SystemLanguage sl = SystemLanguage.English;
        if (Localization.i != null)
        {
            sl = Localization.i.currentLanguage;
        }

		// FontHolder.i must be set before this runs, since every branch reads from it.
		switch (sl) 
		{
			case SystemLanguage.English: return FontHolder.i.en_us;
			case SystemLanguage.Russian: return FontHolder.i.ru_ru;
			case SystemLanguage.German: return FontHolder.i.de_de;
			case SystemLanguage.Spanish: return FontHolder.i.es_es;
			case SystemLanguage.French: return FontHolder.i.fr_fr;
			case SystemLanguage.Italian: return FontHolder.i.it_it;
			case SystemLanguage.Portuguese: return FontHolder.i.pt_br;
			case SystemLanguage.Japanese: return FontHolder.i.ja_jp;
			case SystemLanguage.Korean: return FontHolder.i.ko_kr;
			case SystemLanguage.ChineseSimplified: return FontHolder.i.zh_cn;
			case SystemLanguage.ChineseTraditional: return FontHolder.i.zh_tw;
			default: return FontHolder.i.en_us; // for now should never happen
		}
	}
}
