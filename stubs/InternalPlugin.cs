// Stand-in for the native plug-in's device side: the language from the LANG locale, and a reset dialog that answers yes.
using System.Reflection;
using UnityEngine;

public static class InternalPlugin
{
	// Two-letter language of the LANG locale ("ru_RU.UTF-8" gives "ru"); "en" when unset, C or POSIX.
	public static string GetLanguage()
	{
		string lang = System.Environment.GetEnvironmentVariable("LANG") ?? "";
		lang = lang.Split('_', '.', '@')[0].ToLowerInvariant();
		return lang == "" || lang == "c" || lang == "posix" ? "en" : lang;
	}

	// The user answers yes: the native side sends ResetStatistic, with a string, to the scripts that take it.
	public static void ShowDialogResetStatistic()
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MethodInfo m = o.GetType().GetMethod("ResetStatistic", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
			if (m != null) m.Invoke(o, new object[] { "" });
		}
	}
}
