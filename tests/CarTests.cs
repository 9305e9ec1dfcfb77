/*
 * Drives level 1's race through Play and checks the player's car: camera views and how a wall and
 * nitro change them, the minimap camera, powerups, and the car's sounds and lights. Each test
 * begins with Play.Race. It resets the loop and prefs, waits out the loading screen, presses Space
 * and runs 4.1 s of countdown. Inputs go in as Play.Do command strings. Play.Until runs 0.1 s
 * steps until its condition holds, and fails the test if the time runs out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Cameras, powerups, sounds and lights of the car.
public class CarTests
{
	[Fact]
	public void CameraViewsWallsNitroAndMinimap()
	{
		Play.Race(1);
		Transform rig = Play.Find("CameraRig").transform, car = Play.Car(0).transform;
		// The first press must put the rig at a point fixed in the car's frame, 1.0718 up and
		// 0.7671 ahead, to within 1 cm.
		Play.Do("key C");
		Assert.True(Vector3.Distance(car.position + car.rotation * new Vector3(0, 1.0718f, 0.7671f), rig.position) < 0.01f);
		// The second press gives a top view: 20 above the car, pitched 90 to look straight down.
		Play.Do("key C");
		Assert.Equal(car.position.y + 20, rig.position.y, 1);
		Assert.Equal(90, rig.eulerAngles.x, 1);
		// After the third press and a second to settle, the rig trails the car by 7 on the ground
		// plane, to one decimal.
		Play.Do("key C", "wait 1");
		Vector3 back = car.position - rig.position;
		Assert.Equal(7, Vector2.Distance(new Vector2(back.x, back.z), new Vector2(0, 0)), 1);

		// A wall on layer 10 between the car and the camera pushes the camera in.
		Play.Find("Wall").transform.position = car.position - car.forward * 4 + Vector3.up * 2;
		Play.Do("wait 0.1");
		back = car.position - rig.position;
		Assert.InRange(Vector2.Distance(new Vector2(back.x, back.z), new Vector2(0, 0)), 3, 5);

		Camera cam = Play.Find("CameraRig/CameraObj").GetComponent<Camera>();
		// Two seconds of nitro widens the view from 60 into 65..75 and shows the speed lines; a
		// second after release both are back.
		Play.Do("hold UpArrow", "hold N", "wait 2");
		Assert.InRange(cam.fov, 65, 75);
		Assert.True(Play.Find("_InGameGUI/Camera/Anchor/NitroFx/lines").renderer.enabled);
		Play.Do("release N", "release UpArrow", "wait 1");
		Assert.Equal(60, cam.fov);
		Assert.False(Play.Find("_InGameGUI/Camera/Anchor/NitroFx/lines").renderer.enabled);
		// A view change turns the lines off with the widening.
		Play.Do("hold UpArrow", "hold N", "wait 1", "key C", "release N", "release UpArrow", "wait 1");
		Assert.Equal(60, cam.fov);
		Assert.False(Play.Find("_InGameGUI/Camera/Anchor/NitroFx/lines").renderer.enabled);
		Play.Do("key C", "key C", "wait 1");

		Transform map = Play.Find("MiniMapCamera").transform;
		// The minimap camera is exactly 50 above the car, turned with its heading and looking
		// straight down.
		Assert.Equal(car.position + Vector3.up * 50, map.position);
		Assert.Equal(car.eulerAngles.y, map.eulerAngles.y, 1);
		Assert.Equal(90, map.eulerAngles.x, 1);
	}

	[Fact]
	public void PowerupsRefillNitroRepairAndComeBack()
	{
		Play.Race(1);
		MCar car = Play.Car(0);
		Transform nitro = Play.Find("Nitro").transform;
		Vector3 at = nitro.position;
		// A second of nitro leaves the tank at 70..90; the Nitro pickup counts as taken once it is
		// moved below y = -900, and by then the tank must be nearly full again.
		Play.Do("hold UpArrow", "hold N", "wait 1");
		Assert.InRange(car.nitro, 70, 90);
		Play.Until(() => nitro.position.y < -900, 3);
		Assert.InRange(car.nitro, 95, 100);
		Assert.Contains(Play.Find("_InGameGUI").audio.oneShots, c => c.name == "nitro pickup");
		Play.Do("release N");
		Play.Until(() => car.damage > 0, 5);
		Play.Do("release UpArrow", "hold DownArrow", "wait 2", "release DownArrow");

		// The Repair pickup is moved onto the car instead of being driven to, and damage must be 0
		// within 0.1 s.
		Play.Find("Repair").transform.position = car.transform.position;
		Play.Do("wait 0.1");
		Assert.Equal(0, car.damage);
		Assert.Contains(Play.Find("_InGameGUI").audio.oneShots, c => c.name == "repair pickup");
		// 15 s later the Nitro pickup must be back at exactly its first position.
		Play.Do("wait 15");
		Assert.Equal(at, nitro.position);
	}

	[Fact]
	public void CrashSkidNitroSoundsAndBrakeAndReverseLights()
	{
		Play.Race(1);
		MCar car = Play.Car(0);
		// The test takes the three sources in this order, so snd[2] is the nitro source.
		AudioSource[] snd = car.GetComponentsInChildren<AudioSource>(true);	// crash, skid, nitro
		const string set = "Player/Lights/LightsCar1/";
		Light stop = Play.Find(set + "StopLightL").GetComponent<Light>(), reverse = Play.Find(set + "ReverseLightR").GetComponent<Light>();
		Play.Do("hold UpArrow", "hold N", "wait 0.5");
		Assert.True(snd[2].isPlaying);
		Assert.Equal(0, stop.intensity);
		// The loop gives way to the stop clip, which plays once; the loop comes back with nitro.
		Play.Do("release N", "wait 0.1");
		Assert.Equal("nitroStop", snd[2].clip.name);
		Play.Do("wait 0.6");
		Assert.False(snd[2].isPlaying);
		Play.Do("hold N", "wait 0.1");
		Assert.Equal("nitro", snd[2].clip.name);
		// Running dry plays the stop clip; asking with the tank empty sounds once a press.
		car.nitro = 1;
		Play.Do("wait 0.5");
		Assert.Equal("nitroStop", snd[2].clip.name);
		Play.Do("release N", "wait 0.1", "hold N", "wait 0.5", "release N");
		// Single() requires exactly one one-shot on the nitro source over the whole test.
		Assert.Equal("nitroStop", snd[2].oneShots.Single().name);

		// Braking while still rolling forward lights the stop lamps; below -1 forwardSpeed the
		// reverse lamp takes over and the stop lamps go dark.
		Play.Do("release UpArrow", "hold DownArrow", "wait 0.3");
		Assert.Equal(1, stop.intensity);
		Assert.Equal(0, reverse.intensity);
		Play.Until(() => car.forwardSpeed < -1, 5);
		Play.Do("wait 0.3");
		Assert.Equal(1, reverse.intensity);
		Assert.Equal(0, stop.intensity);
		Play.Do("release DownArrow", "wait 0.5");
		Assert.Equal(0, reverse.intensity);

		// Into the wall at the end of the straight.
		Play.Do("key R", "hold UpArrow");
		Play.Until(() => car.damage > 0, 8);
		// Only the start of the crash clip's name is checked; a second later smoke particles and
		// the skid clip must be present.
		Assert.StartsWith("crash", snd[0].clip.name);
		Assert.True(snd[0].isPlaying);
		Play.Do("wait 1");
		Assert.True(car.GetComponentInChildren<ParticleSystem>().particleCount > 0);
		Assert.Equal("skid", snd[1].clip.name);
	}
}
