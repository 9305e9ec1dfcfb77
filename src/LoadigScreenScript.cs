/*
 * Runs the loading screen between scenes, with all shared state kept in Globals. Start puts the
 * race path texture on the map, then takes one of two routes. If Globals.loadingFrontScreen is
 * set, the race info panel is hidden and the front screen loads synchronously after a short delay.
 * Otherwise Start picks a race description string from Globals.level and shows it. It then starts
 * an asynchronous load of that level's scene, animating dots on a label each frame until the load
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadigScreenScript : MonoBehaviour {

    /// <summary>
    /// Label that StartLoadingLevel rewrites every frame while the scene loads.
    /// </summary>
    public UILabel _LoadingLabel;
    /// <summary>
    /// Frame counter that picks how many dots the loading text shows; it runs from 0 to 3 and is
    /// reset when it reaches 4.
    /// </summary>
    private int _DotCount;

    void Start()
    {
        // Both routes show the map, so the texture is set before the branch.
        GameObject.Find("UICam/Camera/Anchor/PredRace/map").renderer.material.mainTexture = Globals.getRacePathTex();

        if (Globals.loadingFrontScreen)
        {
            HideRaceInfo();
            if (Globals.loadingFrontScreen)
            {
                // The coroutine is started by name, so the string must match the method name
                // exactly.
                StartCoroutine("StartLoadingFrontScreen");
            }
        }
        else
        {
            // The strings use NGUI colour markup: [FFFFFF] switches to white and [-] restores the
            // previous colour. Level 11 and any unlisted level fall to default.
            switch (Globals.level)
            {
                case 1:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Race\n[FFFFFF]OPPONENTS:[-] 4\n[FFFFFF]LAPS:[-] 3\n[FFFFFF]WEATHER:[-] Clear";
                    break;
                case 2:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Race\n[FFFFFF]OPPONENTS:[-] 3\n[FFFFFF]LAPS:[-] 3\n[FFFFFF]WEATHER:[-] Rain";
                    break;
                case 3:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Time Trial\n[FFFFFF]TIME:[-] 3:40\n[FFFFFF]LAPS:[-] 2\n[FFFFFF]WEATHER:[-] Sunset";
                    break;
                case 4:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Race\n[FFFFFF]OPPONENTS:[-] 4\n[FFFFFF]LAPS:[-] 3\n[FFFFFF]WEATHER:[-] Sandstorm";
                    break;
                case 5:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Time Trial\n[FFFFFF]TIME:[-] 3:00\n[FFFFFF]LAPS:[-] 3\n[FFFFFF]WEATHER:[-] Rain";
                    break;
                case 6:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Race\n[FFFFFF]OPPONENTS:[-] 3\n[FFFFFF]LAPS:[-] 4\n[FFFFFF]WEATHER:[-] Clear";
                    break;
                case 7:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Time Trial\n[FFFFFF]TIME:[-] 3:30\n[FFFFFF]LAPS:[-] 3\n[FFFFFF]WEATHER:[-] Sunset";
                    break;
                case 8:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Race\n[FFFFFF]OPPONENTS:[-] 3\n[FFFFFF]LAPS:[-] 4\n[FFFFFF]WEATHER:[-] Fog";
                    break;
                case 9:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Time Trial\n[FFFFFF]TIME:[-] 5:00\n[FFFFFF]LAPS:[-] 3\n[FFFFFF]WEATHER:[-] Clear";
                    break;
                case 10:
                Globals.raceInfo = "[FFFFFF]TYPE:[-] Race\n[FFFFFF]OPPONENTS:[-] 4\n[FFFFFF]LAPS:[-] 4\n[FFFFFF]WEATHER:[-] Smog";
                    break;
                default:
                    HideRaceInfo();
                    break;
            }

            // This Find still succeeds after HideRaceInfo, because the objects were only moved,
            // not deactivated.
            GameObject.Find("UICam/Camera/Anchor/PredRace/RaceInfo").transform.GetComponent<UILabel>().text = Globals.raceInfo;
            StartCoroutine("StartLoadingLevel");
        }
    }

    void HideRaceInfo()
    {            
        // Moving the objects to local x = -1000 pushes them out of view while keeping them active,
        // so GameObject.Find can still locate them.
        GameObject.Find("UICam/Camera/Anchor/PredRace/RaceInfo").transform.localPosition = new Vector3(-1000, 0, 0);
        GameObject.Find("UICam/Camera/Anchor/PredRace/info").transform.localPosition = new Vector3(-1000, 0, 0);
        GameObject.Find("UICam/Camera/Anchor/PredRace/infoBG").transform.localPosition = new Vector3(-1000, 0, 0);
    }

    IEnumerator StartLoadingLevel()
    {
        // Waits 0.2 s of frames before the load begins.
        yield return new WaitForSeconds(0.2f);

        _DotCount = 0;

        AsyncOperation loadLevel;

        // Levels 11 and default load the same front scene. Every branch calls Globals.resetValues
        // right after the async load starts, while the current scene is still active.
        switch (Globals.level)
        {
            case 1:
                loadLevel = Application.LoadLevelAsync("r01_Race_day_02_race");
                Globals.resetValues();
                break;
            case 2:
                loadLevel = Application.LoadLevelAsync("r02_Race_rain_01_knockout");
                Globals.resetValues();
                break;
            case 3:
                loadLevel = Application.LoadLevelAsync("r03_Race_sunset_04r_time");
                Globals.resetValues();

                break;
            case 4:
                loadLevel = Application.LoadLevelAsync("r04_Race_fog_03_race");
                Globals.resetValues();
                break;
            case 5:
                loadLevel = Application.LoadLevelAsync("r05_Race_rain_01r_time");
                Globals.resetValues();

                break;
            case 6:
                loadLevel = Application.LoadLevelAsync("r06_Race_day_03r_knockout");
                Globals.resetValues();
                break;
            case 7:
                loadLevel = Application.LoadLevelAsync("r07_Race_sunset_04_race");
                Globals.resetValues();

                break;
            case 8:
                loadLevel = Application.LoadLevelAsync("r08_Race_fog_02r_knockout");
                Globals.resetValues();
                break;
            case 9:
                loadLevel = Application.LoadLevelAsync("r09");
                Globals.resetValues();
                break;
            case 10:
                loadLevel = Application.LoadLevelAsync("r10");
                Globals.resetValues();
                break;
            case 11:
                loadLevel = Application.LoadLevelAsync("FrontScreen3D");
                Globals.resetValues();
                break;
            default:
                loadLevel = Application.LoadLevelAsync("FrontScreen3D");
                Globals.resetValues();

                break;
        }

        // Updates once per frame. The label shows "Loading", "Loading.", "Loading..", "Loading..."
        // in turn. When _DotCount reaches 4, the else branch sets it back to 0 and shows
        // "Loading", then the increment makes it 1. The cycle therefore repeats every four frames.
        while (!loadLevel.isDone)
        {
            if (_DotCount == 0)
            {
                _LoadingLabel.text = "Loading";
            }
            else if (_DotCount == 1)
            {
                _LoadingLabel.text = "Loading.";
            }
            else if (_DotCount == 2)
            {
                _LoadingLabel.text = "Loading..";
            }
            else if (_DotCount == 3)
            {
                _LoadingLabel.text = "Loading...";
            }
            else
            {
                _DotCount = 0;
                _LoadingLabel.text = "Loading";                
            }
            _DotCount++;

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator StartLoadingFrontScreen()
    {
        yield return new WaitForSeconds(0.2f);
        // The flag is cleared before the load, so the next time this screen opens it takes the
        // level-loading route unless the flag is set again.
        Globals.loadingFrontScreen = false;
        Application.LoadLevel("FrontScreen3D");
        Globals.resetValues();
    }
}
