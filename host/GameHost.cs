using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: starts the engine stand-in, loads the scenes, runs frames at a fixed
/// step and feeds touches and keys. The console program and the tests both go through it.
/// </summary>
public class GameHost
{
	public const float Step = 0.02f;

	public GameHost(string dataPath = null)
	{
		Engine.Reset();
		Scenes.Register();
		Resources.root = FindResources();
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "spider-game");
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	static string FindResources()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "Resources")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
				return Path.Combine(dir.FullName, "Resources");
		return "Resources";
	}

	/// <summary>True once the game has called Application.Quit.</summary>
	public bool Quit { get { return Engine.quit; } }

	public void Start() { Load(ScenesList.MainMenuScene); }

	/// <summary>All objects of the scene are created before its first frame.</summary>
	public void Load(string scene)
	{
		Engine.LoadScene(scene);
		Frame();
	}

	public void Frame(params Touch[] touches) { Frame(touches, new KeyCode[0]); }

	void Frame(Touch[] touches, KeyCode[] keys)
	{
		Input.SetFrame(touches, keys);
		Engine.Frame(Step);
		Input.SetFrame(new Touch[0]);
	}

	public void Wait(float seconds)
	{
		for (float t = 0; t < seconds - Step / 2 && !Quit; t += Step) Frame();
	}

	static Touch TouchAt(float x, float y, TouchPhase phase) { return new Touch { position = new Vector2(x, y), phase = phase }; }

	/// <summary>A touch down, then up, at a screen pixel (y up).</summary>
	public void Tap(float x, float y)
	{
		Frame(TouchAt(x, y, TouchPhase.Began));
		Frame(TouchAt(x, y, TouchPhase.Ended));
	}

	/// <summary>A swipe over several frames.</summary>
	public void Drag(float x1, float y1, float x2, float y2)
	{
		const int steps = 10;
		Frame(TouchAt(x1, y1, TouchPhase.Began));
		for (int i = 1; i <= steps; i++)
			Frame(TouchAt(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, TouchPhase.Moved));
		Frame(TouchAt(x2, y2, TouchPhase.Ended));
	}

	/// <summary>The Android back key, down for one frame.</summary>
	public void Back() { Frame(new Touch[0], new[] { KeyCode.Escape }); }

	/// <summary>
	/// What the screen would show: the text of each visible label and the texture of each visible
	/// sprite inside the camera's view, then the sounds playing.
	/// </summary>
	public string Screen()
	{
		StringBuilder text = new StringBuilder();
		Camera cam = (Camera)UnityEngine.Object.FindObjectOfType(typeof(Camera));
		Rect view = new Rect();
		if (cam)
		{
			float halfHeight = cam.orthographicSize, halfWidth = halfHeight * UnityEngine.Screen.width / UnityEngine.Screen.height;
			view = new Rect(cam.transform.position.x - halfWidth, cam.transform.position.y - halfHeight, halfWidth * 2, halfHeight * 2);
		}
		foreach (LabelScript label in UnityEngine.Object.FindObjectsOfType(typeof(LabelScript)).Cast<LabelScript>().OrderByDescending(l => l.transform.position.y))
		{
			Renderer renderer = label.useUnityFont ? label.meshRendererForTextMesh : label.thisMeshRenderer;
			if (!string.IsNullOrEmpty(label.text) && Shown(renderer, label.thisMeshFilter, view))
				text.AppendLine("label: " + label.text);
		}
		List<string> sprites = new List<string>();
		foreach (Sprite2DScript sprite in UnityEngine.Object.FindObjectsOfType(typeof(Sprite2DScript)))
			if (Shown(sprite.thisMeshRenderer, sprite.thisMeshFilter, view) && sprite.thisMeshRenderer.sharedMaterial.mainTexture)
				sprites.Add(sprite.thisMeshRenderer.sharedMaterial.mainTexture.name);
		foreach (IGrouping<string, string> group in sprites.GroupBy(s => s))
			text.AppendLine("sprite: " + group.Key + (group.Count() > 1 ? " x" + group.Count() : string.Empty));
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
			if (source.isPlaying)
				text.AppendLine("sound: " + source.clip.name + (source.loop ? " (loop)" : string.Empty) + (source.mute ? " (muted)" : string.Empty));
		return text.ToString();
	}

	/// <summary>An enabled renderer, not fully transparent, whose mesh (or position) lies in the view.</summary>
	static bool Shown(Renderer renderer, MeshFilter meshFilter, Rect view)
	{
		if (!renderer || !renderer.enabled || renderer.sharedMaterial == null || renderer.sharedMaterial.GetColor("_Color").a <= 0) return false;
		Vector3[] vertices = meshFilter.mesh.vertices;
		if (vertices.Length == 0) vertices = new[] { Vector3.zero };
		Vector3[] world = vertices.Select(v => renderer.transform.TransformPoint(v)).ToArray();
		return world.Max(v => v.x) >= view.x && world.Min(v => v.x) <= view.x + view.width
			&& world.Max(v => v.y) >= view.y && world.Min(v => v.y) <= view.y + view.height;
	}
}
