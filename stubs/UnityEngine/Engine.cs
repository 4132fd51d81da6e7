// Stand-in for the Unity player: the frame loop, deferred destruction and scene loading that the host
// drives, and the static services the scripts read (Application, Resources, Time, Input, Screen).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
	/// <summary>
	/// The player loop. A frame: pending Starts, FixedUpdate, Update, LateUpdate on the enabled scripts
	/// of live objects, then the destructions of that frame, then a requested scene load.
	/// </summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string levelToLoad;
		internal static bool quit;
		/// <summary>Unity logs an exception thrown by a message and goes on; a test may rethrow instead.</summary>
		internal static Action<Exception> onException = e => Console.Error.WriteLine(e);

		/// <summary>Destroys every object at once: a new start of the player.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToList()) DestroyNow(go, false);
			objects.Clear();
			toDestroy.Clear();
			levelToLoad = null;
			quit = false;
			Time.time = 0;
			Input.SetFrame(new Touch[0]);
		}

		internal static void Send(Component target, string message)
		{
			Type type = target.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, message)] = method;
			}
			if (method == null) return;
			try
			{
				method.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				onException(e.InnerException);
			}
		}

		internal static void LoadScene(string sceneName)
		{
			foreach (GameObject go in objects.Where(o => o && !o.transform.parent && !o.keepOnLoad).ToList()) DestroyNow(go, true);
			objects.RemoveAll(o => !o);
			scenes[sceneName]();
		}

		internal static void Frame(float step)
		{
			Time.deltaTime = step;
			// FixedUpdate runs once per Frame, with fixedDeltaTime equal to the frame step; Unity
			// runs it on its own fixed timestep, zero or more times per frame.
			Time.fixedDeltaTime = step;
			Time.time += step;
			List<MonoBehaviour> scripts = objects.Where(go => go).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour script in scripts)
			{
				if (script && script.enabled && !script.started)
				{
					script.started = true;
					Send(script, "Start");
				}
			}
			foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
				foreach (MonoBehaviour script in scripts)
					if (script && script.enabled && script.started) Send(script, message);
			while (toDestroy.Count > 0)
			{
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (obj) DestroyNow(obj, true);
			}
			objects.RemoveAll(o => !o);
			if (levelToLoad != null)
			{
				string sceneName = levelToLoad;
				levelToLoad = null;
				LoadScene(sceneName);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj, bool notify)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject, notify);
				foreach (Component component in go.components.ToList()) DestroyNow(component, notify);
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
			}
			else if (obj is Component component)
			{
				if (component is Transform) return;
				if (notify && component is MonoBehaviour && !component.destroyed) Send(component, "OnDestroy");
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
		}
	}

	public static class Application
	{
		/// <summary>
		/// Stays Android unless the host sets it; Unity reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
		/// <summary>
		/// The working folder unless the host sets it, where Unity gives the app a folder of its
		/// own.
		/// </summary>
		public static string persistentDataPath { get; internal set; } = ".";

		/// <summary>The scene is loaded after the current frame.</summary>
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }

		public static void Quit() { Engine.quit = true; }
	}

	/// <summary>Loads from the folder that the host names, as Unity's Assets/Resources.</summary>
	public static class Resources
	{
		internal static string root = "Resources";
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!loaded.TryGetValue(path, out Object asset))
			{
				string folder = Path.Combine(root, Path.GetDirectoryName(path) ?? string.Empty);
				// Takes the first file with that name and any extension, so when several files
				// share a name the type argument does not choose among them as it does in Unity.
				string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				asset = file == null ? null : Read(file);
				if (asset != null) asset.name = Path.GetFileName(path);
				loaded[path] = asset;
			}
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object Read(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".xml":
				case ".txt":
					return new TextAsset(File.ReadAllText(file));
				case ".png":
					byte[] png = File.ReadAllBytes(file);
					return new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
				case ".wav":
					return new AudioClip(WaveLength(File.ReadAllBytes(file)));
				case ".ttf":
					return new Font();
			}
			return null;
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		/// <summary>Seconds of sound: the data chunk's size over the byte rate of the fmt chunk.</summary>
		static float WaveLength(byte[] wav)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
			{
				string chunk = System.Text.Encoding.ASCII.GetString(wav, at, 4);
				if (chunk == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
				if (chunk == "data") return byteRate > 0 ? (float)BitConverter.ToInt32(wav, at + 4) / byteRate : 0;
			}
			return 0;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; } = 0.02f;
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 320 by 480 unless the host sets them; Unity gives the real screen size.
		/// </summary>
		public static int width { get; internal set; } = 320;
		public static int height { get; internal set; } = 480;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None,
		Escape,
		Menu,
		Mouse0
	}

	/// <summary>Touches and keys of the current frame, set by the host.</summary>
	public static class Input
	{
		static Touch[] frameTouches = new Touch[0];
		static KeyCode[] keysDown = new KeyCode[0];

		internal static void SetFrame(Touch[] touches, params KeyCode[] keys)
		{
			frameTouches = touches;
			keysDown = keys;
		}

		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch[] touches { get { return frameTouches; } }
		public static bool anyKey { get { return keysDown.Length > 0 || frameTouches.Length > 0; } }
		public static Vector3 mousePosition { get { return frameTouches.Length > 0 ? (Vector3)frameTouches[0].position : Vector3.zero; } }
		public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Same as GetKey here: true in every frame the host lists the key, where Unity's
		/// GetKeyDown is true only in the frame the key goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}
}
