/*
 * Draws a single "Back" GUI button over the screen area covered by bback and loads the scene named
 * BackTo, "Menu" by default, when it is pressed. Start converts the collider's world bounds once
 * into a top-left-origin GUI rectangle through Camera.main, flipping y against Screen.height.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleBackController : MonoBehaviour
{
	public GUISkin bs;

	public string BackTo;

	public BoxCollider2D bback;

	private Rect rback;

	private float FontSize;

	public SimpleBackController()
	{
		BackTo = "Menu";
	}

	public virtual Rect MakeRect(BoxCollider2D box)
	{
		Bounds bounds = box.bounds;
		Vector2 topLeft = Camera.main.WorldToScreenPoint(new Vector2(bounds.min.x, bounds.max.y));
		Vector2 bottomRight = Camera.main.WorldToScreenPoint(new Vector2(bounds.max.x, bounds.min.y));
		return new Rect(topLeft.x, Screen.height - topLeft.y, bottomRight.x - topLeft.x, Mathf.Abs(bottomRight.y - topLeft.y));
	}

	public virtual void Awake()
	{
		FontSize = bs.button.fontSize;
	}

	public virtual void Start()
	{
		rback = MakeRect(bback);
	}

	public virtual void OnGUI()
	{
		GUI.skin = bs;
		if (GUI.Button(rback, "Back"))
		{
			Application.LoadLevel(BackTo);
		}
	}
}
