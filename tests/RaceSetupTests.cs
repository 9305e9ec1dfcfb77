using UnityEngine;
using Xunit;

// Race set-up by RaceData.Awake.
public class RaceSetupTests
{
	static float Turn(string waypoint) { return Play.Find("WaypointMaster/" + waypoint).GetComponent<Waypoint>().nextDir; }

	[Fact]
	public void ReversedTrackLengthTurnsAndLaps()
	{
		Play.Start(level: 1);
		Play.Do("wait 1");
		Assert.Equal(45, Turn("Waypoint2"), 1);
		Assert.Equal(0, Turn("Waypoint0"), 1);
		Assert.Equal(3, Globals.numberOfLaps);

		// Level 3 is a reversed time trial: waypoint 0 stays first, the rest run backwards.
		Play.Start(level: 3);
		Play.Do("wait 1");
		RaceData r = Play.Race();
		Assert.Equal(new[] { "Waypoint0", "Waypoint12", "Waypoint11" }, new[] { r.waypoints[0].name, r.waypoints[1].name, r.waypoints[2].name });
		Assert.Equal(-45, Turn("Waypoint2"), 1);
		Assert.Equal(-22.5f, Turn("Waypoint1"), 1);
		float path = 0;
		for (int i = 0; i < r.waypoints.Length; i++)
			path += Vector3.Distance(r.waypoints[i].position, r.waypoints[(i + 1) % r.waypoints.Length].position);
		Assert.Equal(path * 10 / 9, r.trackLength, 2);
		Assert.Equal(2, Globals.numberOfLaps);

		// An elimination race has one lap fewer than cars.
		Play.Start(level: 2);
		Play.Do("wait 1");
		Assert.Equal(3, Globals.numberOfLaps);
		Assert.Equal(4, Globals.numberOfPlayers);
	}
}
