/*
 * Colours the car body from the saved selection, or from the replay being played back, by copying
 * a material's colour onto the body's MeshRenderer; ghost cars are left alone.
 */
using UnityEngine;

public class LoadCarColor : MonoBehaviour 
{
	[System.NonSerialized]
	public bool isGhost = false;

	// Use this for initialization
	void Start() 
	{
		Load();
	}
	
	public void Load () 
	{
		if (!isGhost)
		{
			int colorId = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_COLOR, 0);
			if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback &&
				ReplayManager.Instance().CurrentReplayData() != null)
			{
				// During replay playback the recorded colour overrides the player's saved choice.
				colorId = ReplayManager.Instance().CurrentReplayData().carColor;
			}

			SetColor (colorId);
		}
	}

	public void SetColor(int colorIdx)
	{	
		Material m = (Material)Resources.Load (
			"Materials/" + CarColorStrings.carColors[colorIdx], typeof(Material));

		MeshRenderer rend = gameObject.GetComponent<MeshRenderer>();

		if (rend != null)
		{
			// Only the loaded material's colour is copied, onto this renderer's own material
			// instance.
			rend.material.color = m.color;
		}
		else
		{
			print ("Car body mesh is null");
		}
	}

	public void LoadAndSaveRandomColor()
	{	
		int lastColorId = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_COLOR, 0);
		int newColorId = lastColorId;
		// Rerolls until the pick differs from the saved colour, so each call changes the colour.
		while(newColorId == lastColorId)
		{
			newColorId = UnityEngine.Random.Range(0, CarColorStrings.GetNumColors() + 1);
		}

		SaveGame.SetInt(PlayerPrefsConstants.SELECTED_COLOR, newColorId);
		SaveGame.Save();
		Load();
	}
}
