/*
 * Drives the race HUD and the pause behaviour. Start registers the component in Globals, caches
 * the labels, finds RaceData, shows the place or time panel by race type, and fades the flash
 * sprite. Update reads keys, eases Time.timeScale toward zero while paused and slides the pause
 * menu, then writes time, lap, nitro, damage and place for players[0]. startCountDown runs the
 * start lights, then sets Globals.raceIsOn and calls Globals.startRace. Other code calls
 * DisplayNotification, the nitro-line methods and playSFX.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class inGameGui : MonoBehaviour {
	
	private bool paused = false;

	
	/// <summary>
	/// Copied from Time.fixedDeltaTime each Update.
	/// </summary>
	public float deltaT = 0;
	/// <summary>
	/// Written to Time.timeScale every frame after clamping to [0, 100].
	/// </summary>
	public float timeScl = 1;
	public bool Pause = false;
	/// <summary>
	/// Real seconds since the previous Update, taken from realtimeSinceStartup so it keeps
	/// advancing while Time.timeScale is 0.
	/// </summary>
	public float localDeltaT = 0;
	private float lastLocalDeltaT = 0;
	
	private Transform menupause;
	
	

	private TextMesh txtLap;
	private TextMesh txtLap_sh;
	private TextMesh txtPos;
	private TextMesh txtPos_sh;
	private TextMesh txtTmeLap;
	private TextMesh txtTmeLap_sh;
	private TextMesh txtTmeRace;
	private TextMesh txtTmeRace_sh;
	protected RaceData _raceData;
	public gpsMinimap _gps;
	public spdMeter _spdMeter;
	public enum sfxEnum {
		notification, countdown, lostrace, repair, nitro
	};
	public Transform gameGuiHolder;
	public Transform predRaceHolder;
	
	protected UILabel _lblTime;
	protected UILabel _lblLapTime;
	protected UILabel _lblBest;
	protected UILabel _lblPos;
	protected UILabel _lblPosSuf;
	protected UILabel _lblPosTotal;
	protected UILabel _lblDamage;
	protected UILabel _lblPlayerLap;
	protected UILabel _lblPlayerTime;
	protected UILabel _lblNitro;
	
	public Transform lblTime;
	public Transform lblLapTime;
	public Transform lblBest;
	public Transform lblPos;
	public Transform lblPosSuf;
	public Transform lblPosTotal;
	public Transform lblDamage;
	public Transform lblPlayerLap;
	public Transform lblPlayerTime;
	public Transform lblNitro;
	
	public AudioClip sndCountdown;
	public AudioClip sndNotification;
	public AudioClip sndWiner;
	public AudioClip sndLooser;
	public AudioClip sndPickupNitro;
	public AudioClip sndPickupRepair;
	
	public Transform nitroBar;
	private Transform nitroLines;
	
	public Transform _inGameMenu;
	public Transform _inGameGUI;
	public Transform _predraceScreen;
	
	private Transform _anchor;
	private AudioSource _audioSrc;

	public GameObject[] _StartLights;
	
	public Material _StartLightRed;
	public Material _StartLightYellow;
	public Material _StartLightGreen;
	
	public GameObject _TouchInput;
	
	private bool canUpdate = false;
	
	void Start () {
		Debug.Log("InGameGUI Start");
		Globals._inGameGui = this;
		_audioSrc = GetComponent<AudioSource>();
		GameObject.Find("_InGameGUI/Camera/Anchor/PredRace/RaceInfo").transform.GetComponent<UILabel>().text = Globals.raceInfo;
		

		lastLocalDeltaT = Time.realtimeSinceStartup;
		
		if(lblTime)
			_lblTime = lblTime.GetComponent<UILabel>();
		// The time label shows a placeholder until Update first writes it.
		if(_lblTime)
			_lblTime.text = "--:--:--";
		if(lblLapTime)
			_lblLapTime = lblLapTime.GetComponent<UILabel>();
		if(lblBest)
			_lblBest = lblBest.GetComponent<UILabel>();
		if(lblPos)
			_lblPos = lblPos.GetComponent<UILabel>();
		if(lblPosSuf)
			_lblPosSuf = lblPosSuf.GetComponent<UILabel>();
		if(lblPosTotal)
			_lblPosTotal = lblPosTotal.GetComponent<UILabel>();
		if(lblDamage)
			_lblDamage = lblDamage.GetComponent<UILabel>();
		if(lblPlayerLap)
			_lblPlayerLap = lblPlayerLap.GetComponent<UILabel>();
		if(lblPlayerTime)
			_lblPlayerTime = lblPlayerTime.GetComponent<UILabel>();
		if(lblNitro)
			_lblNitro = lblNitro.GetComponent<UILabel>();
		
		// RaceData's Awake has run before this Start, so raceTime and positions are ready to read.
		_raceData = GameObject.FindGameObjectWithTag("WaypointMaster").GetComponent<RaceData>();
		_anchor = transform.FindChild("Camera").FindChild("Anchor");
		
		_lblPlayerTime.text = MathExt.formatTime(_raceData.raceTime);
		
		// A time trial shows the countdown clock instead of the place indicator.
		if (_raceData.raceType==RaceData.RaceType.TimeTrial) {
			GameObject.Find("_InGameGUI/Camera/Anchor/InGame/Place").SetActive(false);
			GameObject.Find("_InGameGUI/Camera/Anchor/InGame/Time").SetActive(true);
		} else {
			GameObject.Find("_InGameGUI/Camera/Anchor/InGame/Place").SetActive(true);
			GameObject.Find("_InGameGUI/Camera/Anchor/InGame/Time").SetActive(false);
		}
		
		StartCoroutine(fadeOut(GameObject.Find("_InGameGUI/Camera/Anchor/PredRace/flash").GetComponent<UISprite>(),1f));
		
		nitroLines = transform.FindChild("Camera/Anchor/NitroFx/lines").transform;
		
		canUpdate = true;
	}
	
	/// <summary>
	/// Moves the sprite to the origin, then lowers alpha by the scaled deltaTime each frame until
	/// it reaches zero. At time scale 1 this takes about one second; while the time scale is 0 the
	/// fade holds.
	/// </summary>
	private IEnumerator fadeOut(UISprite spr, float t) {
		
		spr.transform.localPosition = Vector3.zero;
		Color c = spr.color;
		c.a=1;
		while(c.a > 0) {
			yield return null;
			c.a -= Time.deltaTime;
			spr.color = c;
        }
	}

	private void Update() {
		// Real time is used so the pause slowdown below still moves after Time.timeScale reaches
		// 0.
		localDeltaT = Time.realtimeSinceStartup - lastLocalDeltaT;
		lastLocalDeltaT = Time.realtimeSinceStartup;
		
		// B toggles is_player on players[0].
		if(Input.GetKeyDown(KeyCode.B)) {
			_raceData.players[0].is_player = !_raceData.players[0].is_player;
		}
		
		// PageUp or the skip input loads the next level, up to 9, through LoadingScreen. The skip
		// flag is cleared only when the level actually changes.
		if(Input.GetKeyDown(KeyCode.PageUp) || UniversalInput.SkipKey) {
			if(Globals.level<9) {
				UniversalInput.SkipKey = false;
				Globals.level += 1;
				Application.LoadLevel("LoadingScreen");
				Globals.unpause(true);
			}
		}
		if(Input.GetKeyDown(KeyCode.PageDown) || UniversalInput.PrevKey) {
			if(Globals.level>1) {
				UniversalInput.PrevKey = false;
				Globals.level -= 1;
				Application.LoadLevel("LoadingScreen");
				Globals.unpause(true);
			}
		}
		
		// Pause toggles only while the race is running and the player has not finished. Otherwise
		// PauseKey stays set.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown("p") || UniversalInput.PauseKey) {
            if (Globals.raceIsOn && !Globals.playerFinished)
            {
                UniversalInput.PauseKey = false;
                if (Globals.paused())
                {
                    Globals.unpause(false);
                }
                else
                {
                    Globals.pause();
                }
            }
        }

            //slow down time gradualy for pause effect
            //if pause is pressed slow down the game
            //because of the pause time will not stop but gradualy slow down
            //this can be used in tutorials and other odd times
            if (Globals.paused()) {
			// While paused, timeScl drops by 5 per real second, reaching 0 in about 0.2 s. The
			// menu z goes from -1 at scale 1 to 1026 at scale 0; e.g. scale 0.5 gives 512.5.
			if (timeScl>0) {
				timeScl -= (localDeltaT*5);
			} else {
				timeScl = 0;
			}
			
			Vector3 tmpPos = _inGameMenu.localPosition;
			tmpPos.z = -1f+(1-timeScl)*1027f;
			_inGameMenu.localPosition = tmpPos;
			
		} else {
			//speed up back to normal time when unpaused
			if(Globals.slomo) {
				// In slow motion timeScl climbs toward 0.1 at 5 per real second, and any value at
				// or above 0.1 is set to 0.1.
				if (timeScl<0.1f) {
					timeScl += localDeltaT*5;
				} else {
					timeScl = 0.1f;
				}
			} else {
				// Leaving pause snaps straight back to 1 and returns the menu to z -1 in the same
				// frame.
				if(timeScl < 1f) {
					timeScl = 1f;
					_inGameMenu.localPosition = new Vector3(0,0,-1);
				} else {
					timeScl = 1f;
				}
			}
		}
		
		deltaT=Time.fixedDeltaTime;
		
		//Safety for time out of bounds
		timeScl = timeScl < 0 ? 0: timeScl;
		timeScl = timeScl >100 ? 100: timeScl;
		Time.timeScale = timeScl;
		Pause = paused;
		
		//Update GUI info
		
			_lblPosTotal.text = "/"+Globals.numberOfPlayers.ToString();
		
		if(_raceData == null) {
			Debug.Log("_raceData NULL");
		}
		if(_raceData.players[0] == null) {
			Debug.Log("_raceData.players[0] NULL");
		}
		if(_raceData.players[0].pData == null) {
			Debug.Log("_raceData.players[0].pData NULL");
		}
		if(MathExt.formatTime(_raceData.players[0].pData.raceTime) == null) {
			Debug.Log("MathExt.formatTime(_raceData.players[0].pData.raceTime) NULL");
		}
		
		
		string str = MathExt.formatTime(_raceData.players[0].pData.raceTime);
		
		//update main time
		
			_lblTime.text = str;
			// Nitro and damage show as whole percentages rounded down; e.g. 47.9 shows 47%.
			_lblNitro.text = "Nitro: "+ Mathf.FloorToInt(_raceData.players[0].nitro) + "%";
		
		//update lap time
		str = MathExt.formatTime(_raceData.players[0].pData.lapTime);
		
			_lblLapTime.text = str;
		
		//update best lap

		str = MathExt.formatTime(_raceData.players[0].pData.bestLap);

			_lblBest.text = str;
			
			_lblDamage.text = Mathf.FloorToInt(_raceData.players[0].damage)+"%";
		
		//lap
		int firstPlayer_lap = _raceData.players[0].pData.lap;
		// The shown lap is held to 1..Globals.numberOfLaps, so it reads Lap 1 before the first
		// crossing; the total after the slash comes from RaceData.numberOfLaps.
		if(firstPlayer_lap < 1)
			firstPlayer_lap = 1;
		if(firstPlayer_lap > Globals.numberOfLaps)
			firstPlayer_lap = Globals.numberOfLaps;
		if(_lblPlayerLap)
			_lblPlayerLap.text = "Lap "+ firstPlayer_lap +"/"+ _raceData.numberOfLaps;
		

			if (_raceData.raceType==RaceData.RaceType.TimeTrial) {
				float rtime = _raceData.raceTime;
				// In the last 15 seconds the clock turns red, and nothing here turns it back.
				if(rtime <= 15f) {
					_lblPlayerTime.color = Color.red;
				}
				_lblPlayerTime.text = MathExt.formatTime(rtime);
			} else {
				_lblPos.text = _raceData.positions[0].ToString();
				// The suffix depends on the place value alone, so 11, 12, 13 and 21 all get th.
				switch(_raceData.positions[0]) {
				case 1: _lblPosSuf.text = "st";
					break;
				case 2: _lblPosSuf.text = "nd";
					break;
				case 3: _lblPosSuf.text = "rd";
					break;
				default: _lblPosSuf.text = "th";
					break;
				}
			}

	}
	
	/// <summary>
	/// Puts the pre-race panel at z -1 and the game HUD at z 1026, then starts the light sequence
	/// by name.
	/// </summary>
	public void startCountDown(){
		Globals.introCameraView = false;
		predRaceHolder.localPosition = new Vector3(0, 0, -1);
		gameGuiHolder.localPosition = new Vector3(0, 0, 1026);
		StartCoroutine("StartCounting");
	}
	
	/// <summary>
	/// All lights turn red, and after one second the countdown sound plays. Lights 0 to 7 then turn
	/// yellow, with a one-second wait after lights 1, 3 and 5, so green comes about 4 s after the
	/// start. This needs at least eight entries in _StartLights.
	/// </summary>
	private IEnumerator StartCounting() {
		foreach(GameObject light in _StartLights) {
			light.renderer.material = _StartLightRed;
		}

		yield return new WaitForSeconds(1f);
		
		playSFX(sfxEnum.countdown);
		
		for (int i = 0; i < 8; i++) {
			_StartLights[i].renderer.material = _StartLightYellow;

			if(i==1 || i==3 || i==5) {
				yield return new WaitForSeconds(1f);
			}

		}
		
		foreach(GameObject light in _StartLights) {
			light.renderer.material = _StartLightGreen;
		}
		
		Globals.raceIsOn = true;
		Globals.startRace();
		
	}
	
	
	
	/// <summary>
	/// Stopping and replaying restarts the animation from its start for each new message. Sound
	/// also needs Globals.soundEnabled.
	/// </summary>
	public void DisplayNotification(string nText, Color txtcolor, bool playSound = true) {
		
		
		
		GameObject holder = GameObject.Find("_InGameGUI/Camera/Anchor/Notification/Notif");
		holder.transform.FindChild("Label").GetComponent<UILabel>().text = nText;
		holder.animation.Stop();
		holder.animation.Play();

		if(playSound && Globals.soundEnabled) {
			playSFX(sfxEnum.notification);
		}
	}
	
	public void updateNumOfPlayers() {
	}
	
	
	
	
	/// <summary>
	/// Each call shows the nitro streaks and gives them a random roll of 0 to 359 whole degrees, so
	/// calling it every frame makes them flicker.
	/// </summary>
	public void updateNitroLines(float amount) {
		if(!nitroLines.renderer.enabled) {
			nitroLines.renderer.enabled = true;
		}
		nitroLines.localEulerAngles = new Vector3(0f,180f,UnityEngine.Random.Range(0, 360));
	}
	/// <summary>
	/// Resets the roll to zero and hides the streaks.
	/// </summary>
	public void disableNitroLines() {
		nitroLines.localEulerAngles = new Vector3(0f,180f,0f);
		nitroLines.renderer.enabled = false;
	}
	
	/// <summary>
	/// Each effect plays as a one-shot on the shared AudioSource at its own fixed volume, so
	/// overlapping effects do not cut each other off.
	/// </summary>
	public void playSFX(sfxEnum sfx) {
		switch(sfx) {
			case sfxEnum.countdown:
				_audioSrc.PlayOneShot(sndCountdown,0.7f);
				break;
			case sfxEnum.lostrace:
				_audioSrc.PlayOneShot(sndLooser,1f);
				break;
			case sfxEnum.nitro:
				_audioSrc.PlayOneShot(sndPickupNitro,0.5f);
				break;
			case sfxEnum.repair:
				_audioSrc.PlayOneShot(sndPickupRepair,0.8f);
				break;
			case sfxEnum.notification:
				_audioSrc.PlayOneShot(sndNotification,0.4f);
				break;
			
		}
	}
}
