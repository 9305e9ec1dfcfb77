/*
 * Handles in-game menu buttons chosen by the action field: resume, restart, back to the front
 * screen, next race, and the sound and music toggles. Start sets the toggle labels from Globals so
 * they match the current settings. Every scene change loads the LoadingScreen scene and then calls
 * Globals.unpause(true).
 */
using UnityEngine;

public class inGameButtonActions : MonoBehaviour {
	
	public enum carMenu {
		none = 0,
		Resume,
		RestertRace,
		BackToMain,
		NextRace,
		soundToggle,
		musicToggle
	};
	
	public carMenu action = carMenu.none;
	
	void Start() {
		if(action == carMenu.soundToggle) {
			if(Globals.soundEnabled) {
				transform.FindChild("Label").GetComponent<UILabel>().text = "Sound: On";
			} else {
				transform.FindChild("Label").GetComponent<UILabel>().text = "Sound: Off";
			}
		}
		if(action == carMenu.musicToggle) {
			if(Globals.musicEnabled) {
				transform.FindChild("Label").GetComponent<UILabel>().text = "Music: On";
			} else {
				transform.FindChild("Label").GetComponent<UILabel>().text = "Music: Off";
			}
		}
	}
	
	void OnClick () {
		switch(action) {
			case carMenu.Resume:
				Globals.unpause(false);
				break;
			case carMenu.RestertRace:
				Globals.restartRace();
				break;
			case carMenu.BackToMain:
				BackToMain();
				break;
			case carMenu.NextRace:
				// The level is raised before LoadingScreen loads.
				Globals.level += 1;
				Application.LoadLevel("LoadingScreen");
				Globals.unpause(true);
				break;
			case carMenu.soundToggle:
				ToggleSound();
				break;
			case carMenu.musicToggle:
				ToggleMusic();
				break;
			default:
				break;
		}
	}
	
	void BackToMain() {
		// Globals.loadingFrontScreen is set before LoadingScreen loads.
		Globals.loadingFrontScreen = true;
		Application.LoadLevel("LoadingScreen");
		Globals.unpause(true);
	}
	
	void ToggleSound() {
		Globals.soundEnabled = !Globals.soundEnabled;
        if (Globals.soundEnabled)
        {
            // Sound is switched through the master AudioListener volume, which affects every audio
            // source, music included.
            AudioListener.volume = 1.0F;
            transform.FindChild("Label").GetComponent<UILabel>().text = "Sound: On";
        }
        else
        {
            AudioListener.volume = 0.0F;
            transform.FindChild("Label").GetComponent<UILabel>().text = "Sound: Off";
        }
	}
	
	void ToggleMusic() {
		Globals.musicEnabled = !Globals.musicEnabled;
		// Music is found by the name of its instantiated object. If none exists, only the flag and
		// the label change. 0.5 is the volume used for on.
		GameObject audioHolder = GameObject.Find("Song(Clone)");
		if(Globals.musicEnabled) {
			if(audioHolder) {
				audioHolder.audio.volume = 0.5f;
			}
			transform.FindChild("Label").GetComponent<UILabel>().text = "Music: On";
		} else {
			if(audioHolder) {
				audioHolder.audio.volume = 0.0f;
			}
			transform.FindChild("Label").GetComponent<UILabel>().text = "Music: Off";
		}
	}
}
