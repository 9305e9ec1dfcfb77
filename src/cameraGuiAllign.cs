/*
 * Once at start, moves the object horizontally to a fraction of the half screen width seen at its
 * own depth, plus a fixed shift.
 */
using UnityEngine;

public class cameraGuiAllign : MonoBehaviour {
	
	public bool doHorisontal = false;
	public float horisontal = 0;
	public bool doVertical = false;
	public float vertical = 0;
	public float horisontalShift = 0;
	public float verticalShift = 0;
	public float camFOV = 30f;
	
	void Start() {
		Vector3 pos = transform.localPosition;
		float screenRatio = Screen.width*1f / (Screen.height*1f);
		if(doHorisontal){
			// Half the visible height at depth z is tan(FOV/2)*z, and times the aspect ratio it is
			// half the width; e.g. FOV 30, z 10, 16:9 gives about 4.76, so horisontal 1 reaches
			// the right edge.
			float screenLimitPos = Mathf.Tan(camFOV*Mathf.Deg2Rad/2)*pos.z;		
			screenLimitPos *= screenRatio;
			screenLimitPos *= horisontal;
			screenLimitPos += horisontalShift;
			transform.localPosition = new Vector3(screenLimitPos, pos.y, pos.z);
		}
	}
}
