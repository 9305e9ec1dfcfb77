/*
 * Static state shared across scenes: the chosen paint and decal, race flags, pause and volume
 * values, sound switches, track level, and cached references to the GUI, camera and race data.
 * resetValues clears the per-race flags, and restartRace and StartRace both call it before loading
 * LoadingScreen. playerFinishedRace and the two message methods find GUI objects by path under
 * _InGameGUI and move panels by local z, so that hierarchy must exist when they run.
 * getRacePathTex picks a minimap texture from level.
 */
using System;
using UnityEngine;

public static class Globals
{
    public static Material[] playerColors;	//All the color materials
    public static Material[] playerDecals;  //All the decal materials

    public static int chosenColor;			//Currently chosen player color
    public static int chosenModel;			//Currently chose model

    public static inGameGui _inGameGui;		//Quick Ref of the in game gui script

    public static Transform mainCamera;		//Quick Ref of the main camera

    /// <summary>
    /// pause only sets this flag and leaves Time.timeScale alone; unpause(true) also puts the time
    /// scale back to 1.
    /// </summary>
    private static bool ispaused = false;

    //Sets the in game volume
    public static void setVolume(float volume)
    {
        // The volume is only stored here; muted means exactly zero.
        VOLUME = volume;
    }

    //Gets weither the audio source is muted
    public static bool getMuted()
    {
        return VOLUME == 0;
    }

    //Gets the audio sources volume
    public static float getVolume()
    {
        return VOLUME;
    }

    //Pauses the game
    public static void pause()
    {
        ispaused = true;
    }

    //Unpauses the game
    public static void unpause(bool forceUnpause = false)
    {
        ispaused = false;

        if (forceUnpause == true)
            Time.timeScale = 1f;
    }

    //Gets the pause state
    public static bool paused()
    {
        return ispaused;
    }

    /*
     * Current race status
     * -is it on
     * start it
     * restart it
     */
    public static bool raceIsOn = false;

    //Run the whole race
    public static void startRace()
    {
        raceIsOn = true;
    }

    //Restart the whole race
    public static void restartRace()
    {
        resetValues();
        Application.LoadLevel("LoadingScreen");
    }

    public static void resetValues()
    {
        raceIsOn = false;
        playerFinished = false;
        introCameraView = true;
        lastFinished = 0;
        // Forcing the unpause returns any changed time scale, such as the 0.1 slow motion, to 1.
        unpause(true);
    }

    public static bool playerFinished = false;	//Weither the player has finished or not
    public static int numberOfPlayers = 0;		//How many players are in the race
    public static int numberOfLaps = 3;			//How many laps
    public static int lastFinished = 0;

    /// <summary>
    /// True until the intro ends; the follow camera reads it to decide between the intro and normal
    /// views.
    /// </summary>
    public static bool introCameraView = true;

    //Alerts us that the race is over
    public static void playerFinishedRace()
    {
        playerFinished = true;

        RaceData _RaceData = GameObject.Find("WaypointMaster").GetComponent<RaceData>();
        GameObject _InGameGui = GameObject.Find("_InGameGUI");
        // Touch input is turned off for every race type before the type-specific panels change.
        _InGameGui.GetComponent<inGameGui>()._TouchInput.SetActive(false);

        // A Race shows the end-race panel; any other type shows a "Well done!" message, and a
        // TimeTrial also shifts the Time label along z.
        if (_RaceData.raceType == RaceData.RaceType.Race)
        {
            _InGameGui.transform.Find("Camera/Anchor/InGame").transform.localPosition = new Vector3(0, 0, -1);
            _InGameGui.transform.Find("Camera/Anchor/EndRacePanel").transform.localPosition
                = new Vector3(0, 115, 1026f);

        }
        else
        {
            displayGoodNewsMessage("Well done!");

            if (_RaceData.raceType == RaceData.RaceType.TimeTrial)
            {
                GameObject.Find("_InGameGUI/Camera/Anchor/InGame/Time").transform.localPosition += new Vector3(0, 0, 1026);
            }
        }
    }

    /// <summary>
    /// Does the same as restartRace.
    /// </summary>
    public static void StartRace()
    {
        resetValues();
        Application.LoadLevel("LoadingScreen");
    }

    //bad
    public static void displayBadNewsMessage(string frs, string msg, bool hideUI = true)
    {
        GameObject.Find("_InGameGUI/Camera/Anchor/BadNews").transform.localPosition = new Vector3(0, 0, 1026);
        GameObject.Find("_InGameGUI/Camera/Anchor/Notification").transform.localPosition = new Vector3(0, 0, -1);

        GameObject.Find("_InGameGUI/Camera/Anchor/BadNews/LabelSmall").GetComponent<UILabel>().text = frs;
        GameObject.Find("_InGameGUI/Camera/Anchor/BadNews/Label").GetComponent<UILabel>().text = msg;

        if (hideUI)
        {
            GameObject.Find("_InGameGUI/Camera/Anchor/InGame").transform.localPosition = new Vector3(0, 0, -1);
            GameObject.Find("_InGameGUI/Camera/Anchor/TouchPanel").SetActive(false);
        }

        // The lost-race sound needs _inGameGui to be set.
        if (soundEnabled)
        {
            _inGameGui.playSFX(inGameGui.sfxEnum.lostrace);
        }
    }

    //good
    public static void displayGoodNewsMessage(string msg, bool hideUI = true)
    {
        GameObject.Find("_InGameGUI/Camera/Anchor/GoodNews").transform.localPosition = new Vector3(0, 0, 1026);
        GameObject.Find("_InGameGUI/Camera/Anchor/Notification").transform.localPosition = new Vector3(0, 0, -1);

        GameObject.Find("_InGameGUI/Camera/Anchor/GoodNews/Label").GetComponent<UILabel>().text = msg;

        if (hideUI)
            GameObject.Find("_InGameGUI/Camera/Anchor/InGame").transform.localPosition = new Vector3(0, 0, -1);
    }

    public static bool soundEnabled = true;
    public static bool musicEnabled = true;

    private static float VOLUME = 1;

    public static int level = 1;
    public static bool loadingFrontScreen = true;

    public static Texture getRacePathTex()
    {
        string filepath = "minimapNoPath";

        // While loadingFrontScreen is true the result is always the no-path map; levels 1 to 10
        // map to minimapTrack{level}, so level 3 loads minimapTrack3.
        if (!loadingFrontScreen)
        {
            switch (level)
            {
                case 1:
                    filepath = "minimapTrack1";
                    break;
                case 2:
                    filepath = "minimapTrack2";
                    break;
                case 3:
                    filepath = "minimapTrack3";
                    break;
                case 4:
                    filepath = "minimapTrack4";
                    break;
                case 5:
                    filepath = "minimapTrack5";
                    break;
                case 6:
                    filepath = "minimapTrack6";
                    break;
                case 7:
                    filepath = "minimapTrack7";
                    break;
                case 8:
                    filepath = "minimapTrack8";
                    break;
                case 9:
                    filepath = "minimapTrack9";
                    break;
                case 10:
                    filepath = "minimapTrack10";
                    break;

                default:
                    filepath = "minimapNoPath";
                    break;
            }
        }

        // Resources.Load returns null for a missing asset, and the as cast gives null for one that
        // is not a Texture.
        return Resources.Load(filepath) as Texture;
    }

    public static bool slomo = false;

    /// <summary>
    /// Mask with the bits of the City and Track layers, worked out once when the class is first
    /// used.
    /// </summary>
    public static LayerMask _GroundLayer = (1 << LayerMask.NameToLayer("City")) | (1 << LayerMask.NameToLayer("Track"));

    public static RaceData _raceData;

    public static string raceInfo = String.Empty;
}
