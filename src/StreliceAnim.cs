/*
 * Scrolls the second shared material's main and illumination textures sideways in eighth-width
 * steps. The textures are mirrored horizontally when RaceData marks the track as reversed.
 */
using UnityEngine;

public class StreliceAnim : MonoBehaviour {
	
	private float tme;
	public float spd= 8f/64f;
	private float shift;
	
	// Use this for initialization
	void Start () {
		// The change applies to the shared material, so every renderer that uses it is affected.
		if(GameObject.Find("WaypointMaster").GetComponent<RaceData>().reversed==true)
		{
			renderer.sharedMaterials[1].SetTextureScale("_MainTex",new Vector2(-1,1));
			renderer.sharedMaterials[1].SetTextureScale("_Illum",new Vector2(-1,1));
		} else {
			renderer.sharedMaterials[1].SetTextureScale("_MainTex",new Vector2(1,1));
			renderer.sharedMaterials[1].SetTextureScale("_Illum",new Vector2(1,1));
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Every spd seconds the offset advances by 8/64 and wraps to 0 on reaching 1, giving eight
		// discrete positions.
		tme+=Time.deltaTime; if(tme>spd) {tme-=spd; shift += 8f/64f; if(shift>=1f) {shift=0;} }
		renderer.sharedMaterials[1].SetTextureOffset("_MainTex", new Vector2(shift,0) );
		renderer.sharedMaterials[1].SetTextureOffset("_Illum", new Vector2(shift,0) );
	}
}
