/*
 * Cycles the theme on a timer. Once the countdown passes zero while the controller is dropping,
 * the stored theme advances to the next child of themeParent and the controller applies it.
 */
using UnityEngine;

public class ThemeRandomizer : MonoBehaviour {
	public GameObject themeParent;
	public int duration = 30;
	
	GameController GC;
	float remaining;
	
	public virtual void Start () {
		GC = (GameController)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameController));
		remaining = duration;
	}
	
	public virtual void Update () {
		remaining -= Time.deltaTime;
		if (remaining < 0 && GC.Dropping()) {
			remaining = duration;
			NextTheme();
		}
	}
	
	public virtual int GetThemeIndex(string name) {
		for (int i = 0; i < themeParent.transform.childCount; i++) {
			if (themeParent.transform.GetChild(i).name == name) return i;
		}
		return -1;
	}
	
	public virtual void NextTheme () {
		string currentTheme = HockeyPrefs.Theme;
		int currentIndex = GetThemeIndex(currentTheme);
		// An unknown theme gives -1, so the cycle starts again at child 0; with three children,
		// index 2 wraps back to 0.
		int nextIndex = (currentIndex + 1) % themeParent.transform.childCount;
		string nextTheme = themeParent.transform.GetChild(nextIndex).name;
		HockeyPrefs.Theme = nextTheme;
		// A child named Random is skipped by advancing once more.
		if (nextTheme == "Random") NextTheme();
		else GC.ApplyTheme();
	}
}
