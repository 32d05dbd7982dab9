// Stand-in for the Unity engine, not the engine: the scene, its frames, objects, assets and saved
// preferences, as far as the game's scripts use them. No rendering, physics, sound or input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using GooglePlayGames;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		public static void Destroy (Object o) { Destroy (o, 0); }

		public static void Destroy (Object o, float t) { Host.destroys.Add ((o, Time.time + t)); }

		/// <summary>Copies a GameObject with its components and children into the scene; references
		/// inside the copy point at the copy's own parts.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Copy ((GameObject)original, map);
			foreach (Component c in map.Values.OfType<Component> ())
				foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object own))
						f.SetValue (c, own);
			copy.transform.parentTransform = null;
			copy.transform.position = position;
			return copy;
		}

		static GameObject Copy (GameObject g, Dictionary<Object, Object> map)
		{
			var copy = (GameObject)g.MemberwiseClone ();
			map[g] = copy;
			copy.components = new List<Component> ();
			foreach (Component c in g.components) {
				var k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				if (k is MonoBehaviour m) m.started = false;
				map[c] = k;
				copy.components.Add (k);
			}
			copy.transform.children = g.transform.children.Select (t => Copy (t.gameObject, map).transform).ToList ();
			Host.objects.Add (copy);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) { activeSelf = value; }

		/// <summary>A Transform or RectTransform takes the place of the object's transform, so UI
		/// objects are given their RectTransform first.</summary>
		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			if (c is Transform && components.Count > 0) components[0] = c; else components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour> ()) Host.Call (m, methodName, value);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Host.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	/// <summary>Position without rotation: the world position is the parent's plus localPosition.</summary>
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation { get { return Quaternion.identity; } }
		public Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		/// <summary>Setting the parent keeps the world position, as in the engine.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
			}
		}

		public Transform FindChild (string childName) { return children.FirstOrDefault (c => c.gameObject.name == childName); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Application
	{
		/// <summary>The folder named by DR_DATA_PATH, else DR in the user's local application data.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("DR_DATA_PATH") ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "DR");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		/// <summary>Where the files shipped with the game lie: beside the program.</summary>
		public static string streamingAssetsPath { get { return AppContext.BaseDirectory; } }

		public static void LoadLevel (int index) { Host.levelToLoad = index; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		/// <summary>For the host: keeps an asset under a path, out of the scene.</summary>
		public static void Add (string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject g) Host.Prefab (g);
		}

		public static Object Load (string path, Type systemTypeInstance)
		{
			return assets.TryGetValue (path, out Object o) && systemTypeInstance.IsInstanceOfType (o) ? o : null;
		}
	}

	/// <summary>Values last across runs once Save is called, in a file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;

		static string file { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values {
			get { return values ??= File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : new Dictionary<string, string> (); }
		}

		static string Get (string key) { return Values.TryGetValue (key, out string v) ? v : null; }

		public static int GetInt (string key) { return int.Parse (Get (key) ?? "0"); }
		public static float GetFloat (string key) { return float.Parse (Get (key) ?? "0", CultureInfo.InvariantCulture); }
		public static string GetString (string key) { return Get (key) ?? ""; }
		public static void SetInt (string key, int value) { Values[key] = value.ToString (CultureInfo.InvariantCulture); }
		public static void SetFloat (string key, float value) { Values[key] = value.ToString (CultureInfo.InvariantCulture); }
		public static void SetString (string key, string value) { Values[key] = value; }
		public static void Save () { File.WriteAllText (file, JsonSerializer.Serialize (Values)); }
	}

	/// <summary>Not part of the engine's API: what the program that plays the engine uses to register
	/// and load the scenes, keep prefabs and run the frames.</summary>
	public static class Host
	{
		public static readonly List<Action> scenes = new List<Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)> ();
		internal static int? levelToLoad;

		/// <summary>A fresh start of the player, as a new process would make.</summary>
		public static void Reset ()
		{
			scenes.Clear ();
			objects.Clear ();
			destroys.Clear ();
			Resources.assets.Clear ();
			levelToLoad = null;
			Time.time = 0;
			Time.timeScale = 1;
			PlayerPrefs.values = null;
			((PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser).authenticated = false;
		}

		public static void Load (int scene)
		{
			objects.ForEach (Kill);
			objects.Clear ();
			scenes[scene] ();
		}

		/// <summary>Takes an object and its children out of the scene, to be instantiated later.</summary>
		public static GameObject Prefab (GameObject g)
		{
			objects.Remove (g);
			foreach (Transform t in g.transform.children) Prefab (t.gameObject);
			return g;
		}

		/// <summary>Start once before an enabled script's first Update, then Update, on active objects;
		/// then the destroys that are due and the scene asked for by LoadLevel.</summary>
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<MonoBehaviour> ()).Where (m => m.enabled).ToList ();
			foreach (MonoBehaviour m in scripts.Where (m => !m.started).ToList ()) {
				m.started = true;
				Call (m, "Start");
			}
			foreach (MonoBehaviour m in scripts.Where (m => m.gameObject.activeInHierarchy)) Call (m, "Update");
			foreach (var d in destroys.Where (d => d.time <= Time.time).ToList ()) {
				destroys.Remove (d);
				if (d.obj is GameObject g) g.transform.parent = null;
				Kill (d.obj);
			}
			objects.RemoveAll (o => o.destroyed);
			if (levelToLoad is int level) {
				levelToLoad = null;
				Load (level);
			}
		}

		static void Kill (Object o)
		{
			o.destroyed = true;
			if (o is GameObject g) {
				g.components.ForEach (c => c.destroyed = true);
				g.transform.children.ForEach (t => Kill (t.gameObject));
			}
		}

		/// <summary>Calls a script's method by name; an exception in it is printed and the frame goes on.</summary>
		public static void Call (object script, string methodName, params object[] args)
		{
			MethodInfo method = script.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				method?.Invoke (script, args.Take (method.GetParameters ().Length).ToArray ());
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException);
			}
		}
	}
}
