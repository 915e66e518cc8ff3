/*
 * Keeps one Theme in a static field shared by every caller; SetTheme replaces it and GetTheme
 * returns it, null until set.
 */
using System;

public static class ThemeController
{
	[NonSerialized]
	private static Theme theme;

	public static Theme GetTheme()
	{
		return theme;
	}

	public static void SetTheme(Theme theme)
	{
		ThemeController.theme = theme;
	}
}
