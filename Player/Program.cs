// The start: does the host's part. Loads a scene (default "Menu"), runs a frame, then reads
// commands from standard input, one a line, until it ends. See README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Makes the invariant culture the default, so that vectors, colours and floats turned to
		// text anywhere in the run use a dot for decimals, whatever the machine's settings.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		// The first argument names the scene to start in. One frame runs at once, so Start and the
		// first OnGUI have run before any command and screen has something to list.
		Engine.Load(args.Length > 0 ? args[0] : "Menu");
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (line.Trim() != "") Run(line.Trim());
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	static Vector2 Point(string[] w, int at) { return new Vector2(float.Parse(w[at], CultureInfo.InvariantCulture), float.Parse(w[at + 1], CultureInfo.InvariantCulture)); }

	// Runs one command, as typed.
	public static void Run(string line)
	{
		string[] w = line.Split(' ');
		// This is the whole text after the command word, so names with spaces survive: "load 1
		// Player" gives rest "1 Player". Words are split on single spaces, so a double space gives
		// an empty word and a parse error.
		string rest = line.Substring(w[0].Length).Trim();
		try
		{
			switch (w[0])
			{
			case "frames": Frames(int.Parse(w[1])); break;
			case "mouse": Input.SetPointer(Point(w, 1)); Frames(1); break;
			case "down": Input.SetButton(true); Frames(1); break;
			case "up": Input.SetButton(false); Frames(1); break;
			case "click": Click(Point(w, 1)); break;
			case "tap": Tap(rest); break;
			case "touch": Input.SetTouch(int.Parse(w[1]), Point(w, 2)); Frames(1); break;
			// Two frames: in the first the touch is listed with phase Ended, and in the second
			// Input.NextFrame drops it from the fingers and from touches.
			case "lift": Input.EndTouch(int.Parse(w[1])); Frames(2); break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				Input.SetKey(key, true); Frames(1);
				// The key is pressed in one frame and released in the next, so GetKeyDown is true
				// in the first and GetKeyUp in the second.
				Input.SetKey(key, false); Frames(1);
				break;
			case "load": Engine.Reset(); Engine.Load(rest); Frames(1); break;
			case "screen":
				foreach (GUICall call in GUI.Drawn) Console.WriteLine(call);
				break;
			case "find": Find(rest); break;
			default:
				Console.WriteLine("commands: frames N, mouse X Y, down, up, click X Y, tap TEXT, touch ID X Y, lift ID, key NAME, load SCENE, screen, find NAME");
				break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.WriteLine("? " + line + ": " + e.Message);
		}
	}

	// Ends with one more frame with the button up, so that what the click led to is drawn.
	static void Click(Vector2 at)
	{
		Input.SetPointer(at);
		Input.SetButton(true);
		Frames(1);
		Input.SetButton(false);
		Frames(2);
	}

	// Clicks the middle of the button drawn last frame whose text starts with text.
	static void Tap(string text)
	{
		GUICall button = GUI.Drawn.LastOrDefault(c => c.kind == "Button" && c.text.TrimStart().StartsWith(text, StringComparison.OrdinalIgnoreCase));
		// When no button matches, LastOrDefault gives the default GUICall, whose kind is null.
		if (button.kind == null)
		{
			Console.WriteLine("no button " + text);
			return;
		}
		// GUI rects count y down from the top and mouse positions count up from the bottom. A rect
		// at y 100 and 50 high has its middle 125 from the top, so with a 720-pixel screen the
		// click goes to y 720 - 125 = 595.
		Click(new Vector2(button.rect.x + button.rect.width / 2, Screen.height - (button.rect.y + button.rect.height / 2)));
	}

	static void Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}
		Transform t = go.transform;
		Camera camera = Camera.main;
		Rigidbody2D body = go.GetComponent<Rigidbody2D>();
		// The screen point needs a main camera and the velocity needs a Rigidbody2D, so each is
		// left out without one. Facing is the z axis turned by the object's rotation.
		Console.WriteLine(name + " at " + t.position
			+ (camera != null ? " screen " + (Vector2)camera.WorldToScreenPoint(t.position) : "")
			+ (body != null ? " velocity " + body.velocity : "")
			+ " rotation " + t.rotation + " facing " + t.rotation * new Vector3(0, 0, 1));
		foreach (Renderer r in go.GetComponentsInChildren(typeof(Renderer)))
		{
			SpriteRenderer sr = r as SpriteRenderer;
			Console.WriteLine("  " + r.GetType().Name + " " + r.name + (r.enabled ? " on" : " off")
				+ (sr != null ? " sprite " + (sr.sprite != null ? sr.sprite.name : "none") + " colour " + sr.color : ""));
		}
		foreach (ParticleSystem ps in go.GetComponentsInChildren(typeof(ParticleSystem)))
			Console.WriteLine("  ParticleSystem " + ps.name + " emitted " + ps.particleCount);
		foreach (Light light in go.GetComponentsInChildren(typeof(Light)))
			Console.WriteLine("  Light " + light.name + " intensity " + light.intensity + " colour " + light.color);
	}
}
