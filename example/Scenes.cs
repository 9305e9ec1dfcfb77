// The scenes: stand in for the game's Unity scene files. A builder for each scene the code loads
// by name, holding just the objects the scripts look up, the fields the inspector would set and
// the handlers the scene wires to its buttons (NGUI button messages).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	// The race scenes, as LoadigScreenScript loads them for levels 1 to 10.
	static readonly string[] races = {
		"r01_Race_day_02_race", "r02_Race_rain_01_knockout", "r03_Race_sunset_04r_time",
		"r04_Race_fog_03_race", "r05_Race_rain_01r_time", "r06_Race_day_03r_knockout",
		"r07_Race_sunset_04_race", "r08_Race_fog_02r_knockout", "r09", "r10" };
	// Laps and time-trial times of levels 1 to 10, from the loading screen's race info.
	static readonly int[] laps = { 3, 3, 2, 3, 3, 4, 3, 4, 3, 4 };
	static readonly float[] times = { 0, 0, 220, 0, 180, 0, 0, 0, 300, 0 };

	// What a tap on a button runs besides its own scripts' OnClick.
	public static Dictionary<GameObject, Action> handlers = new Dictionary<GameObject, Action>();
	static Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
	static GameObject song;

	public static void Register()
	{
		Add("LoadingScreen", LoadingScreen);
		Add("FrontScreen3D", FrontScreen);
		Add("carSelectionScreen", CarSelection);
		// The win screen has no name in the code; this one is the example's own.
		Add("WinScreen", WinScreen);
		foreach (string name in races)
		{
			string n = name;
			Add(n, () => Race(n));
		}
	}

	static void Add(string name, Action build)
	{
		PlayerLoop.Register(name, () => {
			made.Clear();
			handlers.Clear();
			build();
		});
	}

	static void LoadingScreen()
	{
		const string a = "UICam/Camera/Anchor/";
		Make("UICam/Camera").AddComponent<Camera>();
		Make("UICam").AddComponent<LoadigScreenScript>()._LoadingLabel = Label(a + "Loading", "Loading");
		Rend(a + "PredRace/map", "map");
		Label(a + "PredRace/RaceInfo", "");
		Label(a + "PredRace/info", "Race info");
		Make(a + "PredRace/infoBG").AddComponent<UISprite>();
	}

	static void FrontScreen()
	{
		Make("FrontScreenCamera").AddComponent<FrontScreenCamera>();
		Make("FrontScreenCamera/Main Camera").AddComponent<Camera>();

		MenuController m = Make("FrontScreen").AddComponent<MenuController>();
		m._TitlePanel = Make("FrontScreen/Title");
		m._TitlePanel.AddComponent<Animation>().Play();
		m._TitlePanel.AddComponent<MainMenu>();
		Label("FrontScreen/Title/Label", "Tap to start");

		// Three pages of levels: 1-4, 5-8, 9-10; a level past the highest reached keeps its lock.
		const string a = "FrontScreen/LevelSelection/";
		m._LevelSelectionPanel = Make("FrontScreen/LevelSelection");
		m._LevelButtons = new UIButton[10];
		m._Locks = new GameObject[10];
		Action[] select = { m.SelectLevel1, m.SelectLevel2, m.SelectLevel3, m.SelectLevel4, m.SelectLevel5,
			m.SelectLevel6, m.SelectLevel7, m.SelectLevel8, m.SelectLevel9, m.SelectLevel10 };
		for (int i = 0; i < 10; i++)
		{
			string b = a + "Levels" + (i / 4) + "/Level" + (i + 1);
			m._LevelButtons[i] = Button(b, "Level " + (i + 1), select[i]).GetComponent<UIButton>();
			m._Locks[i] = Label(b + "/Lock", "Locked").gameObject;
		}
		m._Levels0Panel = Make(a + "Levels0");
		m._Levels1Panel = Make(a + "Levels1");
		m._Levels2Panel = Make(a + "Levels2");
		m._LevelsLeftButton = Button(a + "Left", "<", m.LevelsLeftButtonPressed);
		m._LevelsRightButton = Button(a + "Right", ">", m.LevelsRightButtonPressed);
		m._Levels1Panel.SetActive(false);
		m._Levels2Panel.SetActive(false);
		m._LevelsLeftButton.SetActive(false);
		m._LevelSelectionPanel.SetActive(false);
		Button("FrontScreen/Video", "Free video", m.PlayAVideo);

		// The song prefab: a looped clip that plays on awake and keeps itself across scenes.
		if (song == null)
		{
			song = PlayerLoop.Prefab("Song");
			AudioSource s = song.AddComponent<AudioSource>();
			s.clip = new AudioClip("menu song", 120);
			s.loop = true;
			s.volume = 0.5f;
			s.Play();
			song.AddComponent<DontDestroyHelper>();
		}
		m._SongPrefab = song;
		// What MenuBtnActions' newGame plays.
		Make("Menus").AddComponent<Animation>();
	}

	static void CarSelection()
	{
		GameObject cam = Make("FrontScreenGuiCamera");
		cam.AddComponent<Camera>();
		BikeSelectionRoom room = cam.AddComponent<BikeSelectionRoom>();
		room.carColor = Mats("Red", "Blue", "Yellow");
		room.carDecal = Mats("Decal1", "Decal2", "Decal3", "Decal4", "Decal5");
		Rend("Car/CarBody", "Body", "Decal");
		room.carlights = Make("Car/Lights").transform;
		for (int i = 1; i <= 5; i++)
			Make("Car/Lights/LightsCar" + i).AddComponent<Light>();

		const string a = "UIRoot/Camera/Anchor/Panel/";
		Make("UIRoot/Camera").AddComponent<Camera>();
		Choice(a + "choosing/NextCar", "Next car", carSelectionMenu.carMenu.NextCar);
		Choice(a + "choosing/PrevCar", "Previous car", carSelectionMenu.carMenu.PrevCar);
		Choice(a + "choosing/NextColor", "Next colour", carSelectionMenu.carMenu.NextColor);
		Choice(a + "choosing/PrevColor", "Previous colour", carSelectionMenu.carMenu.PrevColor);
		Choice(a + "choosing/StartRace", "Start race", carSelectionMenu.carMenu.StartRace);
		// Off screen until StartRace asks: new game or continue.
		Choice(a + "newOrContinue/New", "New game", carSelectionMenu.carMenu.StartNew);
		Choice(a + "newOrContinue/Continue", "Continue", carSelectionMenu.carMenu.Continue);
		Make(a + "newOrContinue").transform.localPosition = new Vector3(0, 0, -1000);
	}

	// The chosen car on a stand; CarWinScreen colours it and shows its lights.
	static void WinScreen()
	{
		Make("Main Camera").AddComponent<Camera>();
		Make("WinCar").AddComponent<CarWinScreen>();
		Rend("WinCar/CarGraphics", "Body", "Glass", "Decal");
		for (int i = 1; i <= 5; i++)
		{
			string set = "WinCar/Lights/LightsCar" + i;
			foreach (string l in new string[] { "StopLightL", "StopLightR", "ReverseLightL", "ReverseLightR" })
			{
				Make(set + "/" + l).AddComponent<LensFlareLight>();
				Make(set + "/" + l + "/Sphere");
			}
			Make(set).SetActive(false);
		}
	}

	// One race scene, read from its name: "knockout" an elimination race, "time" a time trial, an
	// "r" just before that part a reversed track. The level number gives laps and time; r09, with
	// no type in its name, is the 5:00 time trial the loading screen gives it.
	static void Race(string name)
	{
		int level = int.Parse(name.Substring(1, 2));
		int cut = name.LastIndexOf('_');
		GameObject master = Make("WaypointMaster");
		master.tag = "WaypointMaster";
		RaceData race = master.AddComponent<RaceData>();
		race.raceType = name.Contains("knockout") ? RaceData.RaceType.Elimination
			: name.Contains("time") || name == "r09" ? RaceData.RaceType.TimeTrial : RaceData.RaceType.Race;
		race.reversed = cut > 0 && name[cut - 1] == 'r';
		race.numberOfLaps = laps[level - 1];
		if (race.raceType == RaceData.RaceType.TimeTrial)
			race.raceTime = times[level - 1];

		// A rounded rectangle about 200 m round, waypoint 0 half-way along its right side.
		List<Vector3> loop = new List<Vector3>();
		loop.Add(new Vector3(18, 0, 0));
		for (int k = 0; k < 4; k++)
			for (int s = 0; s <= 2; s++)
			{
				float r = (90 * k + 45 * s) * Mathf.Deg2Rad;
				loop.Add(new Vector3((k == 0 || k == 3 ? 8 : -8) + 10 * Mathf.Cos(r), 0, (k < 2 ? 25 : -25) + 10 * Mathf.Sin(r)));
			}
		race.waypoints = new Transform[loop.Count];
		for (int i = 0; i < loop.Count; i++)
		{
			GameObject wp = Make("WaypointMaster/Waypoint" + i);
			wp.transform.position = loop[i];
			wp.AddComponent<Waypoint>();
			race.waypoints[i] = wp.transform;
		}

		// The cars line up two by two behind waypoint 0, facing the way the race goes round. A time
		// trial holds the player's car alone.
		Vector3 dir = (loop[0] - loop[race.reversed ? 1 : loop.Count - 1]).normalized;
		Vector3 right = new Vector3(dir.z, 0, -dir.x);
		float heading = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
		race.players = new MCar[race.raceType == RaceData.RaceType.TimeTrial ? 1 : 4];
		for (int i = 0; i < race.players.Length; i++)
		{
			Vector3 at = loop[0] - dir * (6 + 6 * (i / 2)) + right * (i % 2 == 0 ? -2 : 2);
			race.players[i] = Car.Build(i == 0 ? "Player" : "Car" + (i + 1), at, heading, i == 0).GetComponent<MCar>();
		}
		Make("DummyHelper");

		GameObject ground = Make("Ground");
		ground.layer = LayerMask.NameToLayer("Track");
		BoxCollider box = ground.AddComponent<BoxCollider>();
		box.center = new Vector3(0, -0.5f, 0);
		box.size = new Vector3(1000, 1, 1000);
		// A wall past the end of the start straight: it stops a car that runs on, and pushes the
		// camera in (layer 10).
		GameObject wall = Make("Wall");
		wall.layer = 10;
		wall.transform.position = loop[0] + dir * 45 + Vector3.up * 2.5f;
		wall.AddComponent<BoxCollider>().size = new Vector3(60, 5, 1);

		Powerup("Nitro", Powerups.powerupType.Nitro, loop[0] + dir * 12 - right * 2);
		Powerup("Repair", Powerups.powerupType.Repair, new Vector3(-18, 0, 0));
		Rend("Arrows", "ArrowsFrame", "Arrows").gameObject.AddComponent<StreliceAnim>();
		Make("Arrows").transform.position = new Vector3(26, 1, 30);

		inGameGui g = InGameGui();

		GameObject rig = Make("CameraRig");
		rig.transform.position = loop[0] - dir * 20 + Vector3.up * 4;
		rig.transform.eulerAngles = new Vector3(10, heading, 0);
		rig.AddComponent<CameraFollowAlt>();
		Make("CameraRig/CameraObj").AddComponent<Camera>();
		HandHoldCameraFX fx = Make("CameraRig/CameraObj").AddComponent<HandHoldCameraFX>();
		fx.drunkRotation = new Vector3(2, 2, 1);
		fx.drunkPosition = new Vector3(0.3f, 0.2f, 0.3f);

		Make("MiniMapCamera").AddComponent<Camera>();
		g._gps = Make("MiniMapCamera").AddComponent<gpsMinimap>();
	}

	// The race's GUI: pre-race info, the HUD with the start lights (shown through the countdown),
	// the end-race table, news, the in-race menu and the touch buttons.
	static inGameGui InGameGui()
	{
		const string a = "_InGameGUI/Camera/Anchor/";
		GameObject gui = Make("_InGameGUI");
		Make("_InGameGUI/Camera").AddComponent<Camera>();
		gui.AddComponent<AudioSource>();
		inGameGui g = gui.AddComponent<inGameGui>();
		g.sndCountdown = new AudioClip("countdown", 4);
		g.sndNotification = new AudioClip("notification", 1);
		g.sndWiner = new AudioClip("winner", 3);
		g.sndLooser = new AudioClip("loser", 3);
		g.sndPickupNitro = new AudioClip("nitro pickup", 1);
		g.sndPickupRepair = new AudioClip("repair pickup", 1);

		g._predraceScreen = g.predRaceHolder = Make(a + "PredRace").transform;
		Label(a + "PredRace/RaceInfo", "");
		Make(a + "PredRace/flash").AddComponent<UISprite>();
		g._StartLights = new GameObject[8];
		for (int i = 0; i < 8; i++)
			g._StartLights[i] = Rend(a + "InGame/Lights/Light" + (i + 1), "LightOff").gameObject;
		g._StartLightRed = new Material("LightRed");
		g._StartLightYellow = new Material("LightYellow");
		g._StartLightGreen = new Material("LightGreen");

		g._inGameGUI = g.gameGuiHolder = Make(a + "InGame").transform;
		g.lblTime = Label(a + "InGame/RaceTime", "").transform;
		g.lblLapTime = Label(a + "InGame/LapTime", "").transform;
		g.lblBest = Label(a + "InGame/BestLap", "").transform;
		g.lblPlayerLap = Label(a + "InGame/Lap", "").transform;
		g.lblPos = Label(a + "InGame/Place", "").transform;
		g.lblPosSuf = Label(a + "InGame/Place/Suf", "").transform;
		g.lblPosTotal = Label(a + "InGame/Place/Total", "").transform;
		g.lblPlayerTime = Label(a + "InGame/Time", "").transform;
		g.lblDamage = Label(a + "InGame/Damage", "").transform;
		g.lblNitro = Label(a + "InGame/Nitro", "").transform;

		Make(a + "EndRacePanel").AddComponent<EndRaceTable>();
		for (int i = 1; i <= 4; i++)
		{
			Make(a + "EndRacePanel/racer" + i + "/ico").AddComponent<UISprite>();
			Label(a + "EndRacePanel/racer" + i + "/lbl_time", "");
			Label(a + "EndRacePanel/racer" + i + "/lbl_bestlap", "");
		}
		Menu(a + "EndRacePanel/btnNext", "Next race", inGameButtonActions.carMenu.NextRace);
		Menu(a + "EndRacePanel/btnMain", "Main menu", inGameButtonActions.carMenu.BackToMain);
		Label(a + "EndRacePanel/notFirst", "Win the race to go on");

		Label(a + "BadNews/Label", "");
		Label(a + "BadNews/LabelSmall", "");
		Label(a + "GoodNews/Label", "");
		Label(a + "Notification/Notif/Label", "");
		Make(a + "Notification/Notif").AddComponent<Animation>();

		g._inGameMenu = Make(a + "Menu").transform;
		Menu(a + "Menu/Resume", "Resume", inGameButtonActions.carMenu.Resume);
		Menu(a + "Menu/Restart", "Restart race", inGameButtonActions.carMenu.RestertRace);
		Menu(a + "Menu/Main", "Main menu", inGameButtonActions.carMenu.BackToMain);
		Menu(a + "Menu/Next", "Next race", inGameButtonActions.carMenu.NextRace);
		Menu(a + "Menu/Sound", "", inGameButtonActions.carMenu.soundToggle);
		Menu(a + "Menu/Music", "", inGameButtonActions.carMenu.musicToggle);

		// Panels are hidden at z = -1 and shown at z = 1026.
		foreach (string p in new string[] { "EndRacePanel", "BadNews", "GoodNews", "Menu" })
			Make(a + p).transform.localPosition = new Vector3(0, 0, -1);

		g._TouchInput = Make(a + "TouchPanel");
		foreach (ButtonController.Type t in Enum.GetValues(typeof(ButtonController.Type)))
		{
			Make(a + "TouchPanel/" + t).AddComponent<ButtonController>().buttonType = t;
			Label(a + "TouchPanel/" + t + "/Label", t.ToString());
		}

		Renderer lines = Rend(a + "NitroFx/lines", "NitroLines");
		lines.enabled = false;
		lines.gameObject.AddComponent<NitroLines>();
		return g;
	}

	static void Powerup(string name, Powerups.powerupType type, Vector3 at)
	{
		GameObject go = Make(name);
		go.transform.position = at + Vector3.up;
		go.AddComponent<Powerups>().pupType = type;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 3, 2);
		Make(name + "/Sphere");
		Make(name + "/icon");
	}

	// The object at a path, made with its parents the first time it is asked for.
	static GameObject Make(string path)
	{
		GameObject go;
		if (made.TryGetValue(path, out go))
			return go;
		int cut = path.LastIndexOf('/');
		go = new GameObject(path.Substring(cut + 1));
		if (cut > 0)
		{
			go.transform.parent = Make(path.Substring(0, cut)).transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		made[path] = go;
		return go;
	}

	static UILabel Label(string path, string text)
	{
		UILabel l = Make(path).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// A button with its label; wired runs on a tap.
	static GameObject Button(string path, string text, Action wired = null)
	{
		GameObject go = Make(path);
		go.AddComponent<UIButton>();
		Label(path + "/Label", text);
		if (wired != null)
			handlers[go] = wired;
		return go;
	}

	static void Choice(string path, string text, carSelectionMenu.carMenu action)
	{
		Button(path, text).AddComponent<carSelectionMenu>().action = action;
	}

	static void Menu(string path, string text, inGameButtonActions.carMenu action)
	{
		Button(path, text).AddComponent<inGameButtonActions>().action = action;
	}

	static Renderer Rend(string path, params string[] materials)
	{
		Renderer r = Make(path).AddComponent<Renderer>();
		r.sharedMaterials = Mats(materials);
		return r;
	}

	static Material[] Mats(params string[] names)
	{
		return Array.ConvertAll(names, n => new Material(n));
	}
}
