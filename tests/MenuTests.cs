/*
 * Walks the menu scenes from Play.Start, which resets the loop, points PlayerPrefs at a new
 * temporary file and opens the front screen unless a level is given. Buttons are pressed with
 * "click" and a GameObject path, many of them under L. The tests then read the scene name, found
 * objects, Globals and UILabel texts. For a "show" command, the string Play.Do returns must end
 * with the object's materials.
 */
using UnityEngine;
using Xunit;

// Front screen, video ad, car selection, loading screen.
public class MenuTests
{
	const string L = "FrontScreen/LevelSelection/";

	[Fact]
	public void FrontScreenPagesLevelsAndOpensOneWithTheMusicKept()
	{
		Play.Start();
		// After a second, the first scene shown must be the front screen.
		Assert.StartsWith("FrontScreen3D", Play.Do("wait 1", "show"));
		Play.Do("click FrontScreen/Title");
		Assert.NotNull(Play.Find(L + "Levels0/Level1"));
		Play.Do("click " + L + "Right", "click " + L + "Right", "click " + L + "Left");
		Assert.NotNull(Play.Find(L + "Levels1"));
		Assert.Null(Play.Find(L + "Levels2"));
		Play.Do("click " + L + "Left", "click " + L + "Levels0/Level1");
		Assert.Equal("LoadingScreen", PlayerLoop.scene);
		Play.Do("wait 1");
		// A second of loading opens level 1's race, and the song clone must survive the change and
		// still play.
		Assert.Equal("r01_Race_day_02_race", PlayerLoop.scene);
		Assert.True(Play.Find("Song(Clone)").audio.isPlaying);
	}

	// The stored highest level opens the levels up to it; a win of the highest stores the next.
	[Fact]
	public void LevelsPastTheHighestReachedStayLocked()
	{
		Play.Start();
		Play.Do("wait 0.5", "click FrontScreen/Title");
		// With no stored highest level, Level2 is disabled and locked, and a click on it leaves
		// the scene unchanged.
		Assert.False(Play.Find(L + "Levels0/Level2").GetComponent<UIButton>().isEnabled);
		Assert.NotNull(Play.Find(L + "Levels0/Level2/Lock"));
		Play.Do("click " + L + "Levels0/Level2");
		Assert.Equal("FrontScreen3D", PlayerLoop.scene);

		// Level 1 is raced as in Play.Race, so the finish below must be a win by the player's car,
		// with no notFirst panel.
		Play.Do("click " + L + "Levels0/Level1", "wait 1", "key Space", "wait 4.1");
		Play.DriveToTheFinish("hold UpArrow", "hold N", "wait 2.5", "release N", "release UpArrow");
		Assert.Equal("Driver 1 finished!", Play.Text("_InGameGUI/Camera/Anchor/Notification/Notif/Label"));
		Assert.Null(Play.Find("_InGameGUI/Camera/Anchor/EndRacePanel/notFirst"));
		Play.Do("click _InGameGUI/Camera/Anchor/EndRacePanel/btnMain", "wait 1", "click FrontScreen/Title");
		Assert.True(Play.Find(L + "Levels0/Level2").GetComponent<UIButton>().isEnabled);
		Assert.Null(Play.Find(L + "Levels0/Level2/Lock"));
		Assert.NotNull(Play.Find(L + "Levels0/Level3/Lock"));
		// The newly opened Level2 sets Globals.level to 2 and goes to the loading screen.
		Play.Do("click " + L + "Levels0/Level2");
		Assert.Equal(2, Globals.level);
		Assert.Equal("LoadingScreen", PlayerLoop.scene);
	}

	[Fact]
	public void VideoAdMutesUntilItHasPlayed()
	{
		Play.Start();
		Play.Do("wait 0.5", "click FrontScreen/Video");
		Assert.Equal(1, AudioListener.volume);
		AdColony.videoAvailable = true;
		Globals.soundEnabled = false;
		// Once a video is available, the volume after a click follows Globals.soundEnabled: 0 when
		// sound is off, 1 when it is on.
		Play.Do("click FrontScreen/Video");
		Assert.Equal(0, AudioListener.volume);
		Globals.soundEnabled = true;
		Play.Do("click FrontScreen/Video");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void CarSelectionChangesColourModelAndLights()
	{
		const string c = "click UIRoot/Camera/Anchor/Panel/choosing/";
		Play.Start();
		Play.Do("load carSelectionScreen");
		Assert.EndsWith("materials = Red, Decal5", Play.Do("show Car/CarBody"));
		// One colour back and one car on gives Yellow with Decal1 and the LightsCar1 set; undoing
		// both returns to Red with Decal5.
		Play.Do(c + "PrevColor", c + "NextCar");
		Assert.EndsWith("materials = Yellow, Decal1", Play.Do("show Car/CarBody"));
		Assert.NotNull(Play.Find("Car/Lights/LightsCar1"));
		Assert.Null(Play.Find("Car/Lights/LightsCar5"));
		Play.Do(c + "PrevCar", c + "NextColor");
		Assert.EndsWith("materials = Red, Decal5", Play.Do("show Car/CarBody"));

		// With a stored level of 3, StartRace brings the new-or-continue panel to local zero; New
		// then restarts from level 1 and opens the loading screen.
		Globals.level = 3;
		Play.Do(c + "StartRace");
		Assert.Equal(Vector3.zero, Play.Find("UIRoot/Camera/Anchor/Panel/newOrContinue").transform.localPosition);
		Play.Do("click UIRoot/Camera/Anchor/Panel/newOrContinue/New");
		Assert.Equal(1, Globals.level);
		Assert.Equal("LoadingScreen", PlayerLoop.scene);
	}

	[Fact]
	public void LoadingScreenShowsTheLevelThenOpensIt()
	{
		const string p = "UICam/Camera/Anchor/PredRace/";
		Play.Start(level: 5);
		Play.Do("wait 0.05");
		// After 0.05 s the label lists a time trial of 3:00 over 3 laps in rain, with each heading
		// wrapped in NGUI colour tags.
		Assert.Equal("[FFFFFF]TYPE:[-] Time Trial\n[FFFFFF]TIME:[-] 3:00\n[FFFFFF]LAPS:[-] 3\n[FFFFFF]WEATHER:[-] Rain", Play.Text(p + "RaceInfo"));
		Assert.EndsWith("materials = map (minimapTrack5)", Play.Do("show " + p + "map"));
		UILabel loading = Play.Find("UICam").GetComponent<LoadigScreenScript>()._LoadingLabel;
		// By 0.35 s the label shows one dot and level 5's scene is already loaded.
		Play.Do("wait 0.3");
		Assert.Equal("Loading.", loading.text);
		Assert.Equal("r05_Race_rain_01r_time", PlayerLoop.scene);

		// Going back to the front screen: no race info, the no-path map.
		Play.Start();
		Play.Do("wait 0.05");
		// Without a level, the info panel sits at x = -1000 and the map shows the no-path texture.
		Assert.Equal(-1000, Play.Find(p + "info").transform.localPosition.x);
		Assert.Equal("minimapNoPath", Play.Find(p + "map").renderer.material.mainTexture.name);
		Play.Do("wait 0.3");
		Assert.Equal("FrontScreen3D", PlayerLoop.scene);
	}
}
