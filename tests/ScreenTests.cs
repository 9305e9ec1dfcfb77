/*
 * Checks screens and helper components outside the race itself: the car chosen on the selection
 * screen appears on the win screen, track arrows scroll and nitro lines move, and the front screen
 * camera turns. It also checks a GUI element pinned to the screen edge, renderer visibility from a
 * camera, and the scene loaded for each level number. Most tests load scenes through Play, while
 * the pinning and visibility checks build bare objects and step a single frame.
 */
using UnityEngine;
using Xunit;

// The win screen and the small parts; the loading screen's table of levels.
public class ScreenTests
{
	[Fact]
	public void WinScreenShowsTheChosenCar()
	{
		const string c = "click UIRoot/Camera/Anchor/Panel/choosing/";
		Play.Start();
		// One click each on NextColor and NextCar gives the blue car, whose LightsCar1 lights are
		// the only set shown; loading the win screen also sets level back to 1.
		Play.Do("load carSelectionScreen", c + "NextColor", c + "NextCar");
		Globals.level = 4;
		Play.Do("load WinScreen", "wait 0.1");
		Assert.EndsWith("materials = Blue, Glass, Decal1", Play.Do("show WinCar/CarGraphics"));
		Assert.True(Play.Find("WinCar/Lights/LightsCar1/ReverseLightR").GetComponent<LensFlareLight>().autoOff);
		Assert.Null(Play.Find("WinCar/Lights/LightsCar2"));
		Assert.Equal(1, Globals.level);
	}

	[Fact]
	public void ArrowsScrollMirroredOnReversedTracksAndNitroLinesFlicker()
	{
		Play.Race(3);
		Material arrows = Play.Find("Arrows").renderer.sharedMaterials[1];
		Assert.Equal(-1, arrows.GetTextureScale("_Illum").x);
		float shift = arrows.GetTextureOffset("_MainTex").x;
		Play.Do("wait 0.14");
		// The offset moves by 0.125 in 0.14 seconds and wraps at 1; for example, 0.9 becomes
		// 0.025.
		Assert.Equal((shift + 0.125f) % 1, arrows.GetTextureOffset("_MainTex").x, 3);
		Transform lines = Play.Find("_InGameGUI/Camera/Anchor/NitroFx/lines").transform;
		float roll = lines.localEulerAngles.z;
		Play.Do("wait 0.02");
		Assert.NotEqual(roll, lines.localEulerAngles.z);

		Play.Race(1);
		// On the unreversed level 1 the arrow texture is not mirrored, so its scale is +1.
		Assert.Equal(1, Play.Find("Arrows").renderer.sharedMaterials[1].GetTextureScale("_MainTex").x);
	}

	[Fact]
	public void FrontScreenTurnsAndTheTitleAnimationStops()
	{
		Play.Start();
		Play.Do("wait 1");
		Animation title = Play.Find("FrontScreen/Title").animation;
		Transform cam = Play.Find("FrontScreenCamera").transform;
		float yaw = cam.eulerAngles.y;
		Assert.True(title.isPlaying);
		Play.Do("wait 1");
		Assert.False(title.isPlaying);
		// Over that second the front screen camera turns by about 28.6 degrees.
		Assert.Equal(28.6f, Mathf.DeltaAngle(cam.eulerAngles.y, yaw), 0);
		Assert.Equal("Main Camera", Globals.mainCamera.name);
	}

	[Fact]
	public void GuiPinsToTheScreenEdgeAndRenderersSeenByACamera()
	{
		GameObject label = new GameObject("pinned");
		label.transform.localPosition = new Vector3(0, 5, 10);
		cameraGuiAllign pin = label.AddComponent<cameraGuiAllign>();
		pin.doHorisontal = true;
		pin.horisontal = 1;
		pin.horisontalShift = -1;
		PlayerLoop.Frame();
		// Worked value: tan 15° × 10 ≈ 2.679, times 960/540 ≈ 4.763, minus the shift of 1 ≈ 3.763,
		// which is the right edge at depth 10.
		Assert.Equal(Mathf.Tan(15 * Mathf.Deg2Rad) * 10 * 960 / 540 - 1, label.transform.localPosition.x, 3);

		Camera cam = new GameObject("cam").AddComponent<Camera>();
		Renderer box = new GameObject("box").AddComponent<Renderer>();
		box.transform.position = new Vector3(3, 0, 20);
		// The box is visible when it lies ahead and inside the view, but not when it is 30 units
		// to the side or behind the camera.
		Assert.True(box.IsVisibleFrom(cam));
		box.transform.position = new Vector3(30, 0, 20);
		Assert.False(box.IsVisibleFrom(cam));
		box.transform.position = new Vector3(0, 0, -5);
		Assert.False(box.IsVisibleFrom(cam));
	}

	[Fact]
	public void EachLevelOpensItsScene()
	{
		string[] scenes = { "r01_Race_day_02_race", "r02_Race_rain_01_knockout", "r03_Race_sunset_04r_time",
			"r04_Race_fog_03_race", "r05_Race_rain_01r_time", "r06_Race_day_03r_knockout", "r07_Race_sunset_04_race",
			"r08_Race_fog_02r_knockout", "r09", "r10", "FrontScreen3D" };
		// Levels are 1-based, so level 11 opens FrontScreen3D.
		for (int level = 1; level <= scenes.Length; level++)
		{
			Play.Start(level);
			Play.Do("wait 0.3");
			Assert.Equal(scenes[level - 1], PlayerLoop.scene);
		}
	}
}
