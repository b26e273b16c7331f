using System;
using System.IO;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host, as a player does.</summary>
static class Play
{
	/// <summary>A fresh launch from an empty save; savedGame sets the prefs a saved game holds.</summary>
	public static void Launch(Action savedGame = null)
	{
		PlayerPrefs.DeleteAll();
		Host.Launch(savedGame);
	}

	/// <summary>A touch that must reach its target.</summary>
	public static void Tap(string name) => Assert.Equal("", Host.Do("tap " + name));

	public static string Do(string command) => Host.Do(command);
	public static void Wait(float seconds) => Engine.Run(seconds);
	public static GameObject Find(string name) => Scene.Find(name);
	public static T Get<T>(string name) => Scene.Find(name).GetComponent<T>();
	public static string Text(string name) => Get<Text>(name).text;
	public static bool Active(string name) => Find(name).activeInHierarchy;
	public static void NoErrors() => Assert.Empty(Engine.Errors);

	/// <summary>A fresh launch from an empty save whose built scene is changed before it wakes.</summary>
	public static void Launch(Action savedGame, Action built)
	{
		PlayerPrefs.DeleteAll();
		Engine.Reset();
		savedGame?.Invoke();
		Scene.Build();
		built();
		Scene.Activate();
		Engine.Step();
	}

	/// <summary>Runs a command that must reach its target; returns what the stand-ins printed meanwhile.</summary>
	public static string Printed(string command) => Printed(() => Assert.Equal("", Host.Do(command)));

	/// <summary>What the stand-ins printed while the steps ran.</summary>
	public static string Printed(Action steps)
	{
		TextWriter old = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try { steps(); }
		finally { Console.SetOut(old); }
		return printed.ToString();
	}

	/// <summary>Lays the layout piece with that Id under Map at (x, y), from its pool, as CreateSmall does.</summary>
	public static Transform Put(int id, float x, float y = 0)
	{
		Transform piece = PoolManager.Pools[id == 5 || id == 6 ? "ground" : "enemy"].Spawn(ManagerController.Ins.Enemies[id - 1].transform);
		piece.SetParent(Find("Map").transform);
		piece.position = new Vector3(x, y, 0);
		return piece;
	}
}
