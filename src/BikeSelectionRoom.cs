/*
 * Shows a spinning car preview where the player steps through paint and decal choices. Start
 * copies the inspector material arrays into Globals, sets the default indices and applies them.
 * Each Next or Previous method moves Globals.chosenColor or Globals.chosenModel by one, wrapping
 * at the array ends, and then calls setChosen. setChosen puts both materials on CarBody and shows
 * the light set that matches the model. The indices live in Globals, so later scenes read the same
 * selection.
 */
using UnityEngine;

public class BikeSelectionRoom : MonoBehaviour 
{
	public Material[] carColor;
	public Material[] carDecal;
	/// <summary>
	/// Working copy of CarBody's materials, with paint in slot 0 and decal in slot 1;
	/// renderer.materials returns a copy, so the whole array is assigned back in setChosen.
	/// </summary>
	protected Material[] mats;

	public Transform carlights;

	public int rotationSpeed = 10;

	void Start()
	{
		Globals.chosenColor = 0;
		// The default model index is 4, so playerDecals needs at least five entries for mats[1]
		// below to be in range.
		Globals.chosenModel = 4;

		//Get Current Materials
		mats = GameObject.Find("CarBody").renderer.materials;

        //Create color slots in globals
        Globals.playerColors = new Material[carColor.Length];
        Globals.playerDecals = new Material[carDecal.Length];

        //Set all player color materials in globals
        for (int i = 0; i < carColor.Length; i++)
            Globals.playerColors[i] = carColor[i];

        //Set all player decals in globals
        for (int j = 0; j < carDecal.Length; j++)
            Globals.playerDecals[j] = carDecal[j];

        //Set the default colors in the materials
        mats[0] = Globals.playerColors[Globals.chosenColor];
        mats[1] = Globals.playerDecals[Globals.chosenModel];

        Globals.unpause(true);
        setChosen();

        Globals.loadingFrontScreen = false;
	}

    void Update()
    {
        // rotationSpeed is in degrees per second about Y; at 10, a 0.02 s frame turns the car 0.2
        // degrees.
        transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
    }

	public void NextColor()
	{
		Globals.chosenColor++;
		// Wraps forward, for example with 3 colors the index goes 2, then 3, then back to 0.
		if(Globals.chosenColor >= Globals.playerColors.Length)
		{
			Globals.chosenColor = 0;
		}
		setChosen();
	}

	public void PreviousColor()
	{
		Globals.chosenColor--;
		if(Globals.chosenColor < 0)
		{
			Globals.chosenColor = Globals.playerColors.Length - 1;
		}
		setChosen();
	}

	public void NextModel()
	{
		Globals.chosenModel++;
		if(Globals.chosenModel >= Globals.playerDecals.Length)
		{
			Globals.chosenModel = 0;
		}
		setChosen();
	}

	public void PreviousModel()
	{
		Globals.chosenModel--;
		if(Globals.chosenModel < 0)
		{
			Globals.chosenModel = Globals.playerDecals.Length - 1;
		}
		setChosen();
	}

	private void setChosen()
	{
		mats[0] = Globals.playerColors[Globals.chosenColor];
		mats[1] = Globals.playerDecals[Globals.chosenModel];
		GameObject.Find("CarBody").renderer.materials = mats;

		if(carlights != null)
		{
			// Light sets are named LightsCar1 to LightsCar5, so the 1-based name for index i is i
			// + 1; only the set at chosenModel is turned on, and a model index of 5 or more turns
			// every set off.
			for(int i = 0; i < 5; i++)
			{
				bool showLights = false;
				if(i == Globals.chosenModel)
				{
					showLights = true;
				}

				string name = "LightsCar" + (i + 1);
				carlights.FindChild(name).gameObject.SetActive(showLights);
			}
		}
	}
}
