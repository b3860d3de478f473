/*
 * Shows one of the child objects Livery1 to Livery3, chosen from the saved selection or from the
 * replay being played back; it reapplies on every enable and skips ghosts.
 */
using UnityEngine;

public class LoadLivery : MonoBehaviour {

	[System.NonSerialized]
	public bool isGhost = false;
	
	// Use this for initialization
	void OnEnable() 
	{
		Load();
	}
	
	public void Load () 
	{
		if (!isGhost)
		{
			int liveryId = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_LIVERY, 0);
			if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback &&
				ReplayManager.Instance().CurrentReplayData() != null)
			{
				liveryId = ReplayManager.Instance().CurrentReplayData().carLivery;
			}

			SetLivery (liveryId);
		}
	}

	public void SetLivery(int index)
	{
		// All three are enabled first, then each whose number differs from index is disabled;
		// index 2 leaves only Livery2 shown, and 0 leaves none shown.
		for (int i = 1; i <= 3; ++i)
		{
			transform.Find ("Livery" + i).gameObject.SetActive(true);
		}

		for (int i = 1; i <= 3; ++i)
		{
			if (i != index)
			{
				transform.Find ("Livery" + i).gameObject.SetActive(false);
			}
		}
	}

	public void LoadAndSaveRandomLivery()
	{	
		int lastLiveryId = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_LIVERY, 0);
		int newLiveryId = lastLiveryId;
		while(newLiveryId == lastLiveryId)
		{
			// The integer range excludes 4, so picks run from 0 to 3 and are rerolled until they
			// differ from the saved one.
			newLiveryId = UnityEngine.Random.Range(0, 4);
		}
		
		SaveGame.SetInt(PlayerPrefsConstants.SELECTED_LIVERY, newLiveryId);
		SaveGame.Save();
		Load();
	}
}
