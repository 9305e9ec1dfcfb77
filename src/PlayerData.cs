using UnityEngine;

public class PlayerData : MonoBehaviour {

	/// <summary>
	/// Stays -1 until the first lap starts counting.
	/// </summary>
	protected float _lapTime = -1; //Time of currentLap
	/// <summary>
	/// 1e+07 means no lap has been recorded, and bestLap then reports -1. formatTime shows that as
	/// "--:--:--".
	/// </summary>
	protected float _bestLap = 1e+07f; //Time of the best lap so far
	protected float _destination;  //Progress along the track
	protected RaceData _raceData;  //The master of waypoint information
	protected int _lap; //Currently ongoing lap (0 = 1. lap)
	protected float _raceTime;
	protected float _nextDIR;
	protected bool _playerFinished;
	protected MCar _car;
	
	public Vector3 relToPrevWP;	//Position relative to prevWP, facing currentWP
	protected GameObject go;
	
	public Transform currentWP; //Current waypoint; the one most immediately ahead of me
	protected Transform prevWP; //Previous waypoint; the one most immediately behind me	
	
	protected int prevWP_ind;
	protected int currentWP_index;

	//Relative postition to currentWP
	public Vector3 relTr;
	protected Vector3 relativePos;
	
	public float dist1;

	//Public properties
	public Color _Color;
	public string _SpriteIconName;
	
	public float destination
	{
		get
		{
			return _destination;
		}
	}

	public int lap
	{
		get
		{
			return _lap;
		}
	}

	public float lapTime
	{
		get
		{
			return _lapTime;
		}
	}
	
	public float raceTime
	{
		get
		{
			return _raceTime;
		}
	}

	public float bestLap
	{
		get
		{
			if(_bestLap == 1e+07f)
				return -1;
			else
				return _bestLap;
		}
	}
	
	public float nextDIR
	{
		get
		{
			return _nextDIR;
		}
	}
	
	public bool playerFinished
	{
		get
		{
			return _playerFinished;
		}
	}

	public Transform CurrentWaypoint
	{
		get
		{
			return currentWP;
		}
	}

	public Transform NextWaypoint
	{
		get
		{
			int index = currentWP_index + 1;
			if( index >= _raceData.waypoints.Length ) {
				index = 0;
			}
			return _raceData.waypoints[index];
		}
	}
        
	// Use this for initialization
	void Start () {

		_raceData = (GameObject.FindGameObjectWithTag("WaypointMaster")).GetComponent<RaceData>();
		
		go = GameObject.Find("DummyHelper");
		_car = transform.GetComponent<MCar>();
		RestartRace();
	}

	void Update()
	{
		// Advances when the car is on the waypoint's negative local z side. Each waypoint's
		// orientation therefore decides where it counts as passed.
		if (currentWP) {
			relTr = currentWP.InverseTransformPoint (transform.position);
			if (relTr.z < 0) {
								nextWaypoint ();
						}
			
			relativePos = transform.InverseTransformPoint(currentWP.position);
			
			float dir = MathExt.Atan2Deg(currentWP.position.x - prevWP.position.x, currentWP.position.z - prevWP.position.z);
			
			float dist1 = Vector2.Distance(new Vector2(currentWP.position.x, currentWP.position.z), new Vector2(prevWP.position.x, prevWP.position.z));
			dist1 = (relToPrevWP.z/dist1);
			
			// Progress is laps times the waypoint count, plus the previous index, plus the
			// fraction of the current segment. Example: 8 waypoints, lap 2, index 3 and 40% give
			// 19.4. relToPrevWP is set below, so the fraction uses last frame's position.
			_destination = _lap * _raceData.waypoints.Length + prevWP_ind + (dist1);
			
			// DummyHelper is shared by all cars. Each sets it before reading, within its own
			// Update.
			if(go != null){
				go.transform.position = prevWP.position;
				go.transform.eulerAngles = new Vector3(0,dir,0);
				
				relToPrevWP = go.transform.InverseTransformPoint(transform.position);
			}
		}
		
		if(Globals.raceIsOn){
			_raceTime += Time.deltaTime;
			// Lap time runs only after the first crossing of waypoint 0.
			if(_lap > 0){
				_lapTime += Time.deltaTime;
			}
		}
		
	}

	public void RestartRace(){
		currentWP_index = 0;
		currentWP = _raceData.waypoints[0];

		prevWP_ind = getPrevWP_index();
		prevWP = getPrevWP();
	}
	
	/// <summary>
	/// Returns -1 if waypoints or currentWP is null. Index 0 wraps to the last waypoint.
	/// </summary>
	protected int getPrevWP_index(){
		if(_raceData.waypoints != null && currentWP != null){
			int ind = MathExt.IndexOf(_raceData.waypoints, currentWP);
			int prevInd = ind - 1;
			if(prevInd < 0){
				prevInd = _raceData.waypoints.Length - 1;
			}
			return prevInd;
		}
		
		return -1;
	}
	
	public Transform getPrevWP(){
		return _raceData.waypoints[getPrevWP_index()];
	}
	
	protected int getNextWP_index(){
			
		if(_raceData.waypoints != null && currentWP != null){
			int ind = MathExt.IndexOf(_raceData.waypoints, currentWP);
			int nextInd = ind + 1;
			if(nextInd >= _raceData.waypoints.Length){
				nextInd = 0;
			}
			return nextInd;
		}
		
		return -1;
	}
	
	public Transform getNextWP(){
		return _raceData.waypoints[getNextWP_index()];
	}
	
	public void nextWaypoint(){
		currentWP_index++;

		if(currentWP_index >= _raceData.waypoints.Length){
			currentWP_index = 0;
		}
		
		// Reaching index 1 means waypoint 0 was just passed, so the lap count goes up. Lap 0 is
		// the run-up to the first crossing.
		if(currentWP_index == 1 ) {
			_lap++;
			// Only from lap 2 on, once a full timed lap exists.
			if( _lapTime < _bestLap  && _lap > 1 ){
				_bestLap = _lapTime;
			}
			if( _lap > 0 ){
				_lapTime = 0f;
			}
			
			_raceData.checkElimination();
			
			if(_lap > Globals.numberOfLaps && !_playerFinished){
				_playerFinished = true;
				Globals.lastFinished++;
				
				if(Globals.lastFinished <= Globals.numberOfPlayers){
					GameObject.Find("_InGameGUI/Camera/Anchor/EndRacePanel")
							.GetComponent<EndRaceTable>().setTime(Globals.lastFinished, 
							_raceTime, _bestLap, _SpriteIconName);
					
					GameObject.Find("_InGameGUI").GetComponent<inGameGui>().DisplayNotification("Driver "
						+ Globals.lastFinished + " finished!", _Color, true);
				}
				
				// Raises the lap by 10 less the finishing place, which lifts a finished car's
				// destination above any car still racing and keeps earlier finishers ahead.
				_lap += 10 - Globals.lastFinished;
				if(_car.is_player) {
					Globals.playerFinishedRace();
					// Cleared so this player block runs only once.
					_car.is_player = false;
					if(_raceData.positions[0] > 1) {
						GameObject.Find("_InGameGUI/Camera/Anchor/EndRacePanel/btnNext").GetComponent<UIButton>().isEnabled = false;
					}else{
						GameObject.Find("_InGameGUI/Camera/Anchor/EndRacePanel/notFirst").SetActive(false);
						int no = PlayerPrefs.GetInt("max");
						// Unlocks only when the stored max equals this level, so replaying an
						// earlier level never changes it.
						if(no == Globals.level){
							PlayerPrefs.SetInt("max", Globals.level + 1);
							PlayerPrefs.Save();
						}
					}
				}
			}
		}
		
		currentWP = _raceData.waypoints[currentWP_index];

		prevWP_ind = getPrevWP_index();
		prevWP = getPrevWP();

		_nextDIR = currentWP.GetComponent<Waypoint>().nextDir;
	}
}
