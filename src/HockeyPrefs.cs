using UnityEngine;

/// <summary>
/// The saved settings. Each is read from and written to PlayerPrefs at once, so a change shows
/// on every screen that reads it and outlives the program.
/// </summary>
public static class HockeyPrefs
{
	private static readonly HSBColor DefaultP1Color = new HSBColor(2f / 3f, 1f, 1f, 1f); // blue
	private static readonly HSBColor DefaultP2Color = new HSBColor(0f, 1f, 1f, 1f);      // red

	// A child name of the theme parent, or "Random".
	public static string Theme
	{
		get { return PlayerPrefs.GetString("Theme", "Random"); }
		set { PlayerPrefs.SetString("Theme", value); }
	}

	public static bool Flip
	{
		get { return GetBool("Flip", false); }
		set { SetBool("Flip", value); }
	}

	public static bool TrailEffects
	{
		get { return GetBool("TrailEffects", true); }
		set { SetBool("TrailEffects", value); }
	}

	public static bool SparkEffects
	{
		get { return GetBool("SparkEffects", true); }
		set { SetBool("SparkEffects", value); }
	}

	public static bool Muted
	{
		get { return GetBool("Muted", false); }
		set { SetBool("Muted", value); }
	}

	// 0 to 1.
	public static float Volume
	{
		get { return PlayerPrefs.GetFloat("Volume", 1f); }
		set { PlayerPrefs.SetFloat("Volume", value); }
	}

	public static int GoalsToWin
	{
		get { return PlayerPrefs.GetInt("GoalsToWin", 7); }
		set { PlayerPrefs.SetInt("GoalsToWin", value); }
	}

	// An index into AIPaddle.Difficulty: 0 Easy, 1 Normal, 2 Hard, 3 Expert.
	public static int Difficulty
	{
		get { return PlayerPrefs.GetInt("Difficulty", 1); }
		set { PlayerPrefs.SetInt("Difficulty", value); }
	}

	public static HSBColor P1Color
	{
		get { return GetColor("P1Color", DefaultP1Color); }
		set { SetColor("P1Color", value); }
	}

	public static HSBColor P2Color
	{
		get { return GetColor("P2Color", DefaultP2Color); }
		set { SetColor("P2Color", value); }
	}

	/// <summary>
	/// Puts the graphics settings back to their defaults; sound and match settings stay.
	/// </summary>
	public static void ResetGraphics()
	{
		Theme = "Random";
		Flip = false;
		TrailEffects = true;
		SparkEffects = true;
		P1Color = DefaultP1Color;
		P2Color = DefaultP2Color;
	}

	private static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	private static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	private static HSBColor GetColor(string key, HSBColor defaultValue)
	{
		return new HSBColor(PlayerPrefs.GetFloat(key + ".h", defaultValue.h), PlayerPrefs.GetFloat(key + ".s", defaultValue.s),
			PlayerPrefs.GetFloat(key + ".b", defaultValue.b), PlayerPrefs.GetFloat(key + ".a", defaultValue.a));
	}

	private static void SetColor(string key, HSBColor value)
	{
		PlayerPrefs.SetFloat(key + ".h", value.h);
		PlayerPrefs.SetFloat(key + ".s", value.s);
		PlayerPrefs.SetFloat(key + ".b", value.b);
		PlayerPrefs.SetFloat(key + ".a", value.a);
	}
}
