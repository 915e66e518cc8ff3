/*
 * Checks rules at the edges of play: HSB to RGB conversion, the spread of random choices across
 * seeds, which input pauses, goals outside play, and paddle and AI physics from set positions.
 * Each scenario places objects directly and runs a few frames, so the asserts depend on those
 * exact counts.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RuleTests : Game
{
	[Fact]
	public void HSBColorTurnsHuesIntoRGB()
	{
		Assert.Equal(new Color(1, 0, 0), new HSBColor(0, 1, 1, 1).ToColor());
		Assert.Equal(new Color(0, 1, 0), new HSBColor(1 / 3f, 1, 1, 1).ToColor());
		Assert.Equal(new Color(0, 0, 1), new HSBColor(2 / 3f, 1, 1, 1).ToColor());
		// Hue 1 wraps to the same red as hue 0. With saturation 0 the hue is ignored and every
		// channel equals the brightness, and alpha passes through.
		Assert.Equal(new Color(1, 0, 0), new HSBColor(1, 1, 1, 1).ToColor());
		Assert.Equal(new Color(0.5f, 1, 1, 0.5f), new HSBColor(0.5f, 0.5f, 1, 0.5f).ToColor());
		Assert.Equal(new Color(0.25f, 0.25f, 0.25f), new HSBColor(0.9f, 0, 0.25f, 1).ToColor());
	}

	[Fact]
	public void RandomThemePicksARealThemeAndTheDropSideVaries()
	{
		HashSet<string> picked = new HashSet<string>();
		HashSet<bool> left = new HashSet<bool>();
		// Twenty seeds must between them pick all three real themes and drop the puck on both
		// sides.
		for (int seed = 0; seed < 20; seed++)
		{
			UnityEngine.Random.InitState(seed);
			Match("1 Player");
			// RightToLeft takes the last Picked line, because Printed keeps every earlier match's
			// output.
			picked.Add(Regex.Match(Printed, "Picked Random (.*)", RegexOptions.RightToLeft).Groups[1].Value.Trim());
			left.Add(GameObject.Find("Puck").transform.position.x < 0);
		}
		Assert.Equal(new HashSet<string> { "Neon", "Wood", "Ice" }, picked);
		Assert.Equal(2, left.Count);

		Start("Menu");
		Assert.Equal("Random Table Top", Get<SpriteRenderer>("Table Top").sprite.name);
	}

	[Fact]
	public void OnlyAGoalInPlayCountsAndEscapeWithATouchDownDoesNotPause()
	{
		GameController gc = Match("1 Player");
		// Escape with a finger down is ignored; once it lifts, Escape pauses.
		Run("touch 1 300 300", "key Escape");
		Assert.Equal(GameController.States.PLAYING, gc.State);
		Run("lift 1", "key Escape");
		Assert.Equal(GameController.States.PAUSED, gc.State);
		// A goal raised while paused must neither score nor sound, even after unpausing and 70
		// frames.
		gc.StartCoroutine(gc.OnGoal(0));
		Run("key Escape", "frames 70");
		Assert.Equal("0|0", Drawn("Label"));
		Assert.DoesNotContain("sound Goal", Printed);
	}

	[Fact]
	public void AIPaddleDoesNotDriveAPuckBehindItIntoItsOwnGoal()
	{
		Match("1 Player");
		// The puck at x 7.5 lies between the AI paddle and its own goal, so the paddle must move
		// more vertically than horizontally, and no goal may follow.
		GameObject.Find("P2 Paddle").transform.position = new Vector3(6, 0.5f, 0);
		Shoot(7.5f, 0, 0, 0);
		Run("frames 2");
		Vector2 v = GameObject.Find("P2 Paddle").GetComponent<Rigidbody2D>().velocity;
		Assert.True(System.Math.Abs(v.y) > System.Math.Abs(v.x), "velocity " + v);
		Run("frames 8");
		Assert.DoesNotContain("sound Goal", Printed);
	}

	[Fact]
	public void APaddlePressingOnAPuckAtRestDrivesItAway()
	{
		Match("2 Player");
		// The mouse paddle pressed onto a resting puck must push it more than 1.2 units clear
		// within 10 frames.
		Shoot(-6, 0, 0, 0);
		Run("frames 1", "mouse " + At(-6, 0), "down", "frames 10");
		Transform puck = GameObject.Find("Puck").transform, paddle = GameObject.Find("P1 Paddle").transform;
		Assert.True(puck.position.x > paddle.position.x + 1.2f, "puck at " + puck.position + ", paddle at " + paddle.position);
	}

	[Fact]
	public void FlippedVictoryScreenMirrorsAndKeepsEachScoreOnItsSide()
	{
		// When flipped, three player 2 goals mirror the victory screen with x scale -1 while each
		// score stays on its own segment; Rematch removes it and the scene reloads after the
		// goals.
		HockeyPrefs.Flip = true;
		HockeyPrefs.GoalsToWin = 3;
		Match("2 Player");
		for (int i = 0; i < 3; i++)
		{
			Shoot(-8, 0, -20, 0);
			Run("frames 95");
		}
		VictoryController vc = Get<VictoryController>("Victory(Clone)");
		Assert.Equal("Player 2 Wins", vc.PlayerRenderers[0].sprite.name);
		Assert.Equal(-1, vc.transform.localScale.x);
		Assert.Equal("0", vc.P2SegmentRenderer.sprite.name);
		Assert.Equal("3", vc.P1SegmentRenderer.sprite.name);
		Assert.Equal(new Color(1, 0, 0), vc.P1SegmentRenderer.color);
		Vector3 rematch = GameObject.Find("Rematch").transform.position;
		Run("click " + At(rematch.x, rematch.y));
		Assert.Null(GameObject.Find("Victory(Clone)"));
		Assert.Contains("scene 2 Player", Printed.Substring(Printed.IndexOf("sound Goal")));
	}
}
