/*
 * Follow camera for the player's car, with three views cycled by the C key. While
 * Globals.introCameraView is true, a key press stops the hand-held shake, centers the child
 * camera, starts the GUI countdown and starts the engine of every racer. Otherwise LateUpdate
 * places the rig each frame for the current view. Behind view chases the car with damped yaw and
 * pulls in when a ray hits something. It circles the car once the race ends and widens the field
 * of view during nitro while feeding the GUI's nitro lines. Start must find the GUI, the target
 * car and the CameraObj child before LateUpdate runs.
 */
using UnityEngine;

public class CameraFollowAlt : MonoBehaviour
{
    public enum camType
    {
        Behind, Hood, GTA
    };

    public float camdistintro = 0f;
    public float camIntroDistMax = 40f;

    public Transform target;
    public float GTA_cam_height = 20f;

    public bool GTA_cam = false;

    public camType cameraView = camType.Behind;

    public float distance = 7.0f;
    /// <summary>
    /// Working distance recomputed from speed every frame: height above the car in GTA view,
    /// trailing distance in Behind view.
    /// </summary>
    float dist2 = 7.0f;

    public float MinDistance = 5.0f;
    public float MaxDistance = 20.0f;
    public float DistanceIncrements = 0.1f;

    float height = 3.0f;
    float MinHeight = 3.0f;
    public float MaxHeight = 10.0f;
    public float HeightIncrements = 0.5f;

    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    public float targetHeight = 1.5f;

    /// <summary>
    /// Yaw offset for the end-of-race orbit, growing by 50 degrees per second while that scene
    /// lasts.
    /// </summary>
    protected float cameraRotateing = 0;

    protected MCar _car;

    /// <summary>
    /// Speed that forward speed is divided by to scale distance; it stays 100 if no target car is
    /// found.
    /// </summary>
    protected float hiSpeed = 100;

    /// <summary>
    /// Nitro ramp from 0 to 1: it rises 1 per second while nitro is used and falls 2 per second
    /// after.
    /// </summary>
    protected float nitroFovTime = 0;

    private inGameGui _GUI;
    private Camera _cam;

    void Start()
    {
        Globals.introCameraView = true;

        _GUI = GameObject.Find("_InGameGUI").GetComponent<inGameGui>();

        if (!_GUI)
        {
            Debug.LogError("GUI je NULL");
        }

        _GUI._predraceScreen.localPosition = new Vector3(0.0f, 0.0f, 1026.0f);
        _GUI._inGameGUI.localPosition = new Vector3(0.0f, 0.0f, -1.0f);

        // Without an assigned target, the camera follows player 0 from the RaceData on
        // WaypointMaster.
        if (!target)
            target = GameObject.Find("WaypointMaster").GetComponent<RaceData>().players[0].transform;

        if (target)
        {
            _car = target.GetComponent<MCar>();
            hiSpeed = _car.highSpeed;
        }

        _cam = transform.FindChild("CameraObj").GetComponent<Camera>();
    }

    /// <summary>
    /// Last frame's nitro amount, so the field of view and nitro lines change only when it moves,
    /// and the lines are turned off on the frame it reaches zero.
    /// </summary>
    private float _lastAm = 0;

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            switch (cameraView)
            {
                case camType.Behind:
                    cameraView = camType.Hood;
                    // Every view change resets the field of view to 60, dropping any nitro
                    // widening.
                    _cam.fov = 60;
                    break;
                case camType.Hood:
                    cameraView = camType.GTA;
                    _cam.fov = 60;
                    break;
                case camType.GTA:
                    cameraView = camType.Behind;
                    _cam.fov = 60;
                    break;
            }
            // The nitro lines are turned off with it.
            Globals._inGameGui.disableNitroLines();
        }

        if (Globals.introCameraView)
        {
            if (Input.anyKeyDown)
            {
                Transform tr = transform.FindChild("CameraObj");

                tr.GetComponent<HandHoldCameraFX>().isEnabled = false;

                // The chained assignment zeroes both the local position and the local rotation of
                // the camera.
                tr.transform.localPosition = tr.transform.localEulerAngles = Vector3.zero;

                _GUI.startCountDown();

                for (int i = 0; i < Globals.numberOfPlayers; i++)
                    GameObject.Find("WaypointMaster").GetComponent<RaceData>().players[i].startEngine();
            }
        }
        else
        {
            if (cameraView == camType.GTA)
            {
                if (!target)
                    return;

                if (_car)
                {
                    // Example: height 20, speed 50 and hiSpeed 100 give 20 + 0.5 * 30 = 35; Abs
                    // makes reversing raise the camera too.
                    dist2 = GTA_cam_height + (Mathf.Abs(_car.forwardSpeed) / hiSpeed * 30);
                }

                transform.position = new Vector3(target.position.x, target.position.y + dist2, target.position.z);
                transform.eulerAngles = new Vector3(90, 0, 0);
            }
            else if (cameraView == camType.Behind)
            {
                bool raceEndScene = false;

                // A finished player or a dead car switches Behind view to the orbiting end scene.
                if (Globals.playerFinished || _car.dead)
                    raceEndScene = true;

                if (_car)
                {
                    // Example: distance 7, speed 100 and hiSpeed 100 give 8.5; reversing shortens
                    // the distance.
                    dist2 = distance + (_car.forwardSpeed / hiSpeed * 1.5f);
                }

                if (!target)
                    return;

                //Debug for slowmotion
                if (Input.GetKeyDown(KeyCode.M))
                {
                    // M toggles time scale between 1 and 0.1; any other scale is set to 1.
                    if (Time.timeScale == 1.0f)
                        Time.timeScale = 0.1f;
                    else
                        Time.timeScale = 1.0f;
                }

                float wantedRotationAngle = target.eulerAngles.y;

                // Reversing faster than 15 flips the wanted yaw so the camera swings round to the
                // other side of the car.
                if (_car.forwardSpeed < -15)
                {
                    wantedRotationAngle += 180;
                }

                float wantedHeight = target.position.y + height;


                float currentRotationAngle = transform.eulerAngles.y;
                float currentHeight = transform.position.y;

                if (raceEndScene)
                {
                    wantedRotationAngle = target.eulerAngles.y + cameraRotateing;
                    wantedHeight = target.position.y + (height * 2);

                    cameraRotateing += Time.deltaTime * 50;
                }

                currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
                // Only the yaw is damped; the height jumps straight to its wanted value.
                currentHeight = wantedHeight;

                Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

                transform.position = target.position;
                transform.position -= currentRotation * Vector3.forward * dist2;

                transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
                Vector3 lookAt = target.position;
                lookAt.y += targetHeight;

                transform.LookAt(lookAt);

                int _cameraCollisionMask = 1024;

                if (!raceEndScene)
                {
                    RaycastHit hit;
                    // The ray runs from the look point back toward the camera, only against layers
                    // in the mask. On a hit the camera moves to the hit point and rises 1.2 times
                    // the distance lost: with dist2 8 and a hit 5 from the car, it rises 3.6.
                    if (Physics.Raycast(lookAt, -transform.forward, out hit, Vector3.Distance(transform.position, lookAt), _cameraCollisionMask))
                    {
                        Vector3 camPos = hit.point;
                        Vector3 cur = target.position - camPos;
                        float lostDist = dist2 - cur.magnitude;
                        camPos.y += lostDist * 1.2f;
                        transform.position = camPos;
                        transform.LookAt(lookAt);
                    }
                }


                if (_car.nitroUsing > 0)
                {
                    nitroFovTime += Time.deltaTime;

                    if (nitroFovTime > 1)
                        nitroFovTime = 1;
                }
                else
                {
                    nitroFovTime -= Time.deltaTime * 2;

                    if (nitroFovTime < 0)
                        nitroFovTime = 0;
                }

                // Example: speed 100 with a full ramp gives am 1 and a field of view of 75; am has
                // no upper limit, so speeds above 100 widen the view further.
                float am = (_car.forwardSpeed / 100) * nitroFovTime;

                if (_lastAm != am)
                {
                    _cam.fov = 60 + (15 * am);
                    Globals._inGameGui.updateNitroLines(am);
                }

                if (_lastAm != 0 && am == 0)
                {
                    Globals._inGameGui.disableNitroLines();
                }

                _lastAm = am;
            }
            else if (cameraView == camType.Hood)
            {
                transform.rotation = target.rotation;
                transform.position = target.position;

                // Translate works in the car's own axes here, so the camera sits at half this
                // offset relative to the car.
                transform.Translate(new Vector3(0.0f, 2.143573f, 1.534241f) * 0.5f);
            }
        }

    }
}
