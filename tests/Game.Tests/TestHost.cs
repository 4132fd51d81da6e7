using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as a new run of the program: a fresh engine world, the game's static state as at start, no save files.</summary>
public static class TestHost
{
	public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	public static GameHost New()
	{
		foreach (Type type in typeof(Global).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
			type.TypeInitializer?.Invoke(null, null);
		}
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		GameHost host = new GameHost(DataPath);
		Engine.onException = e => ExceptionDispatchInfo.Capture(e).Throw();
		return host;
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}
}
