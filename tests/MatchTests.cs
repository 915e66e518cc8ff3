/*
 * Exercises a running match: each test loads a scene through the base class, places the puck with
 * Shoot, advances frames with the program's own commands, then checks components, printed sound
 * lines and drawn GUI. Frame counts are chosen to straddle timed phases, such as a drop finishing
 * within the 95 frames Match waits, or a goal's celebration ending before the next drop. Tests
 * that call Match twice reload the scene, so they look objects up again afterwards instead of
 * reusing the earlier Transforms.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : Game
{
	[Fact]
	public void MatchStartAppliesARealThemeAndDropsThePuckShrinkingIn()
	{
		// Start runs one frame, and by then the Random theme has already been resolved to one of
		// three real themes and logged.
		Start("1 Player");
		Assert.Matches("Picked Random (Neon|Wood|Ice)", Printed);
		GameController gc = Get<GameController>("GameController");
		GameObject puck = GameObject.Find("Puck");
		// After 55 frames the puck is still hidden. By 65 it is visible but not yet collidable,
		// scaled between 1.2 and 1.9 as it shrinks, and it sits 2 units from the origin.
		Run("frames 55");
		Assert.False(puck.GetComponent<Renderer>().enabled);
		Run("frames 10");
		Assert.True(puck.GetComponent<Renderer>().enabled);
		Assert.False(puck.GetComponent<Collider2D>().enabled);
		Assert.InRange(puck.transform.localScale.x, 1.2f, 1.9f);
		Assert.Equal(2, ((Vector2)puck.transform.position).magnitude, 3);
		// By frame 90 the drop is over: the state is PLAYING, the scale is back to exactly 1, the
		// collider is on and the drop sound has played at full volume.
		Run("frames 25");
		Assert.Equal(GameController.States.PLAYING, gc.State);
		Assert.Equal(1, puck.transform.localScale.x);
		Assert.True(puck.GetComponent<Collider2D>().enabled);
		Assert.Contains("sound Drop volume 1.00", Printed);
	}

	[Fact]
	public void PlayerPaddlesFollowMouseAndTouchOnTheirHalfAndKeepTheirFinger()
	{
		Match("2 Player");
		Transform p1 = GameObject.Find("P1 Paddle").transform, p2 = GameObject.Find("P2 Paddle").transform;
		// Mouse input moves only player 1's paddle, and player 2's paddle stays at (7, 0).
		Run("mouse " + At(-4, 2), "down", "frames 30", "up");
		Near(-4, 2, p1);
		Near(7, 0, p2);

		Run("touch 1 " + At(4, -2), "frames 30");
		Near(4, -2, p2);
		// Finger 1 moves onto the left half while finger 2 lands there, yet player 2 keeps finger
		// 1 and player 1 takes finger 2, so a paddle keeps its finger rather than its side.
		Run("touch 1 " + At(-2, -2), "touch 2 " + At(-6, 3), "frames 30");
		Near(-2, -2, p2);
		Near(-6, 3, p1);
		Run("lift 1", "lift 2");

		// With Flip set, player 2's half appears on the left of the screen, which the pixel check
		// below 640 confirms.
		HockeyPrefs.Flip = true;
		Match("2 Player");
		p2 = GameObject.Find("P2 Paddle").transform;
		p1 = GameObject.Find("P1 Paddle").transform;
		Run("touch 3 " + At(4, 1), "frames 30");
		Assert.True(float.Parse(At(4, 1).Split(' ')[0]) < 640);
		Near(4, 1, p2);
		Near(-7, 0, p1);
	}

	[Fact]
	public void AIPaddleChasesThePuckOnItsSideAndIdlesByDifficulty()
	{
		// At difficulty 0 the AI closes on a still puck on its own half within 20 frames, and when
		// the puck is on the far half it idles back to x 3.5.
		HockeyPrefs.Difficulty = 0;
		Match("1 Player");
		Transform ai = GameObject.Find("P2 Paddle").transform;
		Shoot(5, 3, 0, 0);
		Run("frames 20");
		Assert.True(Vector2.Distance(ai.position, new Vector2(5, 3)) < 1.3f);
		Shoot(-6, -3, 0, 0);
		Run("frames 60");
		Assert.Equal(3.5f, ai.position.x, 1);

		// At difficulty 3 the same idle wait is at x 8 instead.
		HockeyPrefs.Difficulty = 3;
		Match("1 Player");
		ai = GameObject.Find("P2 Paddle").transform;
		Shoot(-6, -3, 0, 0);
		Run("frames 60");
		Assert.Equal(8, ai.position.x, 1);

		// Player 1's AI leaves a slow puck just past the centre line to player 2.
		Match("Attract");
		ai = GameObject.Find("P1 Paddle").transform;
		// Player 2 is parked far away at (9, 4), so only player 1's AI reacts, and within 10
		// frames it must retreat past x -2 instead of going for the puck at x 1.
		ai.position = new Vector3(-0.5f, 0, 0);
		GameObject.Find("P2 Paddle").transform.position = new Vector3(9, 4, 0);
		Shoot(1, 0, 0, 0);
		Run("frames 10");
		Assert.True(ai.position.x < -2, "P1 at " + ai.position);
	}

	[Fact]
	public void PuckIsCappedAndSoundsAndSparksByImpact()
	{
		Match("1 Player");
		GameObject puck = GameObject.Find("Puck");
		// A shot at 40 units per second is cut to 32 after one frame.
		Shoot(-3, 0, 0, 40);
		Run("frames 1");
		Assert.Equal(32, puck.GetComponent<Rigidbody2D>().velocity.y, 2);
		// A slow upward shot near the top edge bounces within 5 frames: y velocity goes from 4 to
		// -4, the wall sound plays at half volume and 10 sparks are emitted.
		Shoot(-3, 4.3f, 0, 4);
		ParticleSystem sparks = puck.GetComponent<PuckParticleController>()._particleSystem;
		Run("frames 5");
		Assert.True(Printed.Contains("sound Wall volume 0.50"), Printed);
		Assert.Equal(-4, puck.GetComponent<Rigidbody2D>().velocity.y, 2);
		Assert.Equal(10, sparks.particleCount);
		// Driving the puck into player 1's paddle at speed 10 gives a full-volume paddle sound.
		Shoot(-4.5f, 0, -10, 0);
		Run("frames 10");
		Assert.Contains("sound Paddle volume 1.00", Printed);
	}

	[Fact]
	public void GoalSpinsTheLightsGrowsTheScoreAndDropsOnTheConcedingSide()
	{
		Match("1 Player");
		Goal goal = Get<Goal>("P2 Goal");
		// A fast shot into player 2's goal plays the goal sound within 10 frames and switches on
		// and turns the top light.
		Shoot(8, 0, 20, 0);
		Run("frames 10");
		Assert.True(Printed.Contains("sound Goal volume 1.00"), Printed);
		Assert.True(goal.LightTop.enabled);
		Assert.NotEqual(Quaternion.identity, goal.LightTop.transform.rotation);
		Run("frames 15");
		// At frame 25 the first Label is drawn larger than 110, and at 55 the score reads 1|0 with
		// the light still on.
		Assert.True(GUI.Drawn.First(c => c.kind == "Label").fontSize > 110);
		Run("frames 30");
		Assert.Equal("1|0", Drawn("Label"));
		Assert.True(goal.LightTop.enabled);
		// By frame 65 the light is off and a new drop has begun on positive x, the side of player
		// 2, who conceded.
		Run("frames 10");
		Assert.False(goal.LightTop.enabled);
		Assert.Equal(GameController.States.DROPPING, Get<GameController>("GameController").State);
		Assert.True(GameObject.Find("Puck").transform.position.x > 0);
	}

	/// <summary>
	/// Scores once per loop, from x 8 moving right when direction is 1 or from -8 moving left when
	/// it is -1; 95 frames covers the celebration and the next drop.
	/// </summary>
	void Score(int times, float direction)
	{
		for (int i = 0; i < times; i++)
		{
			Shoot(8 * direction, 0, 20 * direction, 0);
			Run("frames 95");
		}
	}

	[Fact]
	public void VictoryAtWinAtShowsTheWinnersScreenAndRematchOrQuit()
	{
		// With three goals to win, three player 1 goals bring up Victory showing 3 against 0, the
		// P1 segment in blue and the state GAMEOVER.
		HockeyPrefs.GoalsToWin = 3;
		Match("1 Player");
		Score(3, 1);
		VictoryController vc = Get<VictoryController>("Victory(Clone)");
		Assert.Equal("Player 1 Wins", vc.PlayerRenderers[0].sprite.name);
		Assert.Equal("3", vc.P1SegmentRenderer.sprite.name);
		Assert.Equal("0", vc.P2SegmentRenderer.sprite.name);
		Assert.Equal(new Color(0, 0, 1), vc.P1SegmentRenderer.color);
		Assert.Equal(GameController.States.GAMEOVER, Get<GameController>("GameController").State);
		// Clicking world point (-3, -3) reloads the same scene as a rematch with the score back at
		// 0|0.
		Run("click " + At(-3, -3), "frames 95");
		Assert.Equal("1 Player", Application.loadedLevelName);
		Assert.Equal("0|0", Drawn("Label"));

		// Two player 1 goals then three computer goals end the rematch on the AI victory screen,
		// showing the 2 and red colouring.
		Score(2, 1);
		Score(3, -1);
		vc = Get<VictoryController>("AIVictory(Clone)");
		Assert.Equal("Computer Wins", vc.PlayerRenderers[0].sprite.name);
		Assert.Equal(new Color(1, 0, 0), vc.ColoredSprites[0].color);
		Assert.Equal("2", vc.P1SegmentRenderer.sprite.name);
		// On that screen, world point (3, -3) leaves for the Menu.
		Run("click " + At(3, -3));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTimeAndOffersContinueQuitSoundAndVolume()
	{
		Match("1 Player");
		// The puck is moving before the pause, so an unchanged position over 30 paused frames
		// shows time is frozen and a changed one after Continue shows it resumed.
		Shoot(-3, 0, 5, 0);
		Run("key Escape", "frames 30");
		Assert.Equal("Continue|Quit|Sound: On", Drawn("Button"));
		Assert.Equal(0, Time.timeScale);
		Vector3 at = GameObject.Find("Puck").transform.position;
		Run("tap Sound", "frames 30");
		Assert.True(HockeyPrefs.Muted);
		Assert.Equal(at, GameObject.Find("Puck").transform.position);
		Run("tap Continue", "frames 30");
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(at, GameObject.Find("Puck").transform.position);
		// One frame after Escape the pause menu is drawn, so Quit can be tapped.
		Run("key Escape", "frames 1", "tap Quit");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void AttractPlaysAIAgainstAIChangesThemeAtADropAfterThirtySecondsAndATapLeaves()
	{
		// Attract starts on Random; after 1800 frames and a goal, the next drop switches the theme
		// to Neon and the table top sprite follows.
		Match("Attract");
		Assert.Equal("Random", HockeyPrefs.Theme);
		Run("frames 1800");
		Shoot(6, 0, 20, 0);
		Run("frames 70");
		Assert.Equal("Neon", HockeyPrefs.Theme);
		Assert.Equal("Neon Table Top", Get<SpriteRenderer>("Table Top").sprite.name);
		// Any click leaves Attract for the Menu.
		Run("click 100 100");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PuckTestMovesThePuckAtSpeedWithTheCameraAndBackReturns()
	{
		// After 60 frames the puck is near (3, 1), visible, with the main camera 10 units behind
		// it on z.
		Start("Puck Test");
		Run("frames 60");
		Vector3 puck = GameObject.Find("Puck").transform.position;
		Assert.Equal(3, puck.x, 1);
		Assert.Equal(1, puck.y, 1);
		Assert.True(Get<Renderer>("Puck").enabled);
		Assert.Equal(puck - new Vector3(0, 0, 10), Camera.main.transform.position);
		Run("tap Back");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void GameLightKeepsTurningTowardsThePuck()
	{
		Match("1 Player");
		Transform light = GameObject.Find("Game Light").transform;
		// For a puck on either side, one frame is enough for the light's z axis to point at the
		// puck within 0.01.
		foreach (float x in new[] { -5f, 5f })
		{
			Shoot(x, 2, 0, 0);
			Run("frames 1");
			Vector3 towards = (GameObject.Find("Puck").transform.position - light.position).normalized;
			Assert.True(Vector3.Scale(light.rotation * new Vector3(0, 0, 1) - towards, Vector3.one).magnitude < 0.01f);
		}
	}
}
