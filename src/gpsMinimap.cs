/*
 * Keeps the minimap camera 50 units above the target, looking straight down and turned to the
 * target's yaw so the map rotates with the car. With no target assigned, it follows RaceData's
 * first player.
 */
using UnityEngine;
	
public class gpsMinimap : MonoBehaviour 
{
	public Transform target;
	
	protected float maprotlast = 0;
	private Transform circ;
	private float mapscl = 2000;
	public float mapzoom = 0.25f;
	private int aiPlayers;
    private float radarScl = 0.053F;

	private Transform[] aiPoint;
	private Transform[] aiTarget;

	public Camera _MiniMapCamera;
	private RenderTexture _RenderTexture;

	void Start () {
		_MiniMapCamera = GameObject.Find("MiniMapCamera").camera;
		if(!target) {
			target = GameObject.Find("WaypointMaster").GetComponent<RaceData>().players[0].transform;
		}
	}

	/// <summary>
	/// Runs in LateUpdate, so the camera follows the target after the target has moved this frame.
	/// </summary>
	void LateUpdate() {

		if(target!=null) {
			_MiniMapCamera.transform.position = target.position + new Vector3(0,50f,0);
			_MiniMapCamera.transform.rotation = Quaternion.Euler(90,target.rotation.eulerAngles.y, 0);
		}
	}
}
