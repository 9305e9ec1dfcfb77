/*
 * Dresses the win-screen car in the paint, decal and light set chosen in Globals, and sets
 * Globals.level back to 1. SetColor writes the paint to material slot 0 and the decal to slot 2 of
 * CarGraphics. It then turns on the matching light set and its two stop lights and two reverse
 * lights. It sets autoOff on each LensFlareLight, so the lights fade out on their own.
 */
using UnityEngine;

public class CarWinScreen : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		SetColor(Globals.playerColors[Globals.chosenColor], Globals.playerDecals[Globals.chosenModel], Globals.chosenModel);
		Globals.level = 1;
	}

	private LensFlareLight _lightStopL;
	private LensFlareLight _lightStopR;
	private LensFlareLight _lightRevL;
	private LensFlareLight _lightRevR;

	public void SetColor(Material c, Material d, int lightsPres)
	{
		// renderer.materials returns a copy, so the edited array is assigned back whole.
		Material[] m = transform.FindChild("CarGraphics").renderer.materials;
		m[0] = c;
		m[2] = d;
		transform.FindChild("CarGraphics").renderer.materials = m;

		// lightsPres is the 0-based model index and the light set names are 1-based.
		Transform tr = transform.FindChild("Lights").transform.FindChild("LightsCar" + (lightsPres + 1));
		tr.gameObject.SetActive(true);

		Transform tr2 = tr.FindChild("StopLightL");
		tr2.gameObject.SetActive(true);
		_lightStopL = tr2.GetComponent<LensFlareLight>();
		_lightStopL.autoOff = true;
		
		tr2 = tr.FindChild("StopLightR");
		tr2.gameObject.SetActive(true);
		_lightStopR = tr2.GetComponent<LensFlareLight>();
		_lightStopR.autoOff = true;
		
		tr2 = tr.FindChild("ReverseLightL");
		tr2.gameObject.SetActive(true);
		_lightRevL = tr2.GetComponent<LensFlareLight>();
		_lightRevL.autoOff = true;
		
		tr2 = tr.FindChild("ReverseLightR");
		tr2.gameObject.SetActive(true);
		_lightRevR = tr2.GetComponent<LensFlareLight>();
		_lightRevR.autoOff = true;
	}
}
