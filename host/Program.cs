// The start: does the engine's part for the scripts. It loads the scene, runs the frame loop at a
// set rate (60 frames a second unless told) and feeds device input from commands, one a line, read
// from standard input or from a file named on the command line.
// Usage: VRMT.Host [--mode VR|ScreenAndMouse|None] [commands.txt]
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static float Step = 1f / 60f;
	static bool loaded;
	static IOModeShortcut mode = IOModeShortcut.ScreenAndMouse;
	static Leap.Hand[] leapHands = new Leap.Hand[2];

	static int Main(string[] args)
	{
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--mode")
			{
				if (!Enum.TryParse(args[++i], true, out mode) || !Enum.IsDefined(typeof(IOModeShortcut), mode))
				{
					Console.WriteLine("Host: unknown mode " + args[i] + "; the modes are VR, ScreenAndMouse, None");
					return 1;
				}
			}
			else
				input = new StreamReader(args[i]);
		}
		Scene.ProjectSettings();

		string line;
		while ((line = input.ReadLine()) != null && !Application.quitRequested)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			try
			{
				if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
					break;
			}
			catch (Exception e)
			{
				Console.WriteLine("Host: " + e.Message);
			}
		}
		Load();
		EngineHost.Quit();
		Console.WriteLine("Host: quit");
		return 0;
	}

	static void Load()
	{
		if (loaded)
			return;
		loaded = true;
		EngineHost.LoadScene(() => Scene.Build(mode));
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Application.quitRequested; i++)
			EngineHost.Step(Step);
	}

	/// <summary>Runs one command; false ends the program.</summary>
	static bool Run(string[] c)
	{
		string cmd = c[0].ToLowerInvariant();
		// Devices plugged in before the start are found by the scene's start-up checks.
		if (cmd == "hydra" && c[1] == "connect" || cmd == "gamepad" && c[1] == "connect")
		{
			if (loaded)
				Console.WriteLine("Host: connect before the scene loads");
			else if (cmd == "hydra")
				SixenseInput.Connect();
			else
				Input.joystickNames.Add("Controller (Xbox 360 Wireless Receiver for Windows)");
			return true;
		}
		Load();
		switch (cmd)
		{
			case "frames": Frames(int.Parse(c[1])); break;
			case "wait": Frames((int)Math.Round(F(c[1]) / Step)); break;
			case "fps": Step = 1f / F(c[1]); break;
			case "key": Input.SetKey(c[1], true); Frames(1); Input.SetKey(c[1], false); Frames(1); break;
			case "keydown": Input.SetKey(c[1], true); break;
			case "keyup": Input.SetKey(c[1], false); break;
			case "mouse": Input.SetMouseButton(int.Parse(c[1]), c[2] == "down"); break;
			case "mousemove": Input.SetAxis("Mouse X", F(c[1])); Input.SetAxis("Mouse Y", F(c[2])); break;
			case "button": Input.SetButton(c[1], c[2] == "down"); break;
			case "click":
				Input.SetMousePosition(Camera.main.WorldToScreenPoint(Target(c, 1)));
				// Down for a frame, then a pause as long as a hand takes between two clicks.
				Input.SetMouseButton(0, true); Frames(1);
				Input.SetMouseButton(0, false); Frames(8);
				break;
			case "aim":
				Transform cam = Camera.main.transform;
				cam.rotation = Quaternion.LookRotation(Target(c, 1) - cam.position);
				break;
			case "hydra": Hydra(c); break;
			case "leap": Leap(c); break;
			case "head": OVRManager.display.SetHeadPose(new Vector3(F(c[1]), F(c[2]), F(c[3])), c.Length > 4 ? Quaternion.Euler(F(c[4]), F(c[5]), F(c[6])) : Quaternion.identity); break;
			case "gamepad": Input.SetButton("Gamepad " + c[2], c[1] == "press"); break;
			case "print": Print(c.Length > 1 ? Find(string.Join(" ", c, 1, c.Length - 1)) : null); break;
			case "status": Status(); break;
			case "quit": return false;
			default: Console.WriteLine("Host: unknown command " + cmd); break;
		}
		return true;
	}

	static void Hydra(string[] c)
	{
		SixenseInput.Controller ctrl = SixenseInput.GetController(c[1] == "left" ? SixenseHands.LEFT : SixenseHands.RIGHT);
		switch (c[2])
		{
			case "pose":
				// Given in world space; the hands hang under the Hydra root.
				Transform root = Scene.HydraRoot;
				int n = TargetLength(c, 3);
				Quaternion rot = c.Length > 3 + n ? Quaternion.Euler(F(c[3 + n]), F(c[4 + n]), F(c[5 + n])) : Quaternion.identity;
				ctrl.SetPose(Local(root, Target(c, 3) - root.position), Quaternion.Inverse(root.rotation) * rot);
				break;
			case "trigger": ctrl.SetTrigger(F(c[3])); break;
			case "joystick": ctrl.SetJoystick(F(c[3]), F(c[4])); break;
			case "press": ctrl.SetButton((SixenseButtons)Enum.Parse(typeof(SixenseButtons), c[3], true), true); break;
			case "release": ctrl.SetButton((SixenseButtons)Enum.Parse(typeof(SixenseButtons), c[3], true), false); break;
		}
	}

	static void Leap(string[] c)
	{
		int side = c[2] == "left" ? 0 : 1;
		HandController controller = HandController.main;
		switch (c[1])
		{
			case "add": controller.SetHand(side == 0, leapHands[side] = new Leap.Hand()); break;
			case "remove": controller.RemoveHand(side == 0); break;
			case "fist": leapHands[side].SphereRadius = 40; break;
			case "open": leapHands[side].SphereRadius = 100; break;
			case "move":
				// Given in world space; the hand reports its palm relative to the controller.
				Leap.Hand hand = leapHands[side];
				Transform t = controller.transform;
				int n = TargetLength(c, 3);
				hand.PalmPosition = Local(t, Target(c, 3) - t.position);
				if (c.Length > 3 + n)
					hand.PalmNormal = Local(t, new Vector3(F(c[3 + n]), F(c[4 + n]), F(c[5 + n])));
				break;
		}
	}

	/// <summary>A world-space direction turned into the transform's own axes.</summary>
	static Vector3 Local(Transform t, Vector3 world)
	{
		return Quaternion.Inverse(t.rotation) * world;
	}

	/// <summary>A point: three numbers, or the name of an object (the longest run of words that names one).</summary>
	static Vector3 Target(string[] c, int at)
	{
		float x;
		if (float.TryParse(c[at], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			return new Vector3(x, F(c[at + 1]), F(c[at + 2]));
		return Find(string.Join(" ", c, at, TargetLength(c, at))).transform.position;
	}

	static int TargetLength(string[] c, int at)
	{
		float x;
		if (float.TryParse(c[at], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			return 3;
		for (int n = c.Length - at; n > 1; n--)
			if (TryFind(string.Join(" ", c, at, n)) != null)
				return n;
		return 1;
	}

	/// <summary>An object by name, or by a path of names split by '/'.</summary>
	static GameObject Find(string path)
	{
		GameObject go = TryFind(path);
		if (go == null)
			throw new ArgumentException("no object " + path);
		return go;
	}

	static GameObject TryFind(string path)
	{
		string[] names = path.Split('/');
		GameObject go = EngineHost.Find(names[0]);
		for (int i = 1; go != null && i < names.Length; i++)
		{
			Transform child = go.transform.FindChild(names[i]);
			go = child ? child.gameObject : null;
		}
		return go;
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>The stand-in for the picture: active objects with their positions and what they show.</summary>
	static void Print(GameObject from)
	{
		if (from != null)
		{
			Print(from.transform, 0);
			return;
		}
		foreach (GameObject go in EngineHost.AllObjects)
			if (go.transform.parent == null)
				Print(go.transform, 0);
	}

	static void Print(Transform t, int depth)
	{
		if (!t.gameObject.activeSelf)
			return;
		var line = new StringBuilder();
		line.Append(' ', depth * 2).Append(t.name).Append(' ').Append(V(t.position));
		if (t.localScale != Vector3.one)
			line.Append(" scale ").Append(V(t.localScale));
		Text text = t.GetComponent<Text>();
		if (text)
			line.Append(" text \"").Append(text.text.Replace("\n", "\\n")).Append(text.enabled ? "\"" : "\" hidden");
		AudioSource audio = t.GetComponent<AudioSource>();
		if (audio && audio.isPlaying)
			line.Append(" playing volume ").Append(audio.volume.ToString("0.00", CultureInfo.InvariantCulture));
		Renderer renderer = t.GetComponent<Renderer>();
		if (renderer && renderer.sharedMaterial)
			line.Append(renderer.enabled ? " material " : " hidden material ").Append(renderer.sharedMaterial.name);
		CurveObject curve = t.GetComponent<CurveObject>();
		if (curve && curve.curvePath.Length > 0)
			line.Append(" path ").Append(string.Join(" ", Array.ConvertAll(curve.curvePath, V)));
		LineRenderer ray = t.GetComponent<LineRenderer>();
		if (ray && ray.positionCount > 1)
			line.Append(" line ").Append(V(ray.GetPosition(0))).Append(" to ").Append(V(ray.GetPosition(ray.positionCount - 1)));
		if (Mathf.Abs(t.rotation.w) < 0.99999f)
			line.Append(" rotation ").Append(V(t.rotation.eulerAngles));
		Console.WriteLine(line);
		foreach (Transform child in t)
			Print(child, depth + 1);
	}

	static string V(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
	}

	static void Status()
	{
		Transform player = VRMT_Player.playerTransform;
		Console.WriteLine("Status: player " + V(player.position) + " yaw " + player.rotation.eulerAngles.y.ToString("0.0", CultureInfo.InvariantCulture) + (VRMT_Player.Flying ? " flying" : " walking"));
		Console.WriteLine("Status: cursor " + (Screen.showCursor ? "shown" : "hidden") + (Screen.lockCursor ? " locked" : ""));
		Console.WriteLine("Status: skybox " + (RenderSettings.skybox ? RenderSettings.skybox.name : "none"));
		Console.WriteLine("Status: hands " + (VRMT_Player.me.handsMaterial.mainTexture ? VRMT_Player.me.handsMaterial.mainTexture.name : "none"));
		Console.WriteLine("Status: artpack " + VRMT_Artpack.ActiveArtpack.name + ", shadows " + VRMT_GraphicsSettings.ShadowSetting + ", snap " + VRMT_Snapping.SnapToGrid + ", leap " + VRMT_LeapInput.leapDoMethod);
		foreach (VRMT_Interface face in VRMT_Interface.allInterfaces)
			Console.WriteLine("Status: " + face.name + " tool " + face.selectedToolIdx + " prop " + face.selectedPropIdx);
	}
}
