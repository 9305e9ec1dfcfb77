/*
 * Scales a flare sprite and an optional Light by an intensity from 0 to 1. Each frame Update turns
 * the flareObj child toward Globals.mainCamera and fades it by how directly the light faces the
 * camera. With autoOff set, Update also lowers the intensity toward zero at 1/switchSpeed per
 * second. ForceLightOn raises it at twice that rate, so calling it every frame holds the light on.
 */
using UnityEngine;

public class LensFlareLight : MonoBehaviour 
{
	private Transform _flare;
	private Color flareCol;
	
	private float maxLightInt;
	
	private Light _light;
	
	private float _intensity;
	private float _dirIntensity;

	public float switchSpeed = 0.1f;

	public bool autoOff;

	private Transform sph;

	// Use this for initialization
	void Start () 
	{
		_flare = transform.FindChild("flareObj");
		_light = transform.GetComponent<Light>();

		sph = transform.FindChild("Sphere");
		// The Sphere child is hidden at start.
		sph.gameObject.SetActive(false);

		if(_light)
		{
			// The Light's intensity set in the editor becomes the value that full intensity maps
			// to.
			maxLightInt = _light.intensity;
		}

		_intensity = 1;
		_dirIntensity = 1;
		setIntensity(_intensity);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_flare)
		{
			_flare.transform.LookAt(Globals.mainCamera);
			
			// Gives 1 when the light points straight at the camera and 0 when seen side-on.
			_dirIntensity = Vector3.Dot(Globals.mainCamera.forward, -transform.forward);
			
			setIntensity(_intensity);
			
			float val = (_intensity * _dirIntensity);
			flareCol = _flare.renderer.material.GetColor("_TintColor");
			flareCol.a = val;
			_flare.localScale = new Vector3(val, val, val);
			_flare.renderer.material.SetColor("_TintColor", flareCol);

			if(_light)
			{
				_light.intensity = _intensity * maxLightInt;
			}

			if(autoOff && _intensity > 0)
			{
				// With switchSpeed 0.1, a full intensity of 1 drains in 0.1 s.
				_intensity -= Time.deltaTime / switchSpeed;
				if(_intensity < 0)
					_intensity = 0;
			}
		}
	}
	
	
	public void setIntensity(float i)
	{
		_intensity = i;
	}

	public void ForceLightOn()
	{
		// With switchSpeed 0.1 and a 0.02 s frame, each call adds 0.4, capped at 1.
		_intensity += Time.deltaTime / switchSpeed * 2;
		if(_intensity > 1)
			_intensity = 1;
	}
}
