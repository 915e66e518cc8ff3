// Stand-in for Unity (UnityEngine): the object model (objects, game objects, components,
// transforms) and the plain components that the scripts call. Written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		private static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : (object)a == b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Takes effect at the end of the frame.
		public static void Destroy(Object o) { Engine.destroyQueue.Add(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			AddComponent(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only sets the flag, while Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		internal T AddComponent<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() { return AddComponent(new T()); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		// This object and its descendants that are active.
		public Component[] GetComponentsInChildren(Type type)
		{
			return Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}

		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }

		internal IEnumerable<GameObject> Hierarchy()
		{
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));
		}

		// Calls the method on each MonoBehaviour of this object that has it.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, value == null ? new object[0] : new[] { value });
		}

		private static IEnumerable<GameObject> Active() { return Engine.objects.Where(g => g.activeInHierarchy).ToList(); }

		/// <summary>
		/// Matches the whole name only, while Unity's Find also takes a path of names split by
		/// slashes.
		/// </summary>
		public static GameObject Find(string name) { return Active().FirstOrDefault(g => g.name == name); }
		/// <summary>
		/// Any tag gives null when no active object has it, while Unity throws instead when the tag
		/// is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Active().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Active().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
				localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		// Keeps the world position and rotation, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			if ((worldPosition - position).sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string property, Color color) { colors[property] = color; }
	}

	public class Texture2D : Object
	{
		private readonly Color[] pixels;
		private readonly int width;

		public Texture2D(int width, int height) { this.width = width; pixels = new Color[width * height]; }

		/// <summary>
		/// Coordinates off the texture run into the next row or throw here, while Unity clamps or
		/// repeats them by the texture's wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

		internal Color GetPixel(int x, int y) { return pixels[y * width + x]; }

		/// <summary>
		/// Does nothing, while Unity uploads the set pixels to the graphics card here.
		/// </summary>
		public void Apply() { }
	}

	public class Renderer : Component
	{
		private Material ownMaterial;

		public bool enabled = true;
		public string sortingLayerName = "Default";

		// Each renderer gets its own material on first use.
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying = true;
		public int particleCount; // how many it has emitted

		public void Stop() { isPlaying = false; }

		public void Emit(int count) { particleCount += count; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		private Matrix4x4? projection;

		public float orthographicSize = 5;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		// Orthographic, from the size and the screen's aspect.
		public Matrix4x4 projectionMatrix
		{
			get { return projection ?? Matrix4x4.Scale(new Vector3(Screen.height / (orthographicSize * Screen.width), 1 / orthographicSize, 1)); }
			set { projection = value; }
		}

		// Pixels, origin bottom left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			// Uses only the camera's position, not its rotation or scale, unlike Unity, which maps
			// the point through the camera's whole transform.
			Vector3 c = p - transform.position, n = projectionMatrix.MultiplyPoint(c);
			return new Vector3((n.x + 1) / 2 * Screen.width, (n.y + 1) / 2 * Screen.height, c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Matrix4x4 m = projectionMatrix;
			float nx = s.x / Screen.width * 2 - 1, ny = s.y / Screen.height * 2 - 1;
			return transform.position + new Vector3((nx - m[0, 3]) / m[0, 0], (ny - m[1, 3]) / m[1, 1], s.z);
		}
	}
}
