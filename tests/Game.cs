using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh: no saved settings, a seeded Random, and the scenes
// registered as the start registers them. It drives the game with the start's own commands.
public abstract class Game : IDisposable
{
	private readonly StringWriter printed = new StringWriter();

	protected Game()
	{
		Console.SetOut(printed);
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
		Scenes.Register();
	}

	public void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.DoesNotContain("Exception", printed.ToString());
	}

	protected string Printed { get { return printed.ToString(); } }

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	protected static void Start(string scene)
	{
		Engine.Load(scene);
		Engine.Frame();
	}

	// Starts a match and lets the first drop finish.
	protected static GameController Match(string scene)
	{
		Start(scene);
		Run("frames 95");
		return Get<GameController>("GameController");
	}

	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static string[] Buttons() { return GUI.Drawn.Where(c => c.kind == "Button").Select(c => c.text).ToArray(); }

	protected static string Drawn(string kind) { return string.Join("|", GUI.Drawn.Where(c => c.kind == kind).Select(c => c.text)); }

	// Puts the puck at x, y with a velocity, as if it had been hit there.
	protected static void Shoot(float x, float y, float vx, float vy)
	{
		GameObject puck = GameObject.Find("Puck");
		puck.transform.position = new Vector3(x, y, 0);
		puck.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
	}

	protected static void Near(float x, float y, Transform t)
	{
		Assert.True(Vector2.Distance(new Vector2(x, y), t.position) < 0.05f, t.name + " at " + t.position);
	}

	// Screen pixels of a world point, through the main camera.
	protected static string At(float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		return FormattableString.Invariant($"{p.x} {p.y}");
	}
}
