// Test helpers: each test starts a new player through the host, with its own save folder, a seeded
// Random and the game's statics put back as they were before the first test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static List<KeyValuePair<FieldInfo, object>> statics;
	public static string SaveDir;
	public static StringWriter Log;

	/// <summary>A new game at the splash scene. keepSave starts it on the last test's save.</summary>
	public static void Start(int seed = 1, bool keepSave = false)
	{
		if (statics == null)
		{
			statics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in typeof(Data).Assembly.GetTypes())
				if (!type.ContainsGenericParameters)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
		}
		foreach (var pair in statics) pair.Key.SetValue(null, pair.Value);
		if (!keepSave || SaveDir == null)
		{
			SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		}
		Engine.Log = Log = new StringWriter();
		Host.Start(seed);
	}

	/// <summary>From the splash to the menu, with the first day's sign-in window closed.</summary>
	public static void ToMenu(int seed = 1)
	{
		Start(seed);
		Host.Run(140);
		Assert.Equal("Menu", Engine.LoadedScene);
		Host.Click("MainUI/Main/SignIn/SignInBg/Ok");
		Host.Run(60);
	}

	/// <summary>From the menu into a race past the countdown, the tutorial skipped.</summary>
	public static void ToRace(int seed = 1)
	{
		ToMenu(seed);
		Host.Click("MainUI/Main/Buttons/Race");
		Host.Click("MainUI/Main/Buttons/RaceStart");
		Host.Run(2);
		Assert.Equal("Racer", Engine.LoadedScene);
		Host.Run(250);
		Host.Click("MainUI/Main/Guide/GuidePanel/Dialog/Skip");
		Host.Run(10);
	}

	public static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }

	public static string Sprite(string path) { return Host.Find(path).GetComponent<UISprite>().spriteName; }

	public static bool Shown(string path) { return Host.Find(path) != null; }

	/// <summary>The number a NumberAtlas shows with its digit sprites.</summary>
	public static string Digits(string path)
	{
		string digits = "";
		Transform t = Host.Find(path).transform;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) digits += t.GetChild(i).GetComponent<UISprite>().spriteName;
		return digits;
	}
}
