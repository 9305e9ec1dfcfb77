/*
 * Maps a menu button's action string to a global game operation; strings with no matching case do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MenuBtnActions {
	
	
	private static Dictionary<string, int> ba;
	
	public static void doAction(string act, bool switchState){
		switch(act){
			case "resume":
				Globals.unpause(false);
				break;
			case "restart":
				Globals.restartRace();
				break;
			case "nextrace":
				
				// Advances the level before loading the loading scene.
				Globals.level = Globals.level + 1;
				Application.LoadLevel("LoadingScreen");
				break;
			case "startrace":
				Globals.level = 1;
				Globals.StartRace();
				break;
			case "playerColorNext":
				break;
			case "playerColorPrev":
				break;
			case "gotoPickScreen":
				Application.LoadLevel("carSelectionScreen");
				break;
			case "backToMain":
				Application.LoadLevel("FrontScreen3D");
				// Unpauses after requesting the front-screen load.
				Globals.unpause(true);
				break;
			case "quitGame":
				Application.Quit();
				break;
			case "soundToggle":
				// Flips the global sound flag.
				if(Globals.soundEnabled){
					Globals.soundEnabled = false;
				}else{
					Globals.soundEnabled = true;
				}	
				
				break;
			case "newGame":
				GameObject.Find("Menus").GetComponent<Animation>().Play();
				break;
			
		}
	}
}
