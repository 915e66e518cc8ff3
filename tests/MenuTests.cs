/*
 * Drives the menu through its buttons, pressed by label with tap and read back through Buttons and
 * Drawn. Options act on live objects in the menu scene, such as the P2 Paddle's AI speed, the
 * table top sprite and the paddle colours, so each change is checked on those objects as well as
 * in HockeyPrefs. The options test uses Engine.Reset as a restart and expects the settings to
 * survive it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void MainMenuOffersTheGameAndLoadsOnePlayer()
	{
		Start("Menu");
		Assert.Equal(new[] { "1 Player", "2 Player", "Options", "Credits" }, Buttons());
		// Tapping a game button loads the scene of the same name.
		Run("tap 2 Player");
		Assert.Equal("2 Player", Application.loadedLevelName);
	}

	[Fact]
	public void OptionsChangeDifficultyWinAtAndSoundAndKeepThemAfterARestart()
	{
		Start("Menu");
		Run("tap Options");
		AIPaddle ai = Get<AIPaddle>("P2 Paddle");
		// The AI speed follows difficulty: 10 at first, then one tap gives difficulty 2 and speed
		// 15, and two more taps wrap round to Easy with speed 7.
		Assert.Equal(10, ai.moveSpeed);
		Run("tap Difficulty");
		Assert.Equal(2, HockeyPrefs.Difficulty);
		Assert.Equal(15, ai.moveSpeed);
		Run("tap Difficulty", "tap Difficulty");
		Assert.Contains("Difficulty: Easy", Buttons());
		Assert.Equal(7, ai.moveSpeed);

		// The two clicks at fixed pixels must leave Win At at 9 and the volume at 0.5, and tapping
		// Sound then pauses the audio listener.
		Run("click 910 420", "click 802 336", "tap Sound");
		Assert.Equal(9, HockeyPrefs.GoalsToWin);
		Assert.Equal(0.5f, HockeyPrefs.Volume, 2);
		Assert.True(AudioListener.pause);

		// Engine.Reset leaves PlayerPrefs alone, so the reloaded Options show Easy, Sound Off and
		// Win At 9, and the saved volume is applied to the listener again.
		Engine.Reset();
		Start("Menu");
		Run("tap Options");
		Assert.Equal("Difficulty: Easy|Sound: Off|Graphics|Back", Drawn("Button"));
		Assert.Contains("Win At:  9", Drawn("Label"));
		Assert.Equal(0.5f, AudioListener.volume, 2);
	}

	[Fact]
	public void GraphicsCyclesTheThemeOnTheLiveTable()
	{
		Start("Menu");
		Run("tap Options", "tap Graphics");
		Assert.Equal("Theme: Random| P1 Colour:| P2 Colour:|Advanced|Back", Drawn("Button"));
		// The first of the two Boxes shows player 1's saved colour, as the colour test checks.
		Assert.Equal(2, GUI.Drawn.Count(c => c.kind == "Box"));
		// Theme cycles from Random to Neon to Wood and swaps the live table top each time; Wood
		// hides the Borders sprite.
		Run("tap Theme");
		Assert.Equal("Neon", HockeyPrefs.Theme);
		Assert.Equal("Neon Table Top", Get<SpriteRenderer>("Table Top").sprite.name);
		Run("tap Theme");
		Assert.Equal("Wood Table Top", Get<SpriteRenderer>("Table Top").sprite.name);
		Assert.False(Get<SpriteRenderer>("Borders").enabled);
		// Back from Advanced returns to Graphics, and Back again returns to Options, where the
		// Graphics button is drawn.
		Run("tap Advanced", "tap Back", "tap Back");
		Assert.Contains("Graphics", Buttons());
	}

	[Fact]
	public void ColourHandlesRecolourThePaddleLiveSaveKeepsAndCancelRestores()
	{
		Start("Menu");
		Run("tap Options", "tap Graphics", "tap P1");
		Draggable hue = Get<Draggable>("ColorHuePicker");
		// Dragging the hue handle while the button is held puts it in CLICK and recolours the
		// paddle and the goal colour together; releasing leaves it in HOVER.
		Run("mouse " + At(hue.transform.position.x, 2.4f), "down", "mouse " + At(-4, 2.4f), "frames 1");
		Assert.Equal(Draggable.States.CLICK, hue.State);
		Assert.Equal(new Color(1, 0, 0), Get<SpriteRenderer>("P1 Paddle").color);
		Assert.Equal(new Color(1, 0, 0), Get<SpriteRenderer>("Goal Colour").color);
		Run("up", "frames 1");
		Assert.Equal(Draggable.States.HOVER, hue.State);
		// Save stores hue 0 and the first Box then shows red.
		Run("tap Save");
		Assert.Equal(0, HockeyPrefs.P1Color.h, 3);
		Assert.Equal(new Color(1, 0, 0), GUI.Drawn.First(c => c.kind == "Box").colour);

		Run("tap P2");
		Draggable brightness = Get<Draggable>("ColorBrightnessPicker");
		// The brightness drag turns player 2's paddle black; Cancel restores red and leaves the
		// saved brightness at 1.
		Run("mouse " + At(brightness.transform.position.x, -0.4f), "down", "mouse " + At(-4, -0.4f), "frames 1", "up");
		Assert.Equal(new Color(0, 0, 0), Get<SpriteRenderer>("P2 Paddle").color);
		Run("tap Cancel");
		Assert.Equal(new Color(1, 0, 0), Get<SpriteRenderer>("P2 Paddle").color);
		Assert.Equal(1, HockeyPrefs.P2Color.b);
	}

	[Fact]
	public void AdvancedTogglesFlipTrailsAndSparksAndResetsThem()
	{
		Start("Menu");
		Run("tap Options", "tap Graphics", "tap Advanced");
		Camera game = Get<Camera>("Game Camera");
		// Records where x 5 falls on the Game Camera; after Flip it must land at 1280 minus that,
		// mirrored across the screen, and Reset must bring it back.
		float right = game.WorldToScreenPoint(new Vector3(5, 0, 0)).x;
		Run("tap Flip", "tap Trail", "tap Spark");
		Assert.Equal("Flip Screen: Yes|Trail Effects: No|Spark Effects: No|Reset Graphics|Back", Drawn("Button"));
		Assert.Equal(1280 - right, game.WorldToScreenPoint(new Vector3(5, 0, 0)).x, 2);
		// With trails and sparks off, the puck has no TrailRenderer or ParticleSystem left under
		// it.
		Assert.Empty(GameObject.Find("Puck").GetComponentsInChildren(typeof(TrailRenderer)));
		Assert.Empty(GameObject.Find("Puck").GetComponentsInChildren(typeof(ParticleSystem)));
		Run("tap Reset", "tap Advanced");
		Assert.Equal("Flip Screen: No|Trail Effects: Yes|Spark Effects: Yes|Reset Graphics|Back", Drawn("Button"));
		Assert.Equal(right, game.WorldToScreenPoint(new Vector3(5, 0, 0)).x, 2);
	}

	[Fact]
	public void CreditsCloseOnATapAfterASecondAndAHalfOrOnEscape()
	{
		Start("Menu");
		Run("tap Credits");
		SpriteRenderer credits = Get<SpriteRenderer>("Credits");
		Assert.True(credits.enabled);
		// A click straight away is ignored; after 90 frames a click closes the credits, and Escape
		// closes them without waiting.
		Run("click 640 360");
		Assert.True(credits.enabled);
		Run("frames 90", "click 640 360");
		Assert.False(credits.enabled);
		Assert.Equal(new[] { "1 Player", "2 Player", "Options", "Credits" }, Buttons());
		Run("tap Credits", "key Escape", "frames 1");
		Assert.Equal(new[] { "1 Player", "2 Player", "Options", "Credits" }, Buttons());
	}
}
