// Plays the game as the program does: the example's scenes on the stand-in engine, from scene 0,
// driven by the player's actions, keeping what it printed.
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	static StringWriter printed;

	public static string Printed { get { return printed.ToString(); } }

	public static void Start(int progress = 0)
	{
		// Missions up to one past this count are unlocked, so 0 opens only mission 1.
		PlayerPrefs.SetInt("MaxLevels", progress);
		GlobalInfo.MainGameInfo.soundFlag = true;
		Input.axes.Clear();
		// A fresh writer on every start keeps Printed to this run's output alone.
		System.Console.SetOut(printed = new StringWriter());
		Host.Start();
		Do("wait 0.1");
	}

	public static void Do(params string[] actions)
	{
		foreach (string action in actions) Host.Do(action);
	}

	// Mission n from the level select, its briefing skipped unless asked.
	public static void Mission(int n, bool skip = true)
	{
		// Progress n - 1 is the least that unlocks mission n: Mission(3) saves 2.
		Start(n - 1);
		Do("tap OnPlayButtonPressed", "wait 1", "tap OnMission_" + n, "wait 0.5");
		if (skip) Do("touch", "wait 0.1");
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

	public static GameManager Manager { get { return Find<GameManager>("GameManager"); } }
}
