/*
 * Sets the main camera's background to the color at the given index.
 */
using UnityEngine;

public class ThemeManager : MonoBehaviour {
	public int themeToTest;
	public Color[] backgroundColors;

	public void ChangeTheme(int index){
		Camera.main.backgroundColor = backgroundColors[index];
	}
}
