/*
 * Drives races through Play and the in-race GUI under A to check pausing, time scale, menu
 * buttons, level skipping and MenuBtnActions called directly. Time.timeScale is read after each
 * step, because pausing must ease it to 0 and resuming must set it straight back to 1. Play.Start
 * opens the loading screen of the level given, or the front screen when none is given.
 */
using UnityEngine;
using Xunit;

// Pause, the in-race menu, level skip keys, menu button actions.
public class RaceMenuTests
{
	const string A = "_InGameGUI/Camera/Anchor/";

	[Fact]
	public void PauseEasesTimeToNothingAndSlidesTheMenuIn()
	{
		Play.Start(level: 1);
		// Escape before Space, while the race has not started, must not pause.
		Play.Do("wait 1", "key Escape", "wait 0.3");
		Assert.Equal(1, Time.timeScale);

		// After the countdown, Escape eases time to about 0.5 by 0.1 s and to 0 by 0.3 s, with the
		// menu at local z 1026; a second Escape gives 1 at once and puts the menu back at z -1.
		Play.Do("key Space", "wait 4.1", "key Escape", "wait 0.1");
		Assert.InRange(Time.timeScale, 0.4f, 0.6f);
		Play.Do("wait 0.2");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1026, Play.Find(A + "Menu").transform.localPosition.z, 1);
		Play.Do("key Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-1, Play.Find(A + "Menu").transform.localPosition.z);

		// Holding the touch Pause for 0.3 s also pauses, and Resume in the menu undoes it.
		Play.Do("hold " + A + "TouchPanel/Pause", "wait 0.3", "release " + A + "TouchPanel/Pause");
		Assert.Equal(0, Time.timeScale);
		Play.Do("click " + A + "Menu/Resume");
		Assert.Equal(1, Time.timeScale);

		// Slow motion holds timeScale at 0.1 while Globals.slomo is set, and clearing it gives 1
		// within 0.1 s.
		Globals.slomo = true;
		Play.Do("wait 0.1");
		Assert.Equal(0.1f, Time.timeScale);
		Globals.slomo = false;
		Play.Do("wait 0.1");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MenuTogglesSoundAndMusicAndChangesRaces()
	{
		Play.Start();
		// Starts from the front screen so that the song clone exists for the music checks.
		Play.Do("wait 0.5", "click FrontScreen/Title", "click FrontScreen/LevelSelection/Levels0/Level1");
		Play.Do("wait 1", "key Space", "wait 4.1", "key Escape", "wait 0.3");
		Assert.Equal("Sound: On", Play.Text(A + "Menu/Sound/Label"));
		// Sound off mutes the listener; music off zeroes the song, and turning it on again gives
		// 0.5, not 1.
		Play.Do("click " + A + "Menu/Sound", "click " + A + "Menu/Music");
		Assert.Equal("Sound: Off", Play.Text(A + "Menu/Sound/Label"));
		Assert.Equal("Music: Off", Play.Text(A + "Menu/Music/Label"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, Play.Find("Song(Clone)").audio.volume);
		Play.Do("click " + A + "Menu/Music");
		Assert.Equal(0.5f, Play.Find("Song(Clone)").audio.volume);

		// Restart reloads level 1 unpaused, and the sound setting survives the reload.
		Play.Do("click " + A + "Menu/Restart", "wait 1");
		Assert.Equal("r01_Race_day_02_race", PlayerLoop.scene);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Sound: Off", Play.Text(A + "Menu/Sound/Label"));
		// Next from the paused menu opens level 2's knockout race, again with time at 1 and not
		// paused; Main then returns to the front screen.
		Play.Do("key Space", "wait 4.1", "key Escape", "wait 0.3", "click " + A + "Menu/Next", "wait 1");
		Assert.Equal("r02_Race_rain_01_knockout", PlayerLoop.scene);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Globals.paused());
		Play.Do("click " + A + "Menu/Main", "wait 1");
		Assert.Equal("FrontScreen3D", PlayerLoop.scene);
	}

	// PageUp and PageDown, and the touch Skip and Prev buttons, move between levels 1 and 9.
	[Fact]
	public void SkipKeysStayWithinTheLevels()
	{
		// Paused, too.
		Play.Race(8);
		// From level 8, PageUp while paused opens level 9 (scene r09) and gives time 1 again; a
		// second PageUp stays on level 9.
		Play.Do("key Escape", "wait 0.3", "key PageUp", "wait 1");
		Assert.Equal("r09", PlayerLoop.scene);
		Assert.Equal(1, Time.timeScale);
		Play.Do("key PageUp", "wait 1");
		Assert.Equal(9, Globals.level);
		Assert.Equal("r09", PlayerLoop.scene);
		// The touch Prev button goes back one level, to 8.
		Play.Do("hold " + A + "TouchPanel/Prev", "wait 0.1", "release " + A + "TouchPanel/Prev", "wait 1");
		Assert.Equal("r08_Race_fog_02r_knockout", PlayerLoop.scene);

		Play.Race(2);
		// From level 2, PageDown reaches level 1 and a second press stays there; the touch Skip
		// then moves on to 2.
		Play.Do("key Escape", "wait 0.3", "key PageDown", "wait 1");
		Assert.Equal("r01_Race_day_02_race", PlayerLoop.scene);
		Assert.Equal(1, Time.timeScale);
		Play.Do("key PageDown", "wait 1");
		Assert.Equal(1, Globals.level);
		Play.Do("hold " + A + "TouchPanel/Skip", "wait 0.1", "release " + A + "TouchPanel/Skip", "wait 1");
		Assert.Equal(2, Globals.level);
	}

	[Fact]
	public void MenuButtonActionsAndVolume()
	{
		Play.Start();
		Play.Do("wait 1");
		// Actions are called without clicks; the 0.1 s waits run the frame at whose end PlayerLoop
		// loads a requested scene.
		MenuBtnActions.doAction("newGame", false);
		Assert.True(Play.Find("Menus").animation.isPlaying);
		MenuBtnActions.doAction("gotoPickScreen", false);
		Play.Do("wait 0.1");
		Assert.Equal("carSelectionScreen", PlayerLoop.scene);
		MenuBtnActions.doAction("nextrace", false);
		Play.Do("wait 0.1");
		Assert.Equal(2, Globals.level);
		Assert.Equal("LoadingScreen", PlayerLoop.scene);
		// startrace sets level 1 at once, with no frame run.
		MenuBtnActions.doAction("startrace", false);
		Assert.Equal(1, Globals.level);
		MenuBtnActions.doAction("backToMain", false);
		Play.Do("wait 0.1");
		Assert.Equal("FrontScreen3D", PlayerLoop.scene);
		// soundToggle with true turns sound off yet leaves the listener volume at 1.
		MenuBtnActions.doAction("soundToggle", true);
		Assert.False(Globals.soundEnabled);
		Assert.Equal(1, AudioListener.volume);
		MenuBtnActions.doAction("quitGame", false);
		Assert.True(PlayerLoop.quit);

		// A volume of 0 counts as muted; 0.5 unmutes and reads back as 0.5.
		Globals.setVolume(0);
		Assert.True(Globals.getMuted());
		Globals.setVolume(0.5f);
		Assert.False(Globals.getMuted());
		Assert.Equal(0.5f, Globals.getVolume());
	}
}
