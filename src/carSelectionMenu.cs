/*
 * Routes a UI button click, chosen by its action field, to the bike selection room or to starting
 * a race. Model and colour buttons call BikeSelectionRoom on FrontScreenGuiCamera. Past level 1,
 * the start button first swaps in a new-or-continue panel. That panel's buttons then reset the
 * level to 1 or keep it before calling Globals.StartRace.
 */
using UnityEngine;

public class carSelectionMenu : MonoBehaviour {
	
	
	public enum carMenu {
		none,
		NextCar,
		PrevCar,
		NextColor,
		PrevColor,
		StartRace,
		StartNew,
		Continue
	};
	
	public carMenu action = carMenu.none;
	
	
	/// <summary>
	/// Receives the click message; none does nothing.
	/// </summary>
	void OnClick () {
		switch(action) {
			case carMenu.NextCar: 
				nextCar();
				break;
			case carMenu.NextColor:
				nextColor();
				break;
			case carMenu.PrevCar: 
				prevCar();
				break;
			case carMenu.PrevColor:
				prevColor();
				break;
			case carMenu.StartRace:
				startRace();
				break;
			case carMenu.StartNew:
				StartNew();
				break;
			case carMenu.Continue:
				ContinueLast();
				break;
			default:
				break;
		}
	}
	
	void nextCar() {
		GameObject.Find("FrontScreenGuiCamera").GetComponent<BikeSelectionRoom>().NextModel();
	}
	
	void nextColor() {
		GameObject.Find("FrontScreenGuiCamera").GetComponent<BikeSelectionRoom>().NextColor();
	}
	
	void prevCar() {
		GameObject.Find("FrontScreenGuiCamera").GetComponent<BikeSelectionRoom>().PreviousModel();
	}
	
	void prevColor() {
		GameObject.Find("FrontScreenGuiCamera").GetComponent<BikeSelectionRoom>().PreviousColor();
	}
	
	void startRace() {
		// Sending the choosing panel to z -1000 and the newOrContinue panel to the origin swaps
		// which one is in view. At level 1 there is nothing to continue, so the race starts at
		// once.
		if (Globals.level>1) {
            GameObject.Find("UIRoot/Camera/Anchor/Panel/choosing").transform.localPosition = new Vector3(0, 0, -1000);
            GameObject.Find("UIRoot/Camera/Anchor/Panel/newOrContinue").transform.localPosition = Vector3.zero;
        }
		else Globals.StartRace();
	}
	
	void StartNew() {
        Globals.level = 1;
		Globals.StartRace();
	}
	
	void ContinueLast() {
		Globals.StartRace();
	}
}
