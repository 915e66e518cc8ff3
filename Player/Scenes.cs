// The host's part: builds each scene in code, as the Unity editor's scenes would hold them.
// Art is blank placeholders: sprites named for what they show.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	// The build order.
	public static void Register()
	{
		// Registration order is the build order, so Menu is level 0 and Puck Test is level 4 for
		// Application.LoadLevel(int) and loadedLevel.
		Engine.Register("Menu", Menu);
		Engine.Register("1 Player", OnePlayer);
		Engine.Register("2 Player", TwoPlayer);
		Engine.Register("Attract", Attract);
		Engine.Register("Puck Test", PuckTest);
	}

	/// <summary>
	/// The parent is set before the position, so x and y are relative to the parent. The tag is set
	/// only when one is given.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		if (tag != null) go.tag = tag;
		return go;
	}

	static Sprite Art(string name) { return new Sprite { name = name }; }

	static SpriteRenderer Sprite(GameObject go, string art, bool enabled = true)
	{
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		// A null art name leaves the renderer with no sprite, for a script to fill in.
		sr.sprite = art == null ? null : Art(art);
		sr.enabled = enabled;
		return sr;
	}

	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = true)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		// Boxes are triggers by default, because most of them here only mark areas such as button
		// rows and score places. Walls and goals pass false to be solid.
		box.isTrigger = trigger;
		return box;
	}

	static void Circle(GameObject go, float radius, bool trigger = false)
	{
		CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
		circle.radius = radius;
		circle.isTrigger = trigger;
	}

	// Made inactive, for Instantiate to copy.
	static T Prefab<T>(string name) where T : Component, new()
	{
		GameObject go = Make(name);
		// Inactive objects are skipped when behaviours are woken and updated, so nothing on the
		// prefab itself runs; each copy is made active and woken.
		go.SetActive(false);
		// A particle system prefab also gets a Renderer beside it, so its copies carry one too.
		if (typeof(T) == typeof(ParticleSystem)) go.AddComponent<Renderer>();
		return go.AddComponent<T>();
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	// Button sizes are divisors of the screen width; "Title" is the menu's heading style.
	static GUISkin Skin()
	{
		GUISkin skin = new GUISkin();
		skin.button.fontSize = 25;
		skin.button.hover.textColor = new Color(1, 1, 0);
		skin.button.active.textColor = new Color(0, 1, 1);
		skin.customStyles = new[] { new GUIStyle { name = "Title" } };
		skin.customStyles[0].hover.textColor = Color.gray;
		return skin;
	}

	static Camera MakeCamera(string name, string tag)
	{
		Camera camera = Make(name, 0, 0, null, tag).AddComponent<Camera>();
		camera.transform.localPosition = new Vector3(0, 0, -10);
		// The camera sits at z -10 facing the z 0 plane. An orthographic size of 6 shows 12 units
		// of height, and on a 16:9 screen about 21.3 units of width, just more than the 20-unit
		// table.
		camera.orthographicSize = 6;
		return camera;
	}

	static Theme MakeTheme(GameObject parent, string name, bool borders, bool colourTrails, Color score)
	{
		Theme theme = Make(name, 0, 0, parent).AddComponent<Theme>();
		theme.TableTop = Art(name + " Table Top");
		theme.Puck = Art(name + " Puck");
		theme.Goals = Art(name + " Goals");
		// Themes without borders, such as Wood here, leave Borders null.
		theme.Borders = borders ? Art(name + " Borders") : null;
		theme.Trail = Prefab<TrailRenderer>(name + " Puck Trail");
		theme.EffectTrail = Prefab<ParticleSystem>(name + " Effect Trail");
		theme.Sparks = Prefab<ParticleSystem>(name + " Sparks");
		theme.PaddleTrail = Prefab<TrailRenderer>(name + " Paddle Trail");
		// Only Ice colours its paddle trails, with its own trail for player 2 and its own paddle
		// sprite.
		if (colourTrails)
		{
			theme.P2PaddleTrail = Prefab<TrailRenderer>(name + " P2 Paddle Trail");
			theme.ColorPaddleTrails = true;
			theme.PaddleSprite = Art(name + " Paddle");
		}
		theme.ScoreColor = score;
		theme.P1GoalColor = Art(name + " P1 Goal");
		theme.P2GoalColor = Art(name + " P2 Goal");
		theme.P1GoalCoverColor = Art(name + " P1 Goal Cover");
		theme.P2GoalCoverColor = Art(name + " P2 Goal Cover");
		return theme;
	}

	static GameObject Victory(string name, string p1Wins, string p2Wins)
	{
		GameObject screen = Make(name);
		VictoryController vc = screen.AddComponent<VictoryController>();
		vc.PlayerRenderers = new[] { Sprite(Make("Winner", 0, 2, screen), null) };
		vc.Player1Sprites = new[] { Art(p1Wins) };
		vc.Player2Sprites = new[] { Art(p2Wins) };
		vc.DisabledBGColor = new Color(0.2f, 0.2f, 0.2f);
		vc.DisabledScoreColor = Color.gray;
		vc.ColoredSprites = new[] { Sprite(Make("Frame", 0, 0, screen), "Victory Frame") };
		vc.ColoredLights = new[] { Make("Victory Light", 0, 0, screen).AddComponent<Light>() };
		// Segments[i] is the sprite named for digit i, so a score digit indexes its own sprite.
		vc.Segments = Enumerable.Range(0, 10).Select(i => Art(i.ToString())).ToArray();
		vc.P1SegmentBGRenderer = Sprite(Make("P1 Score Background", -4, 0, screen), "Segment Background");
		vc.P1SegmentRenderer = Sprite(Make("P1 Score", -4, 0, screen), null);
		vc.P2SegmentBGRenderer = Sprite(Make("P2 Score Background", 4, 0, screen), "Segment Background");
		vc.P2SegmentRenderer = Sprite(Make("P2 Score", 4, 0, screen), null);
		foreach (string button in new[] { "Rematch", "Quit" })
		{
			GameObject b = Make(button, button == "Rematch" ? -3 : 3, -3, screen);
			Sprite(b, button + " Button");
			Box(b, 4, 1.5f);
			// The messages are OnRematch and OnQuit, which CustomButtonController sends to its
			// ClickReceiver.
			b.AddComponent<CustomButtonController>().Message = "On" + button;
		}
		// The screen is built inactive, so it is hidden and its scripts stay asleep until it is
		// shown.
		screen.SetActive(false);
		return screen;
	}

	// The table, 20 × 10 units around the origin, with its camera, walls, goals, puck and
	// GameController; the paddles are the scene's own.
	static GameController Table(Camera camera)
	{
		// The walls are thick, so that no squeezed body is pushed out through a far side; the
		// ends are closed behind the goals.
		foreach (float y in new[] { 10f, -10f })
			Box(Make("Wall", 0, y, null, "Boundary"), 40, 10, false);
		// The walls at y ±10 are 10 high, so their inner faces are at y ±5. The end walls at x ±15
		// are 10 wide, so their inner faces are at x ±10. Together they close the 20 × 10 field.
		foreach (float x in new[] { 15f, -15f })
			Box(Make("End Wall", x, 0, null, "Boundary"), 10, 30, false);

		GameController gc = Make("GameController", 0, 0, null, "GameController").AddComponent<GameController>();
		GameObject puck = Make("Puck", 0, 0, null, "Puck");
		puck.layer = LayerMask.NameToLayer("Puck");
		gc.ThemePuckRenderer = Sprite(puck, "Puck");
		puck.AddComponent<Rigidbody2D>();
		Circle(puck, 0.5f);
		puck.AddComponent<PuckController>();
		PuckSoundController sound = puck.AddComponent<PuckSoundController>();
		sound.AudioOnWall = Clip("Wall");
		sound.AudioOnPaddle = Clip("Paddle");
		puck.AddComponent<PuckParticleController>();
		Make("Point light", 0, 0, puck).AddComponent<Light>();
		gc.puck = puck;
		gc.puckDrop = Make("puckDrop");
		// A trigger circle of radius 2 at the centre, with no sprite or body of its own.
		Circle(gc.puckDrop, 2, true);

		SpriteRenderer[] goalColours = new SpriteRenderer[2], coverColours = new SpriteRenderer[2];
		foreach (int i in new[] { 0, 1 })
		{
			// Player 2 scores in the left goal (ScoreIndex 1), player 1 in the right.
			float x = i == 0 ? -9.5f : 9.5f;
			// The goals at x ±9.5 are 1 wide, so they fill x 9 to 10, just inside the end walls.
			// Being 3 high, they span y -1.5 to 1.5, where the two lights sit.
			GameObject goal = Make(i == 0 ? "P1 Goal" : "P2 Goal", x, 0, null, "GoalCover");
			goal.layer = LayerMask.NameToLayer("GoalCover");
			Box(goal, 1, 3, false);
			Goal g = goal.AddComponent<Goal>();
			g.ScoreIndex = 1 - i;
			g.LightTop = Sprite(Make("Light Top", 0, 1.5f, goal), "Goal Light", false);
			g.LightBottom = Sprite(Make("Light Bottom", 0, -1.5f, goal), "Goal Light", false);
			goalColours[i] = Sprite(Make("Goal Colour", 0, 0, goal), null);
			coverColours[i] = Sprite(Make("Goal Cover Colour", 0, 0, goal), null);
		}
		gc.ThemeGoal1Renderer = goalColours[0];
		gc.ThemeGoal2Renderer = goalColours[1];
		gc.ThemeGoalCover1Renderer = coverColours[0];
		gc.ThemeGoalCover2Renderer = coverColours[1];
		gc.ThemeTapleTopRenderer = Sprite(Make("Table Top"), null);
		gc.ThemeBorderRenderer = Sprite(Make("Borders"), null);
		gc.ThemeGoalCoverRenderer = Sprite(Make("Goal Covers"), null);

		gc.GoalStyle = new GUIStyle();
		gc.ScoreStyle = new GUIStyle { fontSize = 12 };
		gc.bs = Skin();
		gc.AudioOnGoal = Clip("Goal");
		gc.AudioOnDrop = Clip("Drop");
		gc.GoalBanner = Sprite(Make("Goal Banner"), "Goal Banner", false);
		gc.OptionsBackground = Sprite(Make("Options Background"), "Options Background");
		gc.Menu = Sprite(Make("Menu Background"), "Menu Background");
		gc.GCamera = camera;
		gc.Score1Position = Box(Make("Score 1", -5, 3.5f), 3, 2);
		gc.Score2Position = Box(Make("Score 2", 5, 3.5f), 3, 2);
		// The four pause rows are 1.5 units apart, from y 2 down to -2.5, and each is 8 × 1.2.
		gc.PauseContinuePosition = Box(Make("Pause Continue", 0, 2), 8, 1.2f);
		gc.PauseAudioPosition = Box(Make("Pause Sound", 0, 0.5f), 8, 1.2f);
		gc.PauseVolumePosition = Box(Make("Pause Volume", 0, -1), 8, 1.2f);
		gc.PauseQuitPosition = Box(Make("Pause Quit", 0, -2.5f), 8, 1.2f);
		gc.GameLight = Make("Game Light").AddComponent<Light>();
		// The light sits at z -5, between the camera at -10 and the table.
		gc.GameLight.transform.localPosition = new Vector3(0, 0, -5);

		gc.themeParent = Make("Themes");
		// There are four themes under one parent, Neon, Wood, Ice and Random, told apart by child
		// name. HockeyPrefs.Theme holds one of these names.
		MakeTheme(gc.themeParent, "Neon", true, false, new Color(0, 1, 1));
		MakeTheme(gc.themeParent, "Wood", false, false, new Color(1, 0.8f, 0.5f));
		MakeTheme(gc.themeParent, "Ice", true, true, Color.white);
		MakeTheme(gc.themeParent, "Random", true, false, Color.white);

		gc.Victory = Victory("Victory", "Player 1 Wins", "Player 2 Wins");
		// Two victory screens: one with player wording, one with You and Computer wording.
		gc.AIVictory = Victory("AIVictory", "You Win", "Computer Wins");
		return gc;
	}

	static T Paddle<T>(bool p2) where T : Component, new()
	{
		// Player 1's paddle starts at x -7 on the left and player 2's at 7. The caller sets the
		// player flag on the returned script.
		GameObject paddle = Make(p2 ? "P2 Paddle" : "P1 Paddle", p2 ? 7 : -7, 0, null, "Paddle");
		paddle.layer = LayerMask.NameToLayer(p2 ? "P2Paddle" : "P1Paddle");
		Sprite(paddle, "Paddle");
		paddle.AddComponent<Rigidbody2D>();
		// A solid circle of radius 0.75, against the puck's 0.5.
		Circle(paddle, 0.75f);
		return paddle.AddComponent<T>();
	}

	static void Menu()
	{
		MakeCamera("Main Camera", "MainCamera");
		// The game camera has no tag, so Camera.main stays the menu camera while the table is
		// shown through this one.
		Camera gameCamera = MakeCamera("Game Camera", null);
		GameController gc = Table(gameCamera);
		// Behind the menu both paddles are computer-driven and the score is off.
		gc.ScoreEnabled = false;
		Paddle<AIPaddle>(false).Player2 = false;
		Paddle<AIPaddle>(true).Player2 = true;

		GameObject menu = Make("Menu");
		MenuController mc = menu.AddComponent<MenuController>();
		mc.bs = Skin();
		mc.GameCamera = gameCamera;
		// Row i sits at y 2.4 - 1.4i, which gives 2.4, 1.0, -0.4, -1.8 and -3.2. The two ribbons
		// below match rows 4 and 5.
		BoxCollider2D[] rows = Enumerable.Range(0, 5).Select(i => Box(Make("Row " + (i + 1), 0, 2.4f - 1.4f * i), 9, 1.2f)).ToArray();
		mc.b1 = rows[0];
		mc.b2 = rows[1];
		mc.b3 = rows[2];
		mc.b4 = rows[3];
		mc.b5 = rows[4];
		mc.titleBounds = Box(Make("Title", 0, 4.2f), 12, 1.6f);
		mc.ribbon4 = Sprite(Make("Ribbon 4", 0, -1.8f), "Ribbon");
		mc.ribbon5 = Sprite(Make("Ribbon 5", 0, -3.2f), "Ribbon");
		mc.Credits = Sprite(Make("Credits"), "Credits");
		mc.Options = Sprite(Make("Options"), "Options");
		mc.themeParent = gc.themeParent;
		mc.GController = gc;
		mc.LandscapeBG = Art("Landscape Background");
		mc.PortraitBG = Art("Portrait Background");
		mc.MenuRenderer = gc.Menu;

		// The colour handles lie on rows 1 to 3. They are made first, so that they move before
		// the picker reads them in a frame.
		Draggable[] handles = new[] { "ColorHuePicker", "ColorSaturationPicker", "ColorBrightnessPicker" }.Select((name, i) =>
		{
			// Each handle starts at x 0 on its row. With Draggable's default ends of -4 and 4 that
			// is a Value of 0.5, inside the 9-wide row box that spans x -4.5 to 4.5.
			GameObject handle = Make(name, 0, rows[i].transform.position.y);
			Sprite(handle, "Colour Handle");
			Box(handle, 0.6f, 1.2f);
			return handle.AddComponent<Draggable>();
		}).ToArray();
		mc.ColorPickerObj = Make("ColorPickerObj");
		// The picker object is at the origin, so parenting the handles leaves them in place.
		foreach (Draggable handle in handles) handle.transform.parent = mc.ColorPickerObj.transform;
		ColorPicker picker = mc.ColorPickerObj.AddComponent<ColorPicker>();
		// The picked colour goes as OnPlayerColor to the menu object, which holds the
		// MenuController.
		picker.ColorReceiver = menu;
		picker.HuePicker = handles[0];
		picker.SaturationPicker = handles[1];
		picker.BrightnessPicker = handles[2];
	}

	static void OnePlayer()
	{
		GameController gc = Table(MakeCamera("Main Camera", "MainCamera"));
		// Player 1 plays by hand on the left against the computer on the right, and the game light
		// gets a LookAtEmpty aimed at the puck.
		gc.AIPlaying = true;
		Paddle<PlayerPaddle>(false).P2 = false;
		Paddle<AIPaddle>(true).Player2 = true;
		gc.GameLight.gameObject.AddComponent<LookAtEmpty>().target = gc.puck.transform;
	}

	static void TwoPlayer()
	{
		Table(MakeCamera("Main Camera", "MainCamera"));
		Paddle<PlayerPaddle>(false).P2 = false;
		Paddle<PlayerPaddle>(true).P2 = true;
	}

	static void Attract()
	{
		GameController gc = Table(MakeCamera("Main Camera", "MainCamera"));
		Paddle<AIPaddle>(false).Player2 = false;
		Paddle<AIPaddle>(true).Player2 = true;
		GameObject attract = Make("Attract");
		ThemeRandomizer randomizer = attract.AddComponent<ThemeRandomizer>();
		randomizer.themeParent = gc.themeParent;
		randomizer.duration = 30;
		attract.AddComponent<TapToBackController>();
	}

	static void PuckTest()
	{
		MakeCamera("Main Camera", "MainCamera");
		GameObject puck = Make("Puck", 0, 0, null, "Puck");
		// The test puck has a body but no collider and no table around it, and its sprite is
		// hidden.
		Sprite(puck, "Puck", false);
		puck.AddComponent<Rigidbody2D>();
		PuckTestController test = Make("PuckTestController").AddComponent<PuckTestController>();
		test.Puck = puck;
		test.Speed = new Vector2(3, 1);
		SimpleBackController back = Make("Back").AddComponent<SimpleBackController>();
		back.bs = Skin();
		// The back button's box is 4 × 1.2 at (7, -4.5), near the bottom right of the 12-unit-high
		// view.
		back.bback = Box(Make("Back Button", 7, -4.5f), 4, 1.2f);
	}
}
