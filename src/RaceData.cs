/*
 * Holds the race settings and the closed waypoint loop, and ranks the cars every frame. Awake
 * registers the component in Globals, may reverse the waypoint order, and sums the loop length. It
 * also sets the elimination lap count, publishes player and lap counts to Globals, and turns each
 * waypoint. Update either counts down the time-trial clock or rebuilds positions from each car's
 * PlayerData.destination. checkElimination reads those positions, so it sees the ranking from the
 * latest Update.
 */
using UnityEngine;

public class RaceData : MonoBehaviour {

	//----------------------------------------------Variables--------------------------------------------------------------
	
	public int numberOfLaps;
	public float raceTime;
	public RaceType raceType;
	
	public Transform[] waypoints;
	public MCar[] players;
	/// <summary>
	/// positions[i] is the 1-based place of players[i]; index 0 is the car that the time-out and
	/// elimination messages are shown for.
	/// </summary>
	public int[] positions;
	
	protected float realDeltaT;
	protected float lastDeltaT;
	public float trackLength;
	public bool reversed;
	
	void Awake () {
		Globals._raceData = this;
		if (reversed)
		{
			// Reversal runs before the length and rotation passes so both of them work on the
			// reversed order.
			MakeTreckReverse();
		}
		calculateTrackLength();
		//if in elimination race set number of laps
		if(raceType==RaceType.Elimination) {
			// One car leaves per lap, so with 4 players the race has 3 laps and one car remains.
			numberOfLaps = (players.Length-1);
		}
		positions = new int[players.Length];
		Globals.numberOfPlayers = players.Length;
		Globals.numberOfLaps = numberOfLaps;
		realDeltaT = 0;
		lastDeltaT = Time.realtimeSinceStartup;
		updateWaypointRotations();
	}
	
	void Update () {
		if(raceType == RaceType.TimeTrial) {
			if(Globals.raceIsOn && raceTime > 0 && !Globals.playerFinished) {
				raceTime -= Time.deltaTime;
				if(raceTime<=0) {
					raceTime = 0;
					Globals.raceIsOn = false;
					// Running out of time marks only players[0] as dead.
					players[0].dead = true;
					Globals.displayBadNewsMessage("Too slow,","Time is up!", true);
				}
			}
		} else {
			updatePlayerPositions();
		}
		
	}
	
	void OnDrawGizmos() {
		// Draws the loop in the editor, joining the last waypoint back to the first.
		for(var i=0;i<waypoints.Length;i++) {
			int j = (i+1);
			if (j >= waypoints.Length) {
				j = 0;
			}
			Gizmos.color = Color.red;
			Gizmos.DrawLine(waypoints[i].position, waypoints[j].position);
		}
	}
	
	/// <summary>
	/// Two passes over the loop. The first sets each waypoint's yaw to the mean of the incoming and
	/// outgoing headings from MathExt.Atan2Deg. The second stores the signed turn at that waypoint
	/// on its Waypoint component.
	/// </summary>
	void updateWaypointRotations () {
		Transform prev;
		Transform curr;
		Transform next;
		for (var i = 0; i < waypoints.Length; i++) {
			curr = waypoints[i];
			if(i > 0) {
				prev = waypoints[i-1];
			} else {
				prev = waypoints[waypoints.Length-1];
			}
			if(i < (waypoints.Length-1)) {
				next = waypoints[i+1];
			} else {
				next = waypoints[0];
			}
			float dir1 = MathExt.Atan2Deg(prev.position.x - curr.position.x, prev.position.z - curr.position.z);
			float dir2 = MathExt.Atan2Deg(curr.position.x - next.position.x, curr.position.z - next.position.z);
			// When the two headings straddle the wrap-around, 360 is added to the smaller one so
			// the mean stays on the short arc; e.g. 350 and 10 become 350 and 370, averaging 360
			// rather than 180.
			if(Mathf.Abs(dir1 - dir2)>180f) {
				if(dir1 < dir2) {
					dir1 += 360f;
				} else {
					dir2 += 360f;
				}
			}
			float final_dir = (dir1 + dir2)/2;
			waypoints[i].eulerAngles = new Vector3(0, final_dir, 0);
		}
		for (var i = 0; i < waypoints.Length; i++) {
			curr = waypoints[i];
			if(i > 0) {
				prev = waypoints[i-1];
			} else {
				prev = waypoints[waypoints.Length-1];
			}
			if(i < (waypoints.Length-1)) {
				next = waypoints[i+1];
			} else {
				next = waypoints[0];
			}
			float dir1 = MathExt.Atan2Deg(prev.position.x - curr.position.x, prev.position.z - curr.position.z);
			float dir2 = MathExt.Atan2Deg(curr.position.x - next.position.x, curr.position.z - next.position.z);
			// The turn is normalised into [-180, 180], so equal left and right turns get opposite
			// signs; e.g. 170 - (-170) = 340 becomes -20.
			float dir3 = dir1-dir2;
			if(dir3<-180) {
				dir3+=360;
			}
			if(dir3>180) {
				dir3-=360;
			}
			waypoints[i].GetComponent<Waypoint>().setNextDir(dir3);
		}
	}
	
	/// <summary>
	/// A car's place is one plus the number of cars with a strictly greater destination. Ties share
	/// a place: two equal leaders both get 1 and the next car gets 3.
	/// </summary>
	void updatePlayerPositions() {
		for(int i=0; i < players.Length; i++) {
			int pos = 1;
			for(int j=0; j < players.Length; j++) {
				if(players[i].GetComponent<PlayerData>().destination < players[j].GetComponent<PlayerData>().destination) {
					pos++;	
				}
			}
			positions[i] = pos;
		}
	}
	
	public enum RaceType {
		Race, TimeTrial, Elimination
	}
	
	/// <summary>
	/// Sums every segment of the closed loop, including the one from the last waypoint back to the
	/// first.
	/// </summary>
	void calculateTrackLength() {
		float length = 0;
		for(var i=0;i<waypoints.Length;i++) {
			if(i==(waypoints.Length-1)){
				length += Vector3.Distance(waypoints[i].position,waypoints[0].position);
			} else {
				length += Vector3.Distance(waypoints[i].position,waypoints[i+1].position);
			}
		}
		// The summed loop length is scaled by the fixed factor 1.1111112.
		trackLength = length*1.1111112f;
	}
	
	/// <summary>
	/// Eliminates the last-placed car only when every car has at least one lap and last place has
	/// fewer laps than second last. Each elimination lowers Globals.numberOfPlayers by one, so the
	/// next search looks for smaller place values.
	/// </summary>
	public void checkElimination () {
		//for elimination game type
		
		if(raceType==RaceType.Elimination) {
			int lastId = -1;		//last place player id
			int secondLast = -1;	//second last place player id
			bool fullLap = true;	//allow elimination only if all players did at lest 1 lap
			
			//Checks who is top and who is second largest numbers
			for(int i=0;i<positions.Length;i++) {
				if(positions[i]==Globals.numberOfPlayers) {
					lastId = i;
				}
				if(positions[i]==(Globals.numberOfPlayers-1)) {
					secondLast = i;
				}
				// A single car on lap 0 or below blocks elimination for everyone.
				if(players[i].pData.lap <=0)
					fullLap = false;
			}
			
			if(fullLap && Globals.numberOfPlayers>1 &&(players[lastId].pData.lap < players[secondLast].pData.lap)) {
				players[lastId].dead = true;
				Globals.numberOfPlayers -= 1;
                inGameGui gui = GameObject.Find("_InGameGUI").GetComponent<inGameGui>();
                gui.DisplayNotification("Driver eliminated!", Color.red);
				if(lastId==0) {
					Globals.displayBadNewsMessage("You are", "Eliminated!", true);
				}
				
				//Last place player lose
				//Checks if there is one winner left and that winner is human player
				if (Globals.numberOfPlayers == 1 && positions[0] == 1) {
					//Game is finished and human player is winer
					
				}
			}
			
		}
	}

	/// <summary>
	/// Swaps from both ends inward, starting at index 1, so the start waypoint stays first; e.g.
	/// A,B,C,D becomes A,D,C,B.
	/// </summary>
	public void MakeTreckReverse() {
		for(int i =1, j = waypoints.Length-1;i<j;i++,j--) {
			Transform tmp = waypoints[i];
			waypoints[i] = waypoints[j];
			waypoints[j] = tmp;
		}
	}
}
