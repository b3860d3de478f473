using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu option: shows stringList[index], translated, between a left and a right arrow.
/// </summary>
public class Option : MonoBehaviour
{
	public Text optionText;
	public GameObject leftArrow;
	public GameObject rightArrow;

	public int index;
	public List<string> stringList;
	/// <summary>
	/// The last valid index of stringList.
	/// </summary>
	public int optionListLength;

	public virtual void Start()
	{
		UpdateOptionTextAndArrows();
	}

	// Applies the choice; subclasses override it.
	public virtual void Save()
	{
	}

	public void UpdateOptionTextAndArrows()
	{
		optionText.text = Localization.getString(stringList[index]);
		leftArrow.SetActive(index > 0);
		rightArrow.SetActive(index < optionListLength);
	}

	// Called by the left arrow's button.
	public void PreviousOption()
	{
		if (index > 0)
		{
			index--;
		}
		UpdateOptionTextAndArrows();
		Save();
	}

	// Called by the right arrow's button.
	public void NextOption()
	{
		if (index < optionListLength)
		{
			index++;
		}
		UpdateOptionTextAndArrows();
		Save();
	}
}
