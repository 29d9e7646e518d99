using UnityEngine;

/// <summary>
/// Device queries shared by the scripts.
/// </summary>
public class NPUtility
{
	// A screen whose diagonal is 6.5 inches or more counts as a tablet.
	public static bool IsTablet()
	{
		float diagonalInches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
		return diagonalInches >= 6.5f;
	}
}
