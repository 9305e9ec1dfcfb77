using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start does, from a first run, and types its commands.
public static class Play
{
	public static void Start(int level = 0, int max = 0)
	{
		PlayerLoop.Reset();
		PlayerPrefs.path = Path.GetTempFileName();
		if (max > 0)
		{
			PlayerPrefs.SetInt("max", max);
			PlayerPrefs.Save();
		}
		Globals.level = level > 0 ? level : 1;
		Globals.loadingFrontScreen = level == 0;
		Globals.soundEnabled = Globals.musicEnabled = true;
		Globals.slomo = false;
		AudioListener.volume = 1;
		AdColony.videoAvailable = false;
		UniversalInput.UpKey = UniversalInput.LeftKey = UniversalInput.NitroKey = false;
		Host.Start();
	}

	// A level's race, through the loading screen, with the countdown run out.
	public static void Race(int level, int max = 0)
	{
		Start(level, max);
		Do("wait 1", "key Space", "wait 4.1");
	}

	public static string Do(params string[] commands)
	{
		string shown = "";
		foreach (string c in commands)
			shown = Host.Do(c);
		return shown;
	}

	// Runs frames until the condition holds, for at most the seconds given.
	public static void Until(System.Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 10 && !condition(); i++)
			Do("wait 0.1");
		Assert.True(condition());
	}

	// After the start given, the player's car drives itself (B) and is taken back 5 to 20 m before
	// the line of its last lap, then driven over it.
	public static void DriveToTheFinish(params string[] start)
	{
		Do(start);
		Do("key B");
		Transform line = Race().waypoints[0];
		Until(() => {
			Vector3 p = line.InverseTransformPoint(Car(0).transform.position);
			return Car(0).pData.lap == Globals.numberOfLaps && p.z > 5 && p.z < 20 && Mathf.Abs(p.x) < 5;
		}, 80);
		Do("key B", "hold UpArrow");
		Until(() => Globals.playerFinished, 5);
		Do("release UpArrow");
	}

	public static GameObject Find(string path) { return GameObject.Find(path); }

	public static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

	public static RaceData Race() { return Find("WaypointMaster").GetComponent<RaceData>(); }

	public static MCar Car(int i) { return Race().players[i]; }
}
