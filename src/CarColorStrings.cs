/// <summary>
/// Names of the car materials under Resources/Materials; a colour id indexes this array.
/// </summary>
public static class CarColorStrings
{
	public static string[] carColors = { "Red", "Blue", "Black", "White", "Yellow", "Green" };

	// The highest colour id.
	public static int GetNumColors()
	{
		return carColors.Length - 1;
	}
}
