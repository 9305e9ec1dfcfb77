/*
 * Each frame it sets a random roll angle while keeping a fixed 180-degree yaw.
 */
using UnityEngine;

public class NitroLines : MonoBehaviour {
	
	
	void Update () {
		transform.localEulerAngles = new Vector3(0,180f, Random.value * 360);
	}
}
