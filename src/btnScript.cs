/*
 * Declares inspector settings for a text button: label mesh, click action name, switch captions
 * and state, normal and highlight colours, hover and click sounds. Its lifecycle and mouse
 * callbacks have empty bodies.
 */
using UnityEngine;

public class btnScript : MonoBehaviour {
	
	public TextMesh txtMesh;
	public Transform btn;

	public string txt = string.Empty;
	public string clickAction = string.Empty;
	public bool switchBtn = false;
	public bool customColors = false;
	public Color txtColor;
	public Color txtHLcolor;
	
	public string swchBtnString = "Switch: ";
	public string swchBtnString_true = "On";
	public string swchBtnString_false = "Off";
	public bool switchState = true;
	public AudioClip overSnd;
	public AudioClip clickSnd;
	
	protected float clicked = 0;
	protected Color txtcolor = new Color();
	protected bool selected;
	
	void Start() {
	}
	
	void Update() {
	}

	
	void OnMouseEnter() {
	}
	
	void OnMouseExit() {
	}
	
	void OnMouseDown() {
	}
	
}
