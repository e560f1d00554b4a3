// A plain stand-in for the Unity engine, which is not rebuilt: only the members that the six scripts and the
// example call, and the engine's own work that they rely on (the frame, Invoke, coroutines, Destroy timers,
// scene loads and saved PlayerPrefs). No renderer, physics or navigation mesh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Makes a bare object keeping only the name with "(Clone)", the tag, position and
		/// rotation; Unity's Instantiate also copies the original's components and children.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.tag = ((GameObject)original).tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Takes only a GameObject and removes it with its children when the timer fires; Unity's
		/// Destroy also accepts a component or an asset.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			Engine.Later(t, ((GameObject)obj).Remove);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public readonly List<Component> components = new List<Component>();
		bool activeState = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeSelf => activeState;
		public bool active => activeInHierarchy;
		public bool activeInHierarchy => activeState && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeState = value;
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// No match gives null here as in Unity, but Unity also throws for a tag that is not
		/// defined, which this stub never does.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

		internal void Remove()
		{
			Engine.scene.Remove(this);
			foreach (Transform child in transform)
			{
				child.gameObject.Remove();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Quaternion rotation;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.GetEnumerator();

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			float degrees = 180 / MathF.PI;
			rotation = Quaternion.Euler(MathF.Atan2(position.y - target.position.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public static void print(object message) => Console.WriteLine(message);
		public void Invoke(string methodName, float time) => Engine.Later(time, Engine.Method<Action>(this, methodName));
		public void StartCoroutine(string methodName) => Step(Engine.Method<Func<IEnumerator>>(this, methodName)());

		static void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Engine.Later(routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => Step(routine));
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	// Holds the turn as Euler angles in degrees, which is all that the scripts and LookAt need.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
	}

	// Saved as key=value lines in the working folder, so progress stays from one run to the next.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs => prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out int value) ? value : defaultValue;

		/// <summary>
		/// Writes the whole file on every call, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or the application quits.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			File.Delete(file);
		}
	}

	public static class Application
	{
		// The host registers a builder for each scene index; LoadLevel runs it at the end of the frame.
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static int loadedLevel;
		internal static int pending = -1;
		public static event Action quitting;

		public static void LoadLevel(int index) => pending = index;
		public static void Quit() => quitting?.Invoke();
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!AudioListener.pause)
			{
				Console.WriteLine("sound: " + clip.name);
			}
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		// Set by the host for one frame.
		public static KeyCode keyDown;
		public static bool GetKeyDown(KeyCode key) => keyDown == key;
	}

	// Run by the frame like a script: each frame its object moves straight toward the destination at its speed.
	public class NavMeshAgent : MonoBehaviour
	{
		float speed = 3.5f;
		Vector3? destination;

		public void SetDestination(Vector3 target) => destination = target;

		void Update()
		{
			if (destination is Vector3 target)
			{
				transform.position = Vector3.Lerp(transform.position, target, speed * Time.deltaTime / MathF.Max((target - transform.position).magnitude, 0.0001f));
			}
		}
	}

	// The engine's frame, which the host plays.
	public static class Engine
	{
		public static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<(double due, Action act)> timers = new List<(double, Action)>();
		static double clock;

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			foreach (MonoBehaviour script in Begin())
			{
				if (script.gameObject.activeInHierarchy)
				{
					Run(Method<Action>(script, "Update"));
				}
			}
			clock += Time.deltaTime;
			foreach ((double due, Action act) timer in timers.Where(t => t.due <= clock).OrderBy(t => t.due).ToList())
			{
				timers.Remove(timer);
				Run(timer.act);
			}
			Input.keyDown = KeyCode.None;
			if (Application.pending >= 0)
			{
				scene.Clear();
				timers.Clear();
				Application.loadedLevel = Application.pending;
				Application.pending = -1;
				Application.scenes[Application.loadedLevel]();
				Begin();
			}
		}

		// Start, once, on each script whose object is active in hierarchy.
		static List<MonoBehaviour> Begin()
		{
			List<MonoBehaviour> live = scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour script in live.Where(s => !s.started))
			{
				script.started = true;
				Run(Method<Action>(script, "Start"));
			}
			return live;
		}

		internal static T Method<T>(object target, string name) where T : Delegate => (T)Delegate.CreateDelegate(typeof(T), target, name, false, false);
		internal static void Later(double seconds, Action act) => timers.Add((clock + seconds, act));

		static void Run(Action act)
		{
			try
			{
				act?.Invoke();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}
