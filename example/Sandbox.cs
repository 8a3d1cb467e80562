// The start: does the engine's part for the particle sandbox on the stand-in of stubs/UnityEngine.
// It registers the scenes, loads the first, then applies typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Sandbox
{
	public static void Main()
	{
		Start();
		string line;
		// Reads until the end of input and applies one command per line; no frames pass unless a
		// command runs them.
		while ((line = Console.ReadLine()) != null)
			Command(line, Console.Out);
		// After the last command the screen is printed once more, so the final state of a run
		// appears even if the input never asks for it.
		Command("screen", Console.Out);
	}

	/// <summary>Registers the scenes in build order and loads scene 0.</summary>
	public static void Start()
	{
		// Build order is list order, so index 0, the splash, is what LoadLevel(0) picks; the two
		// later names share Build, so loading either builds the same scene.
		Engine.Scenes.Add(("Splash", () => new GameObject("Splash").AddComponent(typeof(SplashScreen))));
		Engine.Scenes.Add(("SolarSystemSim", Build));
		Engine.Scenes.Add(("Galaxy", Build));
		Application.LoadLevel(0);
		// LoadLevel only queues the load, and the engine builds the scene at the end of a frame,
		// so this one frame is needed before commands are read.
		Engine.Frames(1);
	}

	static GameObject Make(string name, Vector3 position, float scale, params Type[] components) => Make(new GameObject(name), position, scale, components);

	/// <summary>
	/// This overload takes an object that was already made, as Dust and Commet are made with a
	/// second constructor argument; components are added in the order given.
	/// </summary>
	static GameObject Make(GameObject go, Vector3 position, float scale, params Type[] components)
	{
		go.transform.position = position;
		go.transform.localScale = Vector3.one * scale;
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>The sandbox scene: what the scripts look up or are handed.</summary>
	static void Build()
	{
		RenderSettings.skybox = new Material { name = "Skybox" };
		RenderSettings.haloStrength = 0.5f;
		var sun = Make("Sun", Vector3.zero, 20, typeof(Rigidbody), typeof(Collider), typeof(Magnetic), typeof(CometDestroyerExceptPlane));
		// Magnetic adds 0.0001·mass/distance² per second to other bodies: with this mass that is
		// 10000/d², so a body 100 away gains 1 unit/s², or 0.02 per 0.02-second frame. Being
		// kinematic, the sun is never moved by the physics step.
		sun.rigidbody.mass = 100000000;
		sun.rigidbody.isKinematic = true;
		// Make already gave the sun a plain collider; this second one is the trigger, and the
		// physics step never pairs a trigger with colliders on its own object.
		sun.AddComponent<Collider>().isTrigger = true;
		// The plane's box, 2000 wide and 0.1 high around the origin, overlaps the sun's trigger
		// box of ±10 on each axis.
		Make("Plane", Vector3.zero, 1, typeof(Collider)).transform.localScale = new Vector3(2000, 0.1f, 2000);
		var root = new GameObject("Root");
		var dust = Make(new GameObject("Dust", true), Vector3.zero, 1, typeof(Rigidbody), typeof(Collider), typeof(Magnetic));
		var commet = Make(new GameObject("Commet", true), Vector3.zero, 2, typeof(Rigidbody), typeof(Collider), typeof(Magnetic));
		foreach (var (name, z) in new[] { ("Creator Far", -300), ("Creator Medium", -200), ("Creator Near", -100) })
		{
			var emiter = Make(name, new Vector3(0, 0, z), 1, typeof(Emiter)).GetComponent<Emiter>();
			(emiter.projectile, emiter.minForce, emiter.maxForce, emiter.minMass, emiter.maxMass) = (dust.rigidbody, 2, 4, 1, 3);
		}
		var server = Make("MyUnityObject", Vector3.zero, 1, typeof(GUIText), typeof(GameServerClient)).GetComponent<GameServerClient>();
		Connect(server, (Environment.GetEnvironmentVariable("GAMESERVER_URL") ?? "http://127.0.0.1:5080/").TrimEnd('/') + "/");
		foreach (var name in new[] { "Main Camera Left", "Main Camera Right" })
		{
			var camera = Make(name, Vector3.zero, 1, typeof(Camera), typeof(AudioSource));
			camera.transform.rotation = Quaternion.Euler(30, 0, 0);
			var orbit = camera.AddComponent<MouseOrbit>();
			(orbit.target, orbit.objSun, orbit.Dust, orbit.Commet, orbit.Root) = (sun.transform, sun.transform, dust.rigidbody, commet.rigidbody, root.transform);
			(orbit.distance, orbit.maxParticles, orbit.minMass, orbit.maxMass) = (200, 100, 0.1f, 0.5f);
			camera.AddComponent<StereoController>();
		}
		GameObject.Find("Main Camera Left").tag = "MainCamera";
		Make("Spot Light", new Vector3(0, 100, 0), 1, typeof(Light), typeof(TorchToggle));
	}

	/// <summary>Points the client at the service's pages under that URL.</summary>
	public static void Connect(GameServerClient server, string url)
	{
		server.CheckCredentials_url = url + "CheckCredentials";
		server.Regestration_url = url + "Register";
		server.UpdateCred_url = url + "UpdateCredentials";
		server.ForgotPassword_url = url + "ForgotPassword";
		server.PostPlayed_url = url + "PostPlayed";
		server.gLeaderBoard_url = url + "GetLeaderBoard";
		server.pLeaderBoard_url = url + "PostLeaderBoard";
		server.Query_url = url + "Query";
	}

	/// <summary>Applies one command through the host's side of the stand-in.</summary>
	public static void Command(string line, TextWriter output)
	{
		// Splitting drops repeated spaces, so rest is the words after the first joined by single
		// spaces: "hold  mouse   0" holds "mouse 0".
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string rest = string.Join(" ", words.Skip(1));
		// A missing or non-numeric argument throws here instead of reaching the default branch.
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			// The count is truncated: "frames 2.9" runs 2 frames.
			case "frames": Engine.Frames((int)Number(1)); break;
			case "hold": Input.Hold(rest); break;
			case "release": Input.Release(rest); break;
			// Hold and Release act from the next frame, so the key reads as pressed down in the
			// first of these two frames and as released in the second.
			case "tap": Input.Hold(rest); Engine.Frames(1); Input.Release(rest); Engine.Frames(1); break;
			// Every word between the command and the last one forms the axis name: "axis Mouse X
			// 0.5" sets "Mouse X" to 0.5.
			case "axis": Input.SetAxis(string.Join(" ", words.Skip(1).SkipLast(1)), Number(words.Length - 1)); break;
			case "mouse": Input.mousePosition = new Vector3(Number(1), Number(2), 0); break;
			// Clicks and slides are only seen by OnGUI in the next frame that runs, so a frames
			// command must follow before they act.
			case "click": GUILayout.Click(rest); break;
			case "slide": GUILayout.Slide((int)Number(1), Number(2)); break;
			// Prints the last frame's labels and buttons, then the name and text of every GUIText
			// object.
			case "screen":
				foreach (var shown in GUILayout.shown)
					output.WriteLine(shown);
				foreach (GUIText text in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
					output.WriteLine(text.name + ": " + text.text);
				break;
			default: output.WriteLine("Unknown command: " + line); break;
		}
	}
}
