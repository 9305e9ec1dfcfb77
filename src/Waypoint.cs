/*
 * Marks one track waypoint: it keeps the turn value that RaceData writes through setNextDir and an
 * arrival radius, and draws editor gizmos.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
	
	public float _nextDir = 0;
	public float nextDir {
		get {
			return _nextDir;
		}
	}
	public float radius = 10;
	void Start () {
	}
	
	void OnDrawGizmos () {
		for(int i=0;i<=5;i++)
		{
			// Six bars, one unit apart vertically, each reach 10 units to either side scaled by
			// the local X scale.
			Gizmos.DrawLine(transform.position + transform.up*i + 10f * transform.right * transform.localScale.x, transform.position + transform.up*i - 10f * transform.right * transform.localScale.x);
		}
		Gizmos.DrawWireSphere(transform.position, radius);
	}

	
	/// <summary>
	/// Finds RaceData by the WaypointMaster tag and stores the absolute heading to the next
	/// waypoint, wrapping after the last. _nextDir is left unchanged if this transform is not in
	/// the list.
	/// </summary>
	public void calculateNextDir () {
		RaceData rd = GameObject.FindGameObjectWithTag("WaypointMaster").GetComponent<RaceData>();
		if(rd!=null) {
			int currentIndex = MathExt.IndexOf(rd.waypoints, this.transform);
			if (currentIndex>-1) {
				int nextIndex = currentIndex+1;
				if (nextIndex >= rd.waypoints.Length) {
					nextIndex = 0;
				}
				_nextDir = MathExt.Atan2Deg(rd.waypoints[nextIndex].position.x - rd.waypoints[currentIndex].position.x, rd.waypoints[nextIndex].position.z - rd.waypoints[currentIndex].position.z);
			}
		}
	}
	
	public void setNextDir(float ndir) {
		_nextDir = ndir;
	}
}
