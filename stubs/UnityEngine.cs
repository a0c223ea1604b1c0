// Stand-in for the Unity engine: only what the game's scripts and the host call, plus Engine,
// the frame loop that Unity would run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		internal virtual bool gone => destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// In this stub the destroy takes effect at once and removes the object from the scene
		/// list, while Unity destroys at the end of the current frame.
		/// </summary>
		public static void Destroy(Object o) {
			o.destroyed = true;
			if (o is GameObject g) Engine.objects.Remove(g);
		}

		/// <summary>
		/// The rotation is ignored in this stub, whereas Unity applies it to the clone.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var g = new GameObject(original.name + "(Clone)");
			g.transform.position = position;
			foreach (var c in original.components) {
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = g;
				g.components.Add(copy);
			}
			g.components.ForEach(c => c.call("Awake"));
			return g;
		}
	}

	public class Transform {
		public Vector3 position;
	}

	public class GameObject : Object {
		public List<Component> components = new List<Component>();
		public Transform transform = new Transform();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
		}
		public bool activeSelf => active;
		/// <summary>
		/// Only sets the flag in this stub; Unity also calls OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) => active = value;
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			c.call("Awake");
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal override bool gone => destroyed || gameObject.destroyed;
		internal void call(string method) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public class MonoBehaviour : Component {
		class Call { public string method; public float due, every; }
		List<Call> calls;
		internal bool started;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			(calls ??= new List<Call>()).Add(new Call { method = methodName, due = Engine.time + time, every = repeatRate });
		public void CancelInvoke(string methodName) => calls?.RemoveAll(c => c.method == methodName);

		internal void runCalls() {
			foreach (var c in calls?.ToList() ?? new List<Call>()) {
				if (c.due > Engine.time + 1e-4f) continue;
				if (c.every > 0) c.due += c.every; else calls.Remove(c);
				call(c.method);
			}
		}
	}

	// The engine's loop, run by the host: Start once, then Update, on each behaviour of an active
	// object, then the Invokes that fall due.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static float time;

		public static void frame(float seconds, KeyCode? key = null) {
			if (key != null) Input.down.Add(key.Value);
			var live = behaviours();
			foreach (var b in live.Where(b => !b.started)) {
				b.started = true;
				b.call("Start");
			}
			live.ForEach(b => b.call("Update"));
			time += seconds;
			// Taken again: Update may have shown or made objects.
			behaviours().ForEach(b => b.runCalls());
			Input.down.Clear();
		}

		static List<MonoBehaviour> behaviours() =>
			objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		// A new scene: every object of the old one is destroyed.
		public static void clear() => objects.ToList().ForEach(Object.Destroy);
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>
		/// Prints floats in the current culture's default form, for example "(2, -3.5, 0)", while
		/// Unity prints fixed decimals.
		/// </summary>
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public class TextAsset : Object {
		public string text;
	}
	public class Sprite : Object { }
	public class AudioClip : Object { }

	// The speaker: prints what it plays or stops.
	public class AudioSource : Component {
		public void Play() => Console.WriteLine("sound: play " + gameObject.name);
		public void Stop() => Console.WriteLine("sound: stop " + gameObject.name);
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
	}

	public class HideInInspector : Attribute { }

	public static class Resources {
		// A .png is a Sprite named after its path, another file a TextAsset; null where no file is.
		public static Object Load(string path) {
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			// A sprite is named by its whole path here, for example "bg/sky"; Unity names an asset
			// by its file name alone.
			if (file.EndsWith(".png")) return new Sprite { name = path };
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}
		/// <summary>
		/// The type is ignored in this stub, unlike Unity, which returns only an asset of that
		/// type.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) => Load(path);
	}

	public static class JsonUtility {
		public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite);
	}

	// Saved in a key=value file in the working directory, so progress lasts between runs.
	public static class PlayerPrefs {
		const string file = "playerprefs.txt";
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> all => prefs ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) => int.Parse(GetString(key, defaultValue.ToString()));
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
		public static string GetString(string key, string defaultValue = "") => all.GetValueOrDefault(key, defaultValue);
		public static void SetString(string key, string value) {
			all[key] = value;
			save();
		}
		public static void DeleteAll() {
			all.Clear();
			save();
		}
		static void save() => File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
	public class Toggle : Component {
		public bool isOn;
	}
	public class Image : Component {
		public Sprite sprite;
	}
}
