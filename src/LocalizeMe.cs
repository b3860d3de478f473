/*
 * Translates a UI Text or TextMesh on the same object and keeps the original text as the id, so
 * UpdateLanguage can translate it again; only Text also gets the language's font.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeMe : MonoBehaviour 
{ 
	private Text t;  
	private TextMesh tm;

	private string id;
	 
	// Use this for initialization
	void Start () 
	{
		UpdateText();
	}

	public void UpdateText()
	{
		t = GetComponent<Text>();
		if (t != null)
		{ 
			id = t.text;
			t.font = FontHolder.getFont();
			t.text = Localization.getString(t.text);
		}
		else 
		{ 
			tm = GetComponent<TextMesh>();
			if(tm != null)
			{
				id = tm.text;
				tm.text = Localization.getString(tm.text);
			}
		}
	}

	public void UpdateLanguage()
	{
		if (t != null)
		{
			t.font = FontHolder.getFont();
			t.text = Localization.getString(id);
		}
		else if (tm != null)
		{
			tm.text = Localization.getString(id);
		}
	}
}
