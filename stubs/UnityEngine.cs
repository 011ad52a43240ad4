// A plain stand-in for the Unity engine: the members the scripts call, and the frame loop. Nothing is drawn, no
// gravity, every collider is a box, a screen point is the world point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public record struct Vector3(float x, float y, float z = 0)
	{
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	}

	public record struct Vector2(float x, float y);

	public enum Color { blue }

	public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed, kept;
		internal virtual bool Gone => destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a?.Gone ?? true) && (b?.Gone ?? true);
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// Takes effect at once, so the object equals null and gets no messages straight away;
		/// Unity delays destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object o) => o.destroyed = true;
		public static void DontDestroyOnLoad(Object o) => o.kept = true;
		public static Object FindObjectOfType(Type type) => Engine.All<Component>().Find(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		public string name, tag;
		public int layer;
		public Transform transform;
		internal List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			Engine.Objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			component.Send("Awake");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public void SendMessage(string method, object value = null) => components.ForEach(c => c.Send(method, value));
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.Find(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal override bool Gone => gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();

		internal void Send(string method, object value = null)
		{
			if (!Gone)
				GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, value == null ? null : new[] { value });
		}
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, localScale = new(1, 1, 1);

		// set on roots only
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + new Vector3(localPosition.x * parent.localScale.x, localPosition.y * parent.localScale.y);
			set => localPosition = value;
		}

		/// <summary>
		/// A missing child throws here, where Unity's Find gives null.
		/// </summary>
		public Transform Find(string name) => Engine.Objects.Find(g => g.transform.parent == this && g.name == name).transform;
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animator : Component
	{
		public List<string> triggers = new();
		public void SetTrigger(string name) => triggers.Add(name);
	}

	public class Rigidbody2D : Component { public Vector2 velocity; }

	public class Collider2D : Component
	{
		public Vector2 size = new(1, 1);
		internal bool Overlaps(Vector2 p, Vector2 other = default) =>
			Math.Abs(p.x - transform.position.x) <= (size.x + other.x) / 2 && Math.Abs(p.y - transform.position.y) <= (size.y + other.y) / 2;
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 p) => Engine.All<Collider2D>().FindAll(c => c.Overlaps(p)).ToArray();

		// tries eleven points along the line
		public static bool Linecast(Vector2 a, Vector2 b, int layerMask) => Enumerable.Range(0, 11).Any(i =>
			OverlapPointAll(new Vector2(a.x + (b.x - a.x) * i / 10, a.y + (b.y - a.y) * i / 10)).Any(c => (layerMask >> c.gameObject.layer & 1) > 0));
	}

	public static class LayerMask
	{
		static Dictionary<string, int> layers = new() { ["Default"] = 0 };
		/// <summary>
		/// An unknown name gets the next free number here; Unity gives -1.
		/// </summary>
		public static int NameToLayer(string name) => layers.TryAdd(name, layers.Count) ? layers.Count - 1 : layers[name];
	}

	public static class Input
	{
		public static Vector3 mousePosition, lastMousePosition;
		public static float GetAxis(string mouseX) => mousePosition.x - lastMousePosition.x;
	}

	public class Camera
	{
		public static Camera main = new();
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static bool isEditor;

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			// Only drops every object not kept; Unity also builds the new scene's objects.
			Engine.Objects.RemoveAll(g => g.destroyed |= !g.kept);
		}
	}

	public record WaitForSeconds(float seconds);

	public static class Engine
	{
		static float time;
		internal static List<GameObject> Objects = new();
		static List<(MonoBehaviour script, IEnumerator routine, float at)> waiting = new();
		static HashSet<object> started = new(), touching = new();

		internal static List<T> All<T>() => Objects.SelectMany(g => g.components.OfType<T>()).ToList();

		internal static void Resume(MonoBehaviour script, IEnumerator routine)
		{
			// Only a yielded WaitForSeconds works here; Unity also takes null and other yields.
			if (!script.Gone && routine.MoveNext())
				waiting.Add((script, routine, time + ((WaitForSeconds)routine.Current).seconds));
		}

		// one frame of 0.02 s
		public static void Step()
		{
			time += 0.02f;
			List<MonoBehaviour> scripts = All<MonoBehaviour>();
			scripts.FindAll(started.Add).ForEach(s => s.Send("Start"));
			scripts.ForEach(s => s.Send("FixedUpdate"));
			foreach (Rigidbody2D body in All<Rigidbody2D>())
				body.transform.position += new Vector3(body.velocity.x * 0.02f, body.velocity.y * 0.02f);
			// Every overlapping pair gets enter messages here, with no Rigidbody2D or trigger flag
			// needed, unlike Unity.
			foreach (Collider2D a in All<Collider2D>())
				All<Collider2D>().ForEach(b => {
					if (!a.Overlaps(b.transform.position, b.size))
						touching.Remove((a, b));
					else if (a != b && touching.Add((a, b)))
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
				});
			scripts.ForEach(s => s.Send("Update"));
			waiting.FindAll(w => w.at <= time).ForEach(w => { waiting.Remove(w); Resume(w.script, w.routine); });
			Input.lastMousePosition = Input.mousePosition;
			Objects.RemoveAll(g => g.destroyed);
		}
	}
}
