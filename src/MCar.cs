using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The race car. Runs its wheels once a physics step, turns the motor that spins the driven
/// wheels and steers the front ones. The player's car takes the keys and touch buttons, every
/// other car drives itself round the waypoints. Speeds shown to others are in km/h.
/// </summary>
public class MCar : MonoBehaviour {

	public bool is_player;
	public PlayerData pData;
	public bool dead;

	public float nitro = 100;	//0..100
	public float damage = 0;	//0..100
	public float nitroUsing = 0;	//above 0 while boosting

	public float highSpeed = 80;	//Top speed on the motor alone, km/h (nitro goes a quarter above)
	public float forwardSpeed;	//Speed along the heading, km/h, negative when going backwards

	public MWheel[] wheels;
	public ParticleSystem smoke;

	public float acceleration = 6;	//m/s per second the motor gains at full throttle
	public float brakeForce = 8;	//m/s per second the brakes take off the wheels
	public float motorInertia = 1000;	//The larger, the less the ground's push back slows the motor
	public float maxSteer = 30;	//Front wheel angle at low speed, degrees
	public float sideGrip = 12;	//m/s per second sideways the tyres hold; steering keeps within it
	public float nitroPush = 5;	//m/s per second nitro adds
	public float nitroDrain = 20;	//Nitro used per second

	protected float motorSpeed;	//Rim speed of the driven wheels, m/s
	protected float steer;		//-1 left .. 1 right
	protected float wheelBase;
	protected bool engineOn;
	protected bool braking;
	protected bool reversing;
	protected float stuckTime;
	protected bool wantedNitro;	//Nitro was asked for last step

	protected CarCrashSnd _crashSnd;
	protected LensFlareLight[] _stopLights;
	protected LensFlareLight[] _reverseLights;

	void Awake () {
		pData = GetComponent<PlayerData>();
	}

	void Start () {
		_crashSnd = GetComponentInChildren<CarCrashSnd>();

		float front = 0, rear = 0;
		foreach(MWheel w in wheels) {
			w.car = this;
			front = Mathf.Max(front, w.transform.localPosition.z);
			rear = Mathf.Min(rear, w.transform.localPosition.z);
		}
		wheelBase = front - rear;

		// Lights as the car's light set names them: StopLightL/R and ReverseLightL/R.
		List<LensFlareLight> stop = new List<LensFlareLight>();
		List<LensFlareLight> rev = new List<LensFlareLight>();
		foreach(LensFlareLight l in GetComponentsInChildren<LensFlareLight>(true)) {
			if(l.name.StartsWith("StopLight")) stop.Add(l);
			if(l.name.StartsWith("ReverseLight")) rev.Add(l);
		}
		_stopLights = stop.ToArray();
		_reverseLights = rev.ToArray();
	}

	public void startEngine () {
		engineOn = true;
	}

	void Update () {
		if(is_player) {
			if(Input.GetKeyDown(KeyCode.R) || UniversalInput.ResetKey) {
				UniversalInput.ResetKey = false;
				if(isDriven()) {
					resetToWaypoint();
				}
			}
		}

		// Held on for as long as it lasts; the lights fade by themselves otherwise.
		if(braking) {
			foreach(LensFlareLight l in _stopLights) l.ForceLightOn();
		}
		if(reversing) {
			foreach(LensFlareLight l in _reverseLights) l.ForceLightOn();
		}
	}

	void FixedUpdate () {
		float dt = Time.fixedDeltaTime;
		forwardSpeed = Vector3.Dot(rigidbody.velocity, transform.forward) * 3.6f;
		float speed = forwardSpeed / 3.6f;
		float top = highSpeed / 3.6f;

		float throttle = 0;	//-1 reverse .. 1 forward
		float brake = 0;
		float steerTo = 0;
		bool wantNitro = false;

		if(isDriven()) {
			if(is_player) {
				if(Input.GetKey(KeyCode.UpArrow) || UniversalInput.UpKey) {
					throttle = 1;
				}
				if(Input.GetKey(KeyCode.DownArrow) || UniversalInput.DownKey) {
					// Brakes while still rolling forward, then reverses.
					if(speed > 1) {
						brake = 1;
						throttle = 0;
					} else {
						throttle = -1;
					}
				}
				if(Input.GetKey(KeyCode.LeftArrow) || UniversalInput.LeftKey) steerTo -= 1;
				if(Input.GetKey(KeyCode.RightArrow) || UniversalInput.RightKey) steerTo += 1;
				wantNitro = Input.GetKey(KeyCode.N) || UniversalInput.NitroKey;
			} else {
				driveAI(top, speed, ref throttle, ref brake, ref steerTo);
			}
		}
		braking = brake > 0;
		reversing = throttle < 0;
		if(!isDriven()) {
			// Held still on the grid and once out of the race.
			brake = 1;
		}

		//Nitro
		if(wantNitro && nitro > 0) {
			nitro -= nitroDrain * dt;
			nitroUsing = 1;
			if(nitro <= 0) {
				nitro = 0;
				nitroUsing = 0;
			}
		} else {
			// Asking for nitro with an empty tank sounds once a press.
			if(wantNitro && !wantedNitro && _crashSnd) _crashSnd.playNitroEmpty();
			nitroUsing = 0;
		}
		wantedNitro = wantNitro;
		if(nitroUsing > 0) {
			top *= 1.25f;
			rigidbody.AddForce(transform.forward * nitroPush, ForceMode.Acceleration);
			throttle = 1;
		}

		//Motor
		if(brake > 0) {
			motorSpeed = Mathf.MoveTowards(motorSpeed, 0, brake * brakeForce * dt);
		} else if(throttle != 0) {
			// Going the other way brakes the motor first.
			float rate = motorSpeed * throttle < 0 ? brakeForce : acceleration;
			motorSpeed = Mathf.MoveTowards(motorSpeed, throttle > 0 ? top : -top / 3, Mathf.Abs(throttle) * rate * dt);
		} else {
			// Rolls out slowly with no throttle.
			motorSpeed = Mathf.MoveTowards(motorSpeed, 0, dt);
		}

		//Steering, at speed no tighter than the tyres hold
		steer = Mathf.MoveTowards(steer, steerTo, 3 * dt);
		float steerAngle = steer * Mathf.Min(maxSteer, Mathf.Atan2(wheelBase * sideGrip, speed * speed) * Mathf.Rad2Deg);

		foreach(MWheel w in wheels) {
			if(w.transform.localPosition.z > 0) {
				w.transform.localEulerAngles = new Vector3(0, steerAngle, 0);
			}
			if(w.driven) {
				w.speed = motorSpeed;
			} else if(brake > 0) {
				// The wheel turns up to 2 m/s slower than the ground goes by, and its grip slows the car.
				w.speed = Mathf.MoveTowards(w.speed, 0, brake * 2);
			}
			w.CarUpdate();
		}

		// A driver stuck against something for a few seconds starts again from its last waypoint.
		if(isDriven() && !is_player && Mathf.Abs(speed) < 1) {
			stuckTime += dt;
			if(stuckTime > 4) {
				resetToWaypoint();
			}
		} else {
			stuckTime = 0;
		}
	}

	bool isDriven () {
		return engineOn && Globals.raceIsOn && !dead;
	}

	/// <summary>
	/// Aims at the waypoint ahead, turning in toward the next one when close, and keeps to a speed
	/// from which it can still slow down for the bends at those two waypoints.
	/// </summary>
	void driveAI (float top, float speed, ref float throttle, ref float brake, ref float steerTo) {
		Transform wp = pData.currentWP;
		Transform next = pData.NextWaypoint;
		Vector3 rel = transform.InverseTransformPoint(wp.position);
		float dist = Mathf.Sqrt(rel.x * rel.x + rel.z * rel.z);
		float turnIn = 12;
		if(dist < turnIn) {
			rel = transform.InverseTransformPoint(Vector3.Lerp(next.position, wp.position, dist / turnIn));
		}
		float angle = Mathf.Atan2(rel.x, rel.z) * Mathf.Rad2Deg;
		steerTo = Mathf.Clamp(angle / maxSteer, -1, 1);

		// Braking at 4 m/s per second for each bend.
		float seg = Vector3.Distance(wp.position, next.position);
		float v1 = bendSpeed(pData.nextDIR, Mathf.Min(seg, Vector3.Distance(pData.getPrevWP().position, wp.position)));
		float v2 = bendSpeed(next.GetComponent<Waypoint>().nextDir, seg);
		float wanted = Mathf.Min(top, Mathf.Sqrt(v1 * v1 + 8 * dist));
		wanted = Mathf.Min(wanted, Mathf.Sqrt(v2 * v2 + 8 * (dist + seg)));
		// Slower while the aim is far off to the side.
		wanted *= Mathf.Lerp(1, 0.4f, Mathf.Abs(angle) / 60);

		if(speed < wanted) {
			throttle = 1;
		} else if(speed > wanted + 2) {
			brake = 1;
		}
	}

	/// <summary>
	/// Fastest speed through a bend of the given degrees, the bend spread over seg metres of track.
	/// </summary>
	float bendSpeed (float bend, float seg) {
		float radius = seg / Mathf.Max(Mathf.Abs(bend) * Mathf.Deg2Rad, 0.01f);
		return Mathf.Sqrt(0.8f * sideGrip * radius);
	}

	/// <summary>
	/// Back on the track at the last waypoint passed, facing the next one, standing still.
	/// </summary>
	void resetToWaypoint () {
		Transform from = pData.getPrevWP();
		Vector3 dir = pData.currentWP.position - from.position;
		dir.y = 0;
		Vector3 pos = from.position;
		RaycastHit hit;
		if(Physics.Raycast(pos + Vector3.up * 20, Vector3.down, out hit, 50, Globals._GroundLayer)) {
			pos = hit.point;
		}
		transform.position = pos + Vector3.up;
		transform.rotation = Quaternion.LookRotation(dir);
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		motorSpeed = 0;
		stuckTime = 0;
	}

	public bool isGrounded () {
		foreach(MWheel w in wheels) {
			if(w.isGrounded()) return true;
		}
		return false;
	}

	/// <summary>
	/// The ground's push back on the motor, from each driven wheel.
	/// </summary>
	public void AddForceOnMotor (float f) {
		motorSpeed += f / motorInertia;
	}

	public void shootSmoke (Vector3 point, float amount) {
		if(smoke) {
			smoke.transform.position = point;
			smoke.Emit((int)amount);
		}
		if(_crashSnd) _crashSnd.playTireSnd();
	}

	void OnCollisionEnter (Collision c) {
		float hitSpeed = c.relativeVelocity.magnitude * 3.6f;
		// Pushing against a wall does no harm.
		if(hitSpeed < 5) return;
		damage = Mathf.Min(damage + hitSpeed / 10, 100);
		if(_crashSnd) _crashSnd.playCrashSnd(hitSpeed);
	}

	void OnTriggerEnter (Collider other) {
		Powerups p = other.GetComponent<Powerups>();
		if(!p) return;
		p.PickUp();
		inGameGui.sfxEnum sfx;
		if(p.pupType == Powerups.powerupType.Nitro) {
			nitro = 100;
			sfx = inGameGui.sfxEnum.nitro;
		} else {
			damage = 0;
			sfx = inGameGui.sfxEnum.repair;
		}
		if(is_player && Globals.soundEnabled) {
			Globals._inGameGui.playSFX(sfx);
		}
	}
}
