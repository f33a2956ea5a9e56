// The start: the host's part and no more. It builds the scene Unity would load and the prefabs that
// Resources.Load returns (Scene.cs), runs the frame loop and carries out commands, one a line:
// tap, hold, lift, slide, tilt, key, wait, move, message, show, quit. The tests use it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Example
{
	static Vector2 finger;

	// A fresh game on the data folder: the scene is built under an inactive root, then activated, so
	// every Awake and OnEnable runs with its references set; Start runs on the first of two frames.
	// Returns what was printed.
	public static string Start(string dataPath) => Capture(() =>
	{
		Directory.CreateDirectory(dataPath);
		Host.Reset(dataPath);
		AndroidDevice.Reset();
		Scene.Build(Scene.BuildPrefabs()).SetActive(true);
		Host.Frame();
		Host.Frame();
	});

	// The object of that name, the active one first, else an inactive one.
	public static GameObject Find(string name) => GameObject.Find(name) ?? Host.All.FirstOrDefault(g => g.name == name);

	public static T Find<T>(string name) where T : Component => Find(name)?.GetComponent<T>();

	// Runs one command and returns what it printed.
	public static string Do(string command) => Capture(() =>
	{
		try
		{
			Run(command.Trim());
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Host.Print("bad command: " + command);
		}
	});

	static string Capture(Action action)
	{
		TextWriter saved = Host.Out;
		StringWriter log = new StringWriter();
		Host.Out = log;
		try
		{
			action();
		}
		finally
		{
			Host.Out = saved;
		}
		return log.ToString();
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		string rest = line.Substring(w[0].Length).Trim();
		GameObject target = null;
		if (w[0] == "tap" || w[0] == "hold")
		{
			target = GameObject.Find(rest);
			if (target == null)
			{
				Host.Print("no active object " + rest);
				return;
			}
		}
		switch (w[0])
		{
			case "tap":
				Host.Tap(target);
				break;
			case "hold":
				Touch(Camera.main.WorldToScreenPoint(target.transform.position));
				break;
			case "lift":
				Host.LiftAll();
				break;
			case "slide":
				Touch(finger + new Vector2(F(w[1]), 0));
				break;
			case "tilt":
				Host.SetAcceleration(new Vector3(F(w[1]), 0, -1));
				break;
			case "key":
				Host.KeyDown(Enum.Parse<KeyCode>(w[1]));
				break;
			case "wait":
				Host.Run(F(w[1]));
				return;
			case "move":
				PlayerController bike = Find<LevelControl>("Game").player;
				if (bike == null)
				{
					Host.Print("no bike");
					return;
				}
				Transform body = bike.body.transform;
				body.position = new Vector3(F(w[1]), F(w[2]), body.position.z);
				body.rotation = Quaternion.Euler(0, 0, w.Length > 3 ? F(w[3]) : 0);
				Host.Print("bike body at " + body.position + ", " + body.eulerAngles.z + " degrees");
				break;
			case "message":
				if (w[1] == "AVInAppUnity")
				{
					Host.Print("refused: only the store answers AVInAppUnity");
					return;
				}
				Host.SendMessageTo(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
				break;
			case "show":
				Show();
				return;
			case "quit":
				Host.Quit();
				return;
			default:
				Host.Print("unknown command " + w[0]);
				return;
		}
		// Two frames: a physics step (0.02 s) reports new contacts, and what was shown has started.
		Host.Frame();
		Host.Frame();
	}

	static void Touch(Vector2 at)
	{
		finger = at;
		Host.Touch(0, at);
		Host.Print("finger at " + at);
	}

	static IEnumerable<GameObject> Tree(Transform t) =>
		new[] { t.gameObject }.Concat(t.Cast<Transform>().SelectMany(Tree)).Where(g => g.activeInHierarchy);

	static string Label(GameObject g, GameObject screen) =>
		g == screen || g.transform.parent == screen.transform ? g.name : g.transform.parent.name + "/" + g.name;

	static readonly Dictionary<Rigidbody, int> shownTorques = new Dictionary<Rigidbody, int>();

	// The z torque the body received since the previous show.
	static float TorqueSinceShown(Rigidbody body)
	{
		float z = body.torques.Skip(shownTorques.GetValueOrDefault(body)).Sum(t => t.z);
		shownTorques[body] = body.torques.Count;
		return z;
	}

	// Each active screen with its texts, buttons and sprites; then the HUD's numbers, the camera, the
	// torques since the previous show, and the house ad.
	static void Show()
	{
		foreach (GameObject screen in Scene.Screens.Where(s => s != null && s.activeInHierarchy))
		{
			Host.Print("[show] " + screen.name);
			List<GameObject> tree = Tree(screen.transform).ToList();
			foreach (GameObject g in tree)
				if (g.GetComponent<tk2dTextMesh>() is tk2dTextMesh t && t.text.Trim() != "")
					Host.Print("  " + Label(g, screen) + ": " + t.text.Replace("\n", " / "));
			string buttons = string.Join(", ", tree.Where(g => g.GetComponent<tk2dButtonScript>() != null).Select(g => g.name));
			if (buttons != "")
				Host.Print("  buttons: " + buttons);
			string sprites = string.Join(" ", tree.Where(g => g.GetComponent<tk2dButtonScript>() == null)
				.Select(g => g.GetComponent<tk2dBaseSprite>()).Where(s => s != null && s.spriteName != "")
				.Select(s => Label(s.gameObject, screen) + "=" + s.spriteName).Distinct());
			if (sprites != "")
				Host.Print("  sprites: " + sprites);
		}
		HudHandler hud = Find<HudHandler>("Hud");
		if (hud.gameObject.activeInHierarchy)
			Host.Print($"[show] score {hud.scoreText.text}, health {hud.healthBar.ClipRect.width * 100:0}, lives {hud.lifeSprites.Count(l => l.activeSelf)}, bike at {hud.player.body.transform.position}"
				+ $", camera at {Camera.main.transform.position}, wheel torque {TorqueSinceShown(hud.player.frontWheel.rigidbody) + TorqueSinceShown(hud.player.rearWheel.rigidbody):0.##}, body torque {TorqueSinceShown(hud.player.body):0.##}");
		if (Find("HouseAd").GetComponent<MeshRenderer>().enabled)
			Host.Print("[show] house ad");
	}
}
