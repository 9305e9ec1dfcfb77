/*
 * Plays whole races through the Play harness and checks what the player would see. Each test
 * starts its own level with Play.Start or Play.Race, then sends keys, touch-button holds and waits
 * through Play.Do, or polls a condition with Play.Until. After that it reads back scene objects,
 * HUD label text, Globals and PlayerPrefs. The tests share no state except the A path prefix, so
 * they do not rely on running in any order.
 */
using UnityEngine;
using Xunit;

// Intro and countdown, driving, laps and places, finishing, time trial, elimination.
public class RaceTests
{
	/// <summary>
	/// A is the path prefix for HUD objects under the in-game GUI anchor, used for lights, labels,
	/// panels and touch buttons.
	/// </summary>
	const string A = "_InGameGUI/Camera/Anchor/";

	/// <summary>
	/// Returns the light's material name, so the tests read the countdown state as names such as
	/// LightRed or LightGreen.
	/// </summary>
	static string Light(int i) { return Play.Find(A + "InGame/Lights/Light" + i).renderer.material.name; }

	[Fact]
	public void IntroSwaysUntilAKeyThenLightsCountDown()
	{
		Play.Start(level: 1);
		Play.Do("wait 1");
		Transform cam = Play.Find("CameraRig/CameraObj").transform;
		Vector3 before = cam.localPosition;
		// The intro camera keeps moving while UpArrow is held, so an arrow key does not end the
		// intro.
		Play.Do("wait 0.5", "hold UpArrow");
		Assert.NotEqual(before, cam.localPosition);
		// Space ends the intro: the camera returns to its local origin and the countdown begins
		// with light 8 red.
		Play.Do("key Space", "wait 0.5");
		Assert.Equal(Vector3.zero, cam.localPosition);
		Assert.Equal("LightRed", Light(8));
		Play.Do("wait 1");
		// One second later, lights 1 and 2 are yellow and light 3 is still red; the race is not
		// yet on and car 0 waits on the grid at z = -6.
		Assert.Equal(new[] { "LightYellow", "LightYellow", "LightRed" }, new[] { Light(1), Light(2), Light(3) });
		Assert.False(Globals.raceIsOn);
		Assert.Equal(-6, Play.Car(0).transform.position.z, 0);
		// About 3.6 seconds after Space, light 8 turns green and raceIsOn becomes true.
		Play.Do("wait 2.6");
		Assert.Equal("LightGreen", Light(8));
		Assert.True(Globals.raceIsOn);
	}

	[Fact]
	public void KeysAndTouchButtonsDriveThePlayerAndTheOthersDriveThemselves()
	{
		Play.Race(1);
		Transform car = Play.Car(0).transform;
		Play.Do("hold UpArrow", "wait 2");
		Assert.InRange(car.position.z, 0, 20);
		// Holding only UpArrow keeps the car in its lane at x = 16.
		Assert.Equal(16, car.position.x, 0);
		Play.Do("hold LeftArrow", "wait 1", "release LeftArrow", "release UpArrow");
		Assert.InRange(car.eulerAngles.y, 270, 355);
		Play.Do("hold DownArrow", "wait 3", "release DownArrow");
		Assert.True(Play.Car(0).forwardSpeed < 0);
		// R puts the car back at x = 18, z = 0, facing yaw 0, whatever its speed or heading.
		Play.Do("key R");
		Assert.Equal(18, car.position.x, 0);
		Assert.Equal(0, car.position.z, 0);
		Assert.Equal(0, car.eulerAngles.y, 0);
		// The touch buttons are held by their object paths and steer like the arrow keys; here Up
		// plus Right gives a rightward yaw.
		Play.Do("hold " + A + "TouchPanel/Up", "hold " + A + "TouchPanel/Right", "wait 1");
		Assert.InRange(car.eulerAngles.y, 5, 90);
		Play.Do("release " + A + "TouchPanel/Up", "release " + A + "TouchPanel/Right");

		// B hands car 0 to the autopilot, after which all four cars must reach lap 2 within the
		// limit of 20.
		Play.Do("key B");
		Assert.False(Play.Car(0).is_player);
		Play.Until(() => Play.Car(0).pData.lap == 2 && Play.Car(1).pData.lap == 2 && Play.Car(2).pData.lap == 2 && Play.Car(3).pData.lap == 2, 20);
	}

	[Fact]
	public void HudShowsTimesLapsAndPlaces()
	{
		Play.Race(1);
		Assert.Equal("Lap 1/3", Play.Text(A + "InGame/Lap"));
		Assert.Equal("--:--:--", Play.Text(A + "InGame/LapTime"));
		// After 20 seconds of autopilot the car is on lap 2, and its best lap starts with "00:1",
		// so the first lap took between 10 and 19 seconds.
		Play.Do("key B", "wait 20");
		Assert.StartsWith("00:20:", Play.Text(A + "InGame/RaceTime"));
		Assert.Equal("Lap 2/3", Play.Text(A + "InGame/Lap"));
		Assert.StartsWith("00:1", Play.Text(A + "InGame/BestLap"));
		Assert.Equal(MathExt.formatTime(Play.Car(0).pData.lapTime), Play.Text(A + "InGame/LapTime"));
		Assert.Equal("0%", Play.Text(A + "InGame/Damage"));
		Assert.Equal("Nitro: 100%", Play.Text(A + "InGame/Nitro"));
		Assert.Equal("/4", Play.Text(A + "InGame/Place/Total"));

		// Places follow the cars' progress round the track.
		RaceData r = Play.Race();
		// The suffix is indexed by place minus one, so place 1 shows "st" and place 4 shows "th".
		string[] suffix = { "st", "nd", "rd", "th" };
		Assert.Equal(r.positions[0].ToString(), Play.Text(A + "InGame/Place"));
		Assert.Equal(suffix[r.positions[0] - 1], Play.Text(A + "InGame/Place/Suf"));
		// For every pair of cars, the one with the greater destination value must hold the smaller
		// place number.
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 4; j++)
				if (r.players[i].pData.destination > r.players[j].pData.destination)
					Assert.True(r.positions[i] < r.positions[j]);
	}

	// A player who finishes behind the winner may not go on to the next race.
	[Fact]
	public void FinishFillsTheTableAndOnlyAWinOpensTheNextRace()
	{
		// With max 1, a fourth-place finish leaves the stored max at 1 and the Next button
		// disabled.
		Play.Race(1, max: 1);
		Play.DriveToTheFinish("wait 3");
		int place = 4;
		Assert.Equal("Driver 4 finished!", Play.Text(A + "Notification/Notif/Label"));
		Play.Do("wait 0.1");
		Assert.Equal(place, Play.Race().positions[0]);
		Assert.Equal(1026, Play.Find(A + "EndRacePanel").transform.localPosition.z);
		Assert.Matches("^00:4[0-9]:[0-9][0-9]$", Play.Text(A + "EndRacePanel/racer" + place + "/lbl_time"));
		Assert.EndsWith("sprite = icoPlayer", Play.Do("show " + A + "EndRacePanel/racer" + place + "/ico"));
		Assert.False(Play.Find(A + "EndRacePanel/btnNext").GetComponent<UIButton>().isEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("max"));
		Assert.Null(Play.Find(A + "TouchPanel"));
	}

	[Fact]
	public void TimeTrialTurnsRedRunsOutOrIsWellDone()
	{
		// Level 9 is the 5:00 one; a time trial holds the player's car alone.
		Play.Start(level: 9, max: 9);
		Play.Do("wait 1");
		Assert.Equal("05:00:00", Play.Text(A + "InGame/Time"));
		Assert.Null(Play.Find(A + "InGame/Place"));
		Assert.Null(Play.Find("Car2"));

		Play.Race(3, max: 3);
		// Setting raceTime to 16 leaves the label white after half a second and red one second
		// later; 15 more seconds use up the time.
		Play.Race().raceTime = 16;
		Play.Do("wait 0.5");
		Assert.EndsWith("colour = RGBA(1.000, 1.000, 1.000, 1.000)", Play.Do("show " + A + "InGame/Time"));
		Play.Do("wait 1");
		Assert.EndsWith("colour = RGBA(1.000, 0.000, 0.000, 1.000)", Play.Do("show " + A + "InGame/Time"));
		Play.Do("wait 15");
		Assert.Equal("Too slow,", Play.Text(A + "BadNews/LabelSmall"));
		Assert.Equal("Time is up!", Play.Text(A + "BadNews/Label"));
		Assert.True(Play.Car(0).dead);
		Assert.False(Globals.raceIsOn);

		Play.Race(3, max: 3);
		Play.DriveToTheFinish();
		Assert.Equal("Well done!", Play.Text(A + "GoodNews/Label"));
		Assert.Equal(1026, Play.Find(A + "InGame/Time").transform.localPosition.z);
		// Winning level 3 with max 3 raises the stored max to 4.
		Assert.Equal(4, PlayerPrefs.GetInt("max"));
	}

	// Level 2 is an elimination race: the player stops after the line and is lapped.
	[Fact]
	public void LastCarALapBehindIsEliminated()
	{
		Play.Race(2);
		// The player drives past the line for 1.5 seconds, then brakes for one second and stops,
		// so the other cars lap it.
		Play.Do("hold UpArrow", "wait 1.5", "release UpArrow", "hold DownArrow", "wait 1", "release DownArrow");
		Play.Until(() => Play.Car(0).dead, 20);
		Assert.Equal("Driver eliminated!", Play.Text(A + "Notification/Notif/Label"));
		Assert.Equal("You are", Play.Text(A + "BadNews/LabelSmall"));
		Assert.Equal("Eliminated!", Play.Text(A + "BadNews/Label"));
		// Only the lapped player is out: the player count falls from 4 to 3 and cars 1 to 3 are
		// still alive.
		Assert.Equal(3, Globals.numberOfPlayers);
		for (int i = 1; i < 4; i++)
			Assert.False(Play.Car(i).dead);

		// The camera circles the car that is out.
		Transform rig = Play.Find("CameraRig").transform;
		float yaw = rig.eulerAngles.y;
		Play.Do("wait 1");
		// DeltaAngle handles wrap past 360, so a turn from 350 to 20 counts as 30 degrees, which
		// lies in the expected 20–90 range.
		Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(yaw, rig.eulerAngles.y)), 20, 90);
	}
}
