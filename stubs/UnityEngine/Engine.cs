// Stand-in for the Unity engine's player loop and its static services (Time, Application, Input,
// GUI, Physics, PlayerPrefs, Screen, RenderSettings). Unity itself can't be had; Engine is the
// host's side: it registers scenes, runs frames deterministically and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static List<(MonoBehaviour owner, IEnumerator routine, Func<bool> ready)> routines = new List<(MonoBehaviour, IEnumerator, Func<bool>)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static object levelToLoad;

		/// <summary>Scene builders in build order.</summary>
		public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();

		/// <summary>Forgets every object, scene, input and setting: a fresh start of the player.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			Scenes.Clear();
			levelToLoad = null;
			Time.Reset();
			Application.Reset();
			Input.Reset();
			GUILayout.Reset();
			Physics.overlaps.Clear();
			RenderSettings.skybox = null;
			RenderSettings.haloStrength = 0;
			Random.source = new System.Random(0);
		}

		/// <summary>Whether an object takes part in the loop: not destroyed, it and its parents active, no prefab.</summary>
		public static bool Live(GameObject o)
		{
			for (var t = o.transform; t != null; t = t.parentTransform)
				if (t.destroyed || !t.gameObject.active || t.gameObject.prefab)
					return false;
			return true;
		}

		/// <summary>Calls the message of that name, private or public, if the script has it.</summary>
		public static void Send(Component target, string message, params object[] args)
		{
			var key = (target.GetType(), message);
			if (!messages.TryGetValue(key, out var method))
			{
				for (var type = target.GetType(); method == null && type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				messages[key] = method;
			}
			if (method?.Invoke(target, args) is IEnumerator routine)
				StartRoutine((MonoBehaviour)target, routine);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!Live(b.gameObject))
				return;
			Send(b, "Awake");
			Send(b, "Main");
		}

		static void Each(string message)
		{
			foreach (var o in objects.ToArray())
				foreach (var c in o.components.ToArray())
					if (c is MonoBehaviour b && b.enabled && !b.destroyed && Live(o))
					{
						if (message == "Start")
						{
							if (b.started)
								continue;
							b.started = true;
						}
						else if (!b.started)
							continue;
						Send(b, message);
					}
		}

		/// <summary>Runs n frames of the player loop.</summary>
		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		static void Frame()
		{
			Time.Advance();
			Each("Start");
			Each("FixedUpdate");
			Physics.Step();
			Each("Update");
			foreach (var r in routines.ToArray())
			{
				routines.Remove(r);
				if (!r.owner.destroyed)
				{
					if (r.ready())
						Step(r.owner, r.routine);
					else
						routines.Add(r);
				}
			}
			Each("LateUpdate");
			GUILayout.Reset();
			Each("OnGUI");
			GUILayout.clicks.Clear();
			GUILayout.slides.Clear();
			foreach (var obj in destroyQueue.ToArray())
				Remove(obj);
			destroyQueue.Clear();
			if (levelToLoad != null)
				LoadNow();
		}

		static void Remove(Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (var c in go.components)
					c.destroyed = true;
				foreach (var child in go.transform.children.ToArray())
					Remove(child.gameObject);
				go.transform.parentTransform?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}

		static void LoadNow()
		{
			int index = levelToLoad is string name ? Scenes.FindIndex(s => s.name == name) : (int)levelToLoad;
			levelToLoad = null;
			if (index < 0 || index >= Scenes.Count)
			{
				Console.Error.WriteLine("Level couldn't be loaded: not in the build order");
				return;
			}
			foreach (var o in objects.ToArray())
				if (!o.keepOnLoad && o.transform.parentTransform == null)
					Remove(o);
			Physics.overlaps.Clear();
			Application.loadedLevelName = Scenes[index].name;
			Scenes[index].build();
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Step(owner, routine);
			return new Coroutine();
		}

		static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext())
				return;
			int frame = Time.frameCount;
			float start = Time.time;
			Func<bool> ready = routine.Current switch
			{
				WaitForSeconds w => () => Time.time - start >= w.seconds - 1e-4f,
				WWW www => () => Time.frameCount > frame && www.Wait(),
				_ => () => Time.frameCount > frame,
			};
			routines.Add((owner, routine, ready));
		}
	}

	public static class Time
	{
		static double clock;
		public static float time => (float)clock;
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int captureFramerate { get; set; }

		internal static void Reset()
		{
			clock = 0;
			deltaTime = 0;
			frameCount = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			captureFramerate = 0;
		}

		/// <summary>1/captureFramerate, else 1/targetFrameRate, else 0.02, times timeScale.</summary>
		internal static void Advance()
		{
			float step = captureFramerate > 0 ? 1f / captureFramerate : Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 0.02f;
			deltaTime = step * timeScale;
			clock += deltaTime;
			frameCount++;
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>The page the player runs in: none here.</summary>
		public static string absoluteURL = "";

		internal static void Reset()
		{
			targetFrameRate = 0;
			loadedLevelName = "";
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.levelToLoad = name;
		public static void LoadLevel(int index) => Engine.levelToLoad = index;

		/// <summary>Writes a blank PNG of that name.</summary>
		public static void CaptureScreenshot(string filename) => System.IO.File.WriteAllBytes(filename, Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));

		/// <summary>
		/// Stands in for the web page: for kongregateUnitySupport.initAPI('object', 'method') it calls that
		/// method on that object with "userId|username|token" from KONGREGATE_USER, as the signed-in page
		/// does; with no such setting it does nothing, as a page without Kongregate.
		/// </summary>
		public static void ExternalEval(string script)
		{
			var call = System.Text.RegularExpressions.Regex.Match(script, @"kongregateUnitySupport\.initAPI\('([^']*)',\s*'([^']*)'\)");
			var user = Environment.GetEnvironmentVariable("KONGREGATE_USER");
			var target = call.Success && user != null ? GameObject.Find(call.Groups[1].Value) : null;
			if (target != null)
				foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToArray())
					Engine.Send(behaviour, call.Groups[2].Value, user);
		}
	}

	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static float haloStrength { get; set; }
	}

	/// <summary>Keys, buttons and mouse buttons ("mouse 0", "mouse 1", "mouse 2") share one set of names.</summary>
	public static class Input
	{
		static readonly Dictionary<string, int> pressed = new Dictionary<string, int>();
		static readonly Dictionary<string, int> released = new Dictionary<string, int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; set; }

		internal static void Reset()
		{
			pressed.Clear();
			released.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}

		/// <summary>Host side: held from the next frame on.</summary>
		public static void Hold(string name)
		{
			if (!pressed.ContainsKey(name))
				pressed[name] = Time.frameCount + 1;
		}

		/// <summary>Host side: released from the next frame on.</summary>
		public static void Release(string name)
		{
			if (pressed.Remove(name))
				released[name] = Time.frameCount + 1;
		}

		public static void SetAxis(string name, float value) => axes[name] = value;

		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
		public static bool GetButton(string name) => pressed.ContainsKey(name);
		public static bool GetButtonDown(string name) => pressed.TryGetValue(name, out var f) && f == Time.frameCount;
		public static bool GetButtonUp(string name) => released.TryGetValue(name, out var f) && f == Time.frameCount;
		public static bool GetKeyDown(string name) => GetButtonDown(name);
		public static bool GetMouseButton(int button) => GetButton("mouse " + button);
		public static bool GetMouseButtonUp(int button) => GetButtonUp("mouse " + button);
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; }
	}

	public class GUILayoutOption { }

	/// <summary>Records each frame's labels and buttons in order: what the screen shows.</summary>
	public static class GUILayout
	{
		/// <summary>Host side: the last frame's labels, and buttons as "[text]".</summary>
		public static readonly List<string> shown = new List<string>();
		internal static readonly HashSet<string> clicks = new HashSet<string>();
		internal static readonly Dictionary<int, float> slides = new Dictionary<int, float>();
		static int sliders;

		internal static void Reset()
		{
			shown.Clear();
			sliders = 0;
		}

		/// <summary>Host side: the button with that text returns true next frame.</summary>
		public static void Click(string text) => clicks.Add(text);

		/// <summary>Host side: the n-th slider of the next frame (from 0) returns that value, clamped.</summary>
		public static void Slide(int n, float value) => slides[n] = value;

		public static void BeginArea(Rect area) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Label(string text, params GUILayoutOption[] options) => shown.Add(text);

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			shown.Add("[" + text + "]");
			return clicks.Contains(text);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) =>
			slides.TryGetValue(sliders++, out var set) ? Mathf.Clamp(set, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue)) : value;
	}

	/// <summary>Plain physics: every collider an axis-aligned box, bodies moved by their velocity.</summary>
	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders() => Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>();

		static (Vector3 min, Vector3 max) Box(Collider c)
		{
			var p = c.transform.position;
			var s = c.transform.lossyScale;
			var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			return (p - half, p + half);
		}

		internal static void Step()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
				if (!body.isKinematic)
					body.transform.position += body.velocity * Time.deltaTime;
			var all = Colliders().ToList();
			foreach (var trigger in all.Where(c => c.isTrigger))
				foreach (var other in all)
				{
					if (other.gameObject == trigger.gameObject || other.isTrigger || !Live(trigger) || !Live(other))
						continue;
					var (a, b) = (Box(trigger), Box(other));
					bool inside = a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
					bool moving = trigger.rigidbody || other.rigidbody;
					if (!inside || !moving)
						overlaps.Remove((trigger, other));
					else if (overlaps.Add((trigger, other)))
						foreach (var c in trigger.gameObject.components.OfType<MonoBehaviour>().ToArray())
							if (c.enabled)
								Engine.Send(c, "OnTriggerEnter", other);
				}
		}

		static bool Live(Collider c) => !c.destroyed && Engine.Live(c.gameObject);

		/// <summary>Where the ray enters the box, or null; a ray starting inside misses it.</summary>
		static float? Enter(Ray ray, Collider c)
		{
			var (min, max) = Box(c);
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return null;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : null;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask = -1) =>
			(from c in Colliders().ToList()
			 where (layerMask & (1 << c.gameObject.layer)) != 0
			 let t = Enter(ray, c)
			 where t <= distance
			 orderby t
			 select new RaycastHit { collider = c, distance = t.Value, point = ray.origin + ray.direction * t.Value }).ToArray();

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) => RaycastAll(new Ray(origin, direction), distance);

		/// <summary>The nearest hit within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask = -1)
		{
			hit = RaycastAll(ray, distance, layerMask).FirstOrDefault();
			return hit.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) => Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end));
	}

	/// <summary>Kept in a plain file, so they outlive the program; its path is a setting (PLAYERPREFS).</summary>
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";

		static Dictionary<string, string> Load() => System.IO.File.Exists(path)
			? System.IO.File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static float GetFloat(string key) => Load().TryGetValue(key, out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0;

		public static void SetFloat(string key, float value)
		{
			var all = Load();
			all[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
			System.IO.File.WriteAllLines(path, all.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
