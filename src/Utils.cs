/*
 * Draws an outline behind GUI text by drawing the label four times, offset 2 pixels left, right,
 * up and down, in the given colour. The style's original normal text colour is then restored, and
 * callers draw the real text on top afterwards.
 */
using System;
using UnityEngine;

[Serializable]
public class Utils : MonoBehaviour
{
	public static void DrawTextOutline(Rect r, string text, Color color)
	{
		DrawTextOutline(r, text, color, GUI.skin.label);
	}

	public static void DrawTextOutline(Rect r, string text, Color color, GUIStyle style)
	{
		Color textColor = style.normal.textColor;
		style.normal.textColor = color;
		r.x -= 2f;
		GUI.Label(r, text, style);
		r.x += 4f;
		GUI.Label(r, text, style);
		r.x -= 2f;
		r.y -= 2f;
		GUI.Label(r, text, style);
		r.y += 4f;
		GUI.Label(r, text, style);
		r.y -= 1f;
		style.normal.textColor = textColor;
	}
}
