// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, MonoBehaviour
// and the plain components the scripts touch. Unity itself can't be had; this is a plain
// replacement that lets the scripts run in the frame loop of Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		internal Object Copy() => (Object)MemberwiseClone();

		/// <summary>Copies the object, its children and its components with their field values.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject or Component can be copied here; any other Object throws on the
			// cast, whereas Unity also instantiates assets such as materials.
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<MonoBehaviour>().ToList())
				Engine.Wake(c);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { active = source.active, tag = source.tag, layer = source.layer };
			map[source] = copy;
			copy.components.Clear();
			foreach (var component in source.components)
			{
				var c = (Component)component.Copy();
				c.gameObject = copy;
				if (c is Transform t)
				{
					t.children = new List<Transform>();
					t.parentTransform = null;
				}
				if (c is MonoBehaviour b)
					b.started = false;
				copy.components.Add(c);
				map[component] = c;
			}
			foreach (var child in source.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

		public static void DontDestroyOnLoad(Object obj)
		{
			// A component passed in is ignored in this stub, whereas Unity keeps the component's
			// whole GameObject across loads.
			if (obj is GameObject go)
				go.keepOnLoad = true;
		}

		/// <summary>Every live component of that type.</summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.objects.Where(Engine.Live).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		/// <summary>Host side: a prefab stays out of the loop, the finds and physics; its clones are live.</summary>
		public bool prefab;
		public bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		/// <summary>Host side: makes a prefab.</summary>
		public GameObject(string name, bool prefab) : this(name) { this.prefab = prefab; }

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
				Engine.Wake(b);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

		/// <summary>A "/"-rooted path names a root object and then its children; a plain name, any object.</summary>
		public static GameObject Find(string name)
		{
			// A name with "/" inside but not at the start is matched whole against object names
			// here, whereas Unity treats it as a path down the hierarchy.
			if (!name.StartsWith("/"))
				return Engine.objects.FirstOrDefault(o => Engine.Live(o) && o.name == name);
			var parts = name.Substring(1).Split('/');
			var root = Engine.objects.FirstOrDefault(o => Engine.Live(o) && o.transform.parent == null && o.name == parts[0]);
			if (root == null)
				return null;
			var found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
			return found ? found.gameObject : null;
		}

		/// <summary>
		/// A tag that no object has gives null in this stub, and so does one that is not defined,
		/// where Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => Engine.Live(o) && o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Renderer renderer => gameObject.renderer;
		public Camera camera => gameObject.camera;
		public AudioSource audio => gameObject.audio;
		public GUITexture guiTexture => gameObject.guiTexture;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartRoutine(this, routine);

		/// <summary>
		/// Writes to standard output in this stub, unlike Unity, where print goes to the Debug log.
		/// </summary>
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 local;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition { get => local; set => local = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }

		public Vector3 position
		{
			get => parentTransform == null ? local : parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, local) + parentTransform.position;
			set
			{
				if (parentTransform == null)
					local = value;
				else
				{
					var s = parentTransform.lossyScale;
					local = Vector3.Scale(new Vector3(1 / s.x, 1 / s.y, 1 / s.z), Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position));
				}
			}
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
			set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent { get => parentTransform; set => SetParent(value, true); }

		/// <summary>Host side: with keepWorld false the local values stay.</summary>
		public void SetParent(Transform value, bool keepWorld)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			if (keepWorld)
			{
				position = p;
				rotation = r;
			}
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Transform Find(string path)
		{
			if (path.StartsWith("/"))
			{
				var go = GameObject.Find(path);
				return go ? go.transform : null;
			}
			Transform t = this;
			foreach (var part in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed)) == null)
					return null;
			return t;
		}

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			if (d.magnitude == 0)
				return;
			float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI);
			rotation = Quaternion.Euler(pitch, yaw, 0);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public bool freezeRotation;
		public bool isKinematic;

		/// <summary>The force, turned by the body's rotation, over its mass for one step.</summary>
		public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force / mass * Time.deltaTime;
	}

	/// <summary>An axis-aligned box of its transform's lossyScale.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main { get { var go = GameObject.FindWithTag("MainCamera"); return go ? go.camera : null; } }

		/// <summary>From the camera through that pixel of its viewport (rect), with a 60° vertical view.</summary>
		public Ray ScreenPointToRay(Vector3 pixel)
		{
			float tan = (float)Math.Tan(Math.PI / 6), width = rect.width * Screen.width, height = rect.height * Screen.height;
			var local = new Vector3(((pixel.x - rect.x * Screen.width) / width * 2 - 1) * tan * width / height, ((pixel.y - rect.y * Screen.height) / height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class Light : Behaviour { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.white;
	}

	public class Material : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		readonly int width;

		public Texture2D(int width, int height)
		{
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		/// <summary>
		/// Does nothing in this stub; in Unity, Apply uploads the set pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class GUISkin : Object { }

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is ignored here; Unity uses it to place the script in the Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}
}
