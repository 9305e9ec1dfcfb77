/*
 * Drives the front-screen menu. Start unpauses, registers the ad callback, configures the ad SDK
 * and unlocks level buttons from the stored "max" value. Update keeps a song object alive and
 * leaves the title on the first click. The level buttons set the global level and start a race,
 * and the arrow buttons page through three level panels.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
	
	public GameObject _TitlePanel;
	public GameObject _LevelSelectionPanel;
	public GameObject _Levels0Panel;
	public GameObject _Levels1Panel;
	public GameObject _Levels2Panel;
	
	public GameObject _LevelsLeftButton;
	public GameObject _LevelsRightButton;
	
	public GameObject _SongPrefab;
	private GameObject _SongInstance;
	
	public UIButton[] _LevelButtons;
	public GameObject[] _Locks;
	
	void Start ()
	{
		Globals.unpause(true);
		Globals.loadingFrontScreen = false;
		_SongInstance = GameObject.Find("Song(Clone)");
	// Registered before Configure, so finished ads reach OnVideoFinished.
	AdColony.OnVideoFinished=OnVideoFinished;
		
		AdColony.Configure(
						    "version:1.0,store:iTunes", // arbitrary app version and the store we are using
						    "YOUR_ADCOLONY_APP_ID", // ADC App ID from the Control Panel
						    "YOUR_ADCOLONY_ZONE_ID" // Zone ID(s) from the Control Panel
						   );
		
		// The first run stores 1, so level 1 is always unlocked.
		if(!PlayerPrefs.HasKey("max")){
			PlayerPrefs.SetInt ("max", 1);
			PlayerPrefs.Save ();
		}
		
		// Highest unlocked zero-based index: a max of 3 enables buttons 0 to 2. The loop reads 10
		// entries from both arrays.
		int no = PlayerPrefs.GetInt("max") - 1;
		
		// Levels up to the stored highest one are enabled and unlocked; the rest keep their lock.
		for(int i=0; i<10; i++){
			if(i <= no){
				_LevelButtons[i].enabled = true;
				_Locks[i].SetActive(false);
			}else{
				_LevelButtons[i].enabled = false;
			}
		}
	}

	public void PlayAVideo()
	{
		if(AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID"))
		{
			Debug.Log("Play AdColony Video");
			AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
			// Mutes all audio while the ad plays.
			AudioListener.volume = 0;
		}
		else
		{
			Debug.Log("Video Not Available");
		}
	 
	}
	 
	void OnVideoFinished(bool ad_was_shown)
	{
	Debug.Log("On Video Finished");
	// Restores volume only when sound is on, so a muted game stays silent.
	if(Globals.soundEnabled){
		AudioListener.volume = 1;
	}
	}
	
	void Update(){
		// Unity's null check is also true for a destroyed object, so the song is recreated
		// whenever it disappears.
		if(_SongInstance == null){
			_SongInstance = Instantiate(_SongPrefab) as GameObject;
		}
		
		if(_TitlePanel.activeSelf && Input.GetMouseButtonDown(0)) {
			_TitlePanel.SetActive(false);
			_LevelSelectionPanel.SetActive(true);
		}
	}
	
	public void SelectLevel1(){
		Globals.level = 1;
		Globals.StartRace();
	}
	public void SelectLevel2(){
		Globals.level = 2;
		Globals.StartRace();
	}
	public void SelectLevel3(){
		Globals.level = 3;
		Globals.StartRace();
	}
	public void SelectLevel4(){
		Globals.level = 4;
		Globals.StartRace();
	}
	public void SelectLevel5(){
		Globals.level = 5;
		Globals.StartRace();
	}
	public void SelectLevel6(){
		Globals.level = 6;
		Globals.StartRace();
	}
	public void SelectLevel7(){
		Globals.level = 7;
		Globals.StartRace();
	}
	public void SelectLevel8(){
		Globals.level = 8;
		Globals.StartRace();
	}
	public void SelectLevel9(){
		Globals.level = 9;
		Globals.StartRace();
	}
	public void SelectLevel10(){
		Globals.level = 10;
		Globals.StartRace();
	}
	public void LevelsLeftButtonPressed(){
		// Pages run 0, 1, 2; reaching page 0 hides the left button, and leaving page 2 shows the
		// right one again.
		if(_Levels1Panel.activeSelf){
			_LevelsLeftButton.SetActive(false);
			_Levels1Panel.SetActive(false);
			_Levels0Panel.SetActive(true);
		}else if(_Levels2Panel.activeSelf){
			_LevelsRightButton.SetActive(true);
			_Levels2Panel.SetActive(false);
			_Levels1Panel.SetActive(true);
		}
	}
	
	public void LevelsRightButtonPressed(){
		// Mirrors the left button: reaching page 2 hides the right button, and leaving page 0
		// shows the left one again.
		if(_Levels1Panel.activeSelf){
			_LevelsRightButton.SetActive(false);
			_Levels1Panel.SetActive(false);
			_Levels2Panel.SetActive(true);
		}else if(_Levels0Panel.activeSelf){
			_LevelsLeftButton.SetActive(true);
			_Levels0Panel.SetActive(false);
			_Levels1Panel.SetActive(true);
		}
	}
	
	public void MoreGamesButton(){
	}
}
