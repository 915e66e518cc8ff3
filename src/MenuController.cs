/*
 * Runs the main menu as a state machine over MenuStates. OnGUI draws the screen for the current
 * State, its buttons call Transition to switch screens, and Transition shows or hides the matching
 * sprites and loads colour data. Button rectangles are built once in Start from BoxCollider2D
 * bounds, so the layout follows the scene's colliders. Settings are read from and written to
 * HockeyPrefs, and graphics changes are pushed to GController. Update runs the game camera and
 * game time only while an options screen is open.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuController : MonoBehaviour
{
	public GUISkin bs;

	public Camera GameCamera;

	public BoxCollider2D b1;

	public BoxCollider2D b2;

	public BoxCollider2D b3;

	public BoxCollider2D b4;

	public BoxCollider2D b5;

	public BoxCollider2D titleBounds;

	public SpriteRenderer ribbon4;

	public SpriteRenderer ribbon5;

	public SpriteRenderer Credits;

	public SpriteRenderer Options;

	public GameObject ColorPickerObj;

	/// <summary>
	/// Transition stores the negative of this in FiddleTimer; Fiddle overwrites it with the current
	/// time.
	/// </summary>
	public float FiddleTimeout;

	private float LastTransition;

	public GameObject themeParent;

	public GameController GController;

	public Sprite LandscapeBG;

	public Sprite PortraitBG;

	public SpriteRenderer MenuRenderer;

	private MenuStates State;

	private bool colorp2;

	private Rect r1;

	private Rect r2;

	private Rect r2_l;

	private Rect r2_r;

	private Rect r3;

	private Rect r3_l;

	private Rect r3_r;

	private Rect r4;

	private Rect r5;

	private Rect rtitle;

	private DeviceOrientation last_orientation;

	private GUIStyle color_guistyle;

	private GUIStyle graphics_guistyle;

	private ColorPicker colorPicker;

	private Texture2D textureP1Color;

	private Texture2D textureP2Color;

	private Color p1color;

	private Color p2color;

	private string[] difficultyText;

	private float FiddleTimer;

	private float FontSize;

	private int ThemeIndex;

	private GUIStyle _staticRectStyle;

	public MenuController()
	{
		FiddleTimeout = 5f;
		difficultyText = new string[4] { "Easy", "Normal", "Hard", "Expert" };
		_staticRectStyle = new GUIStyle();
	}

	/// <summary>
	/// Converts a collider's world bounds into a GUI rectangle through Camera.main, not GameCamera.
	/// </summary>
	public virtual Rect MakeRect(BoxCollider2D box)
	{
		Bounds bounds = box.bounds;
		Vector2 topLeft = Camera.main.WorldToScreenPoint(new Vector2(bounds.min.x, bounds.max.y));
		Vector2 bottomRight = Camera.main.WorldToScreenPoint(new Vector2(bounds.max.x, bounds.min.y));
		// Screen points count y upward and GUI rects count it downward, so y is flipped against
		// Screen.height. For example, top-left (100, 500) and bottom-right (300, 420) on an
		// 800-pixel-high screen give Rect(100, 300, 200, 80).
		return new Rect(topLeft.x, Screen.height - topLeft.y, bottomRight.x - topLeft.x, Mathf.Abs(bottomRight.y - topLeft.y));
	}

	public virtual void Awake()
	{
		FontSize = bs.button.fontSize;
	}

	public virtual void Transition(MenuStates State)
	{
		this.State = State;
		// Every change of screen resets FiddleTimer and records a real-time stamp, which the
		// credits screen uses to delay tap-to-close.
		FiddleTimer = -FiddleTimeout;
		LastTransition = Time.realtimeSinceStartup;
		ribbon5.enabled = State != MenuStates.MAIN;
		Credits.enabled = State == MenuStates.CREDITS;
		// The options sprite stays visible across all four options-related screens, and the
		// picker's renderers are shown only on the colour screen.
		Options.enabled = State == MenuStates.OPTIONS || State == MenuStates.GRAPHICS || State == MenuStates.GRAPHICS_ADVANCED || State == MenuStates.COLOR;
		foreach (Renderer pickerRenderer in ColorPickerObj.GetComponentsInChildren(typeof(Renderer)))
		{
			pickerRenderer.enabled = State == MenuStates.COLOR;
		}
		switch (State)
		{
		case MenuStates.COLOR:
			// Loads the picker with the saved colour of whichever player colorp2 selects, so
			// editing starts from the stored value.
			colorPicker.Color = colorp2 ? HockeyPrefs.P2Color : HockeyPrefs.P1Color;
			return;
		case MenuStates.GRAPHICS:
			// The graphics screen refreshes its two 1x1 swatch textures from the saved colours;
			// Apply is needed to upload each SetPixel.
			p1color = HockeyPrefs.P1Color.ToColor();
			p2color = HockeyPrefs.P2Color.ToColor();
			textureP1Color.SetPixel(0, 0, p1color);
			textureP1Color.Apply();
			textureP2Color.SetPixel(0, 0, p2color);
			textureP2Color.Apply();
			return;
		default:
			return;
		}
	}

	public virtual void Start()
	{
		string savedTheme = HockeyPrefs.Theme;
		// If several children share the saved name, the last one wins; if none match, ThemeIndex
		// stays 0.
		for (int i = 0; i < themeParent.transform.childCount; i++)
		{
			if (themeParent.transform.GetChild(i).name == savedTheme)
			{
				ThemeIndex = i;
			}
		}
		// Start copies the saved mute state into AudioListener.pause, so the Sound button can flip
		// both together and keep them matched.
		AudioListener.pause = HockeyPrefs.Muted;
		AudioListener.volume = HockeyPrefs.Volume;
		r1 = MakeRect(b1);
		r2 = MakeRect(b2);
		// Rows 2 and 3 are split 60/40 into a label part and a control part. A row 200 pixels wide
		// gives a left rect 120 wide and a right rect 80 wide starting 120 pixels in.
		r2_l = new Rect(r2.xMin, r2.yMin, r2.width * 0.6f, r2.height);
		r2_r = new Rect(r2.xMin + r2.width * 0.6f, r2.yMin, r2.width * 0.4f, r2.height);
		r3 = MakeRect(b3);
		r3_l = new Rect(r3.xMin, r3.yMin, r3.width * 0.6f, r3.height);
		r3_r = new Rect(r3.xMin + r3.width * 0.6f, r3.yMin, r3.width * 0.4f, r3.height);
		r4 = MakeRect(b4);
		r5 = MakeRect(b5);
		rtitle = MakeRect(titleBounds);
		color_guistyle = new GUIStyle(bs.button);
		color_guistyle.alignment = TextAnchor.UpperCenter;
		graphics_guistyle = new GUIStyle(bs.button);
		graphics_guistyle.alignment = TextAnchor.MiddleLeft;
		colorPicker = (ColorPicker)ColorPickerObj.GetComponent(typeof(ColorPicker));
		textureP1Color = new Texture2D(1, 1);
		textureP2Color = new Texture2D(1, 1);
		// The swatch textures and colorPicker must exist before Transition runs, because it can
		// write to them.
		Transition(MenuStates.MAIN);
	}

	public virtual void OnGUI_Main()
	{
		if (GUI.Button(r1, "1 Player"))
		{
			Application.LoadLevel("1 Player");
		}
		if (GUI.Button(r2, "2 Player"))
		{
			Application.LoadLevel("2 Player");
		}
		if (GUI.Button(r3, "Options"))
		{
			Transition(MenuStates.OPTIONS);
		}
		if (GUI.Button(r4, "Credits"))
		{
			Transition(MenuStates.CREDITS);
		}
	}

	public virtual void OnGUI_Options()
	{
		DrawTitle("Options");
		// The button label is looked up in difficultyText, which holds four labels indexed by the
		// stored difficulty.
		if (GUI.Button(r1, "Difficulty: " + difficultyText[HockeyPrefs.Difficulty]))
		{
			// Cycles the difficulty through the number of AIPaddle.Difficulty values and wraps to
			// 0. Every AIPaddle on a "Paddle"-tagged object is then reset to pick up the change.
			HockeyPrefs.Difficulty = (HockeyPrefs.Difficulty + 1) % Enum.GetValues(typeof(AIPaddle.Difficulty)).Length;
			foreach (GameObject paddle in GameObject.FindGameObjectsWithTag("Paddle"))
			{
				AIPaddle aiPaddle = (AIPaddle)paddle.GetComponent(typeof(AIPaddle));
				if (aiPaddle != null)
				{
					aiPaddle.Reset();
				}
			}
		}
		int goalsToWin = HockeyPrefs.GoalsToWin;
		// Values under 10 get a leading space so the label width stays steady.
		GUI.Label(r2_l, "Win At: " + (goalsToWin < 10 ? " " : string.Empty) + goalsToWin);
		float goalsSlider = GUI.HorizontalSlider(r2_r, goalsToWin, 3f, 9f);
		if (goalsToWin != goalsSlider)
		{
			// The slider runs from 3 to 9 and the cast truncates, so a drag to 5.7 saves 5.
			HockeyPrefs.GoalsToWin = (int)goalsSlider;
		}
		if (GUI.Button(r3_l, "Sound: " + (AudioListener.pause ? "Off" : "On")))
		{
			AudioListener.pause = !AudioListener.pause;
			HockeyPrefs.Muted = !HockeyPrefs.Muted;
			Fiddle();
		}
		float volume = AudioListener.volume;
		// The slider writes straight into the listener volume, and the preference is saved only on
		// frames where the value changed.
		AudioListener.volume = GUI.HorizontalSlider(r3_r, AudioListener.volume, 0f, 1f);
		if (AudioListener.volume != volume)
		{
			HockeyPrefs.Volume = AudioListener.volume;
			Fiddle();
		}
		if (GUI.Button(r4, "Graphics"))
		{
			Transition(MenuStates.GRAPHICS);
		}
		if (GUI.Button(r5, "Back"))
		{
			Transition(MenuStates.MAIN);
		}
	}

	/// <summary>
	/// Uses one shared style whose background is swapped to the given texture, so a contentless box
	/// fills the rect with that texture.
	/// </summary>
	public virtual void GUIDrawRect(Rect position, Texture2D tex)
	{
		_staticRectStyle.normal.background = tex;
		GUI.Box(position, GUIContent.none, _staticRectStyle);
	}

	/// <summary>
	/// Draws the title outline in the Title style's hover colour, then the title itself on top.
	/// </summary>
	public virtual void DrawTitle(string title)
	{
		Utils.DrawTextOutline(rtitle, title, bs.GetStyle("Title").hover.textColor, bs.GetStyle("Title"));
		GUI.Label(rtitle, title, bs.GetStyle("Title"));
	}

	public virtual void OnGUI_Graphics()
	{
		DrawTitle("Graphics");
		Transform child = themeParent.transform.GetChild(ThemeIndex);
		if (GUI.Button(r1, "Theme: " + child.name))
		{
			// Wraps around the themeParent children; with 3 children, index 2 goes to 0. The
			// child's name is what gets saved as the theme.
			ThemeIndex = (ThemeIndex + 1) % themeParent.transform.childCount;
			HockeyPrefs.Theme = themeParent.transform.GetChild(ThemeIndex).name;
			GController.ApplyTheme();
			Fiddle();
		}
		if (GUI.Button(r2, " P1 Colour:", graphics_guistyle))
		{
			colorp2 = false;
			Transition(MenuStates.COLOR);
		}
		if (GUI.Button(r3, " P2 Colour:", graphics_guistyle))
		{
			colorp2 = true;
			Transition(MenuStates.COLOR);
		}
		if (GUI.Button(r4, "Advanced"))
		{
			Transition(MenuStates.GRAPHICS_ADVANCED);
		}
		if (GUI.Button(r5, "Back"))
		{
			Transition(MenuStates.OPTIONS);
		}
		// The swatches are drawn after the buttons, over their right 40 percent.
		GUIDrawRect(r2_r, textureP1Color);
		GUIDrawRect(r3_r, textureP2Color);
	}

	public virtual string ToggleStr(string label, bool v)
	{
		return label + ": " + (v ? "Yes" : "No");
	}

	public virtual void OnGUI_GraphicsAdvanced()
	{
		DrawTitle("Graphics: Advanced");
		if (GUI.Button(r1, ToggleStr("Flip Screen", HockeyPrefs.Flip)))
		{
			HockeyPrefs.Flip = !HockeyPrefs.Flip;
			GController.ApplyTheme();
			Fiddle();
		}
		if (GUI.Button(r2, ToggleStr("Trail Effects", HockeyPrefs.TrailEffects)))
		{
			HockeyPrefs.TrailEffects = !HockeyPrefs.TrailEffects;
			GController.ApplyTheme();
			Fiddle();
		}
		if (GUI.Button(r3, ToggleStr("Spark Effects", HockeyPrefs.SparkEffects)))
		{
			HockeyPrefs.SparkEffects = !HockeyPrefs.SparkEffects;
			GController.ApplyTheme();
			Fiddle();
		}
		if (GUI.Button(r4, "Reset Graphics"))
		{
			HockeyPrefs.ResetGraphics();
			GController.ApplyTheme();
			Transition(MenuStates.GRAPHICS);
		}
		if (GUI.Button(r5, "Back"))
		{
			Transition(MenuStates.GRAPHICS);
		}
	}

	public virtual void JiggerColor(GUIStyle gs, string name)
	{
		// Looks up the named picker object on every call and copies its Draggable state into the
		// text colour of gs, so non-interactive labels look hovered or pressed like real buttons.
		Draggable.States state = ((Draggable)GameObject.Find(name).GetComponent(typeof(Draggable))).State;
		switch (state)
		{
		case Draggable.States.HOVER:
			gs.normal.textColor = bs.button.hover.textColor;
			break;
		case Draggable.States.CLICK:
			gs.normal.textColor = bs.button.active.textColor;
			break;
		case Draggable.States.IDLE:
			gs.normal.textColor = bs.button.normal.textColor;
			break;
		}
	}

	/// <summary>
	/// Applies colorPicker.Color rather than the argument, and only while the colour screen is
	/// open, as a live preview on the paddles.
	/// </summary>
	public virtual void OnPlayerColor(HSBColor color)
	{
		if (State == MenuStates.COLOR)
		{
			GController.ApplyPaddleColor(colorPicker.Color, colorp2);
		}
	}

	public virtual void OnGUI_Color()
	{
		DrawTitle(colorp2 ? "P2 Colour" : "P1 Colour");
		// color_guistyle is shared, so each JiggerColor call must come just before its own button
		// to colour that label.
		JiggerColor(color_guistyle, "ColorHuePicker");
		GUI.Button(r1, "HUE", color_guistyle);
		JiggerColor(color_guistyle, "ColorSaturationPicker");
		GUI.Button(r2, "SATURATION", color_guistyle);
		JiggerColor(color_guistyle, "ColorBrightnessPicker");
		GUI.Button(r3, "BRIGHTNESS", color_guistyle);
		if (GUI.Button(r4, "Save"))
		{
			if (colorp2)
			{
				HockeyPrefs.P2Color = colorPicker.Color;
			}
			else
			{
				HockeyPrefs.P1Color = colorPicker.Color;
			}
			GController.ApplyTheme();
			Transition(MenuStates.GRAPHICS);
		}
		// Cancel saves nothing and only calls ApplyTheme, so the stored colour is left unchanged.
		if (GUI.Button(r5, "Cancel"))
		{
			GController.ApplyTheme();
			Transition(MenuStates.GRAPHICS);
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = bs;
		int fontSize = bs.button.fontSize;
		// Font sizes scale with screen width. FontSize is the skin's button size taken in Awake,
		// so 1080 pixels / 30 gives buttons of 36, titles of 72 and picker labels of 19.
		bs.button.fontSize = (int)(Screen.width / FontSize);
		bs.label.fontSize = bs.button.fontSize;
		bs.toggle.fontSize = bs.button.fontSize;
		bs.GetStyle("Title").fontSize = bs.button.fontSize * 2;
		graphics_guistyle.fontSize = bs.button.fontSize;
		color_guistyle.fontSize = (int)(bs.button.fontSize * 0.55f);
		// Holding the mouse button counts as fiddling, on every screen where Fiddle records it.
		if (Input.GetMouseButton(0))
		{
			Fiddle();
		}
		switch (State)
		{
		case MenuStates.MAIN:
			OnGUI_Main();
			break;
		case MenuStates.OPTIONS:
			OnGUI_Options();
			break;
		case MenuStates.GRAPHICS:
			OnGUI_Graphics();
			break;
		case MenuStates.GRAPHICS_ADVANCED:
			OnGUI_GraphicsAdvanced();
			break;
		case MenuStates.COLOR:
			OnGUI_Color();
			break;
		case MenuStates.CREDITS:
			// Real time is used because Update sets timeScale to 0 on the credits screen. A click
			// closes the credits only after 1.5 seconds, while Escape closes them at once.
			if ((Time.realtimeSinceStartup - LastTransition > 1.5f && Input.GetMouseButtonUp(0)) || Input.GetKeyUp(KeyCode.Escape))
			{
				Transition(MenuStates.MAIN);
			}
			break;
		}
		// Only the button size is put back here; the other sizes are recomputed at the start of
		// the next OnGUI anyway.
		bs.button.fontSize = fontSize;
	}

	/// <summary>
	/// Records the time of the latest settings change in FiddleTimer, except on the main and
	/// credits screens.
	/// </summary>
	public virtual void Fiddle()
	{
		if (State != MenuStates.CREDITS && State != MenuStates.MAIN)
		{
			FiddleTimer = Time.time;
		}
	}

	public virtual void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape on any screen reloads the "Menu" scene.
			Application.LoadLevel("Menu");
		}
		// Game time and the game camera run only on the options-related screens; on the main and
		// credits screens time is frozen and the camera is off.
		if (State == MenuStates.OPTIONS || State == MenuStates.GRAPHICS || State == MenuStates.GRAPHICS_ADVANCED || State == MenuStates.COLOR)
		{
			GameCamera.enabled = true;
			Time.timeScale = 1f;
		}
		else
		{
			GameCamera.enabled = false;
			Time.timeScale = 0f;
		}
	}
}
