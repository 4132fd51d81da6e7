using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as a new run of the program: a fresh engine world, the game's static state as at start, no save files.</summary>
public static class TestHost
{
	/// <summary>The game's static fields as the program starts, taken before any test runs the game.</summary>
	static readonly Dictionary<FieldInfo, object> StartValues = typeof(Global).Assembly.GetTypes()
		.SelectMany(type => { RuntimeHelpers.RunClassConstructor(type.TypeHandle); return type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
		.Where(field => !field.IsLiteral && !field.IsInitOnly).ToDictionary(field => field, field => field.GetValue(null));

	public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	/// <summary>keepSaves starts again on the save files that the last run left.</summary>
	public static GameHost New(bool keepSaves = false)
	{
		foreach (KeyValuePair<FieldInfo, object> field in StartValues) field.Key.SetValue(null, field.Value);
		if (!keepSaves && Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		GameHost host = new GameHost(DataPath);
		Engine.onException = e => ExceptionDispatchInfo.Capture(e).Throw();
		BurstlySDK.shownViews.Clear();
		return host;
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	/// <summary>Taps the middle of an object where the screen shows it.</summary>
	public static void TapOn(this GameHost host, Object2DScript target)
	{
		Rect rect = target.GetWorldRect();
		Vector2 point = Screen2D.WorldToScreenFromCam(new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2));
		host.Tap(point.x, point.y);
	}

	/// <summary>A private field of the game's object, as the editor's inspector would show it.</summary>
	public static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
	}

	/// <summary>Starts the program and waits out the splash logos.</summary>
	public static MainMenuSceneManagerScript Menu(GameHost host)
	{
		host.Start();
		host.Wait(5);
		return Find<MainMenuSceneManagerScript>();
	}

	/// <summary>Loads a level the way the level panel does.</summary>
	public static GameManagerScript LoadLevel(this GameHost host, int room, int level)
	{
		Global.lastLevelsId = room;
		Global.lastLevelId = level;
		host.Load(ScenesList.GameScene);
		return Find<GameManagerScript>();
	}

	/// <summary>Loads a level and runs it up to Play.</summary>
	public static GameManagerScript Play(this GameHost host, int room, int level)
	{
		GameManagerScript gm = host.LoadLevel(room, level);
		host.WaitForPlay(gm);
		return gm;
	}

	public static void WaitForPlay(this GameHost host, GameManagerScript gm)
	{
		for (int i = 0; i < 200 && gm.gameState != GameState.Play; i++) host.Frame();
		Assert.Equal(GameState.Play, gm.gameState);
	}

	/// <summary>The first object of that kind in the level.</summary>
	public static T Find<T>(GameManagerScript gm) where T : SceneObjectScript
	{
		for (int i = 0; i < gm.commonObjects.count; i++)
			if (gm.commonObjects.GetObject(i) is T found) return found;
		return null;
	}

	public static void TapAt(this GameHost host, Vector3 world)
	{
		Vector2 p = Screen2D.WorldToScreenFromCam(world);
		host.Tap(p.x, p.y);
	}

	/// <summary>The shown button with that caption.</summary>
	public static LabelButtonScript Button(string caption)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(LabelButtonScript)).Cast<LabelButtonScript>().First(b => b.caption.labelScript.text == caption && b.visible);
	}
}
