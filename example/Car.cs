// Part of the start: builds one race car as the car prefab would hold it - the root with MCar,
// PlayerData and a Rigidbody, four MWheels (rear ones driven), the crash/skid/nitro sounds, the
// light set Lights/LightsCar1 and the tyre smoke - with the inspector values tuned so the car sits
// on its suspension and drives steadily in the stand-in physics.
using UnityEngine;

public static class Car
{
	static readonly Color[] colors = {
		new Color(1, 1, 1), new Color(1, 0, 0), new Color(0, 0.6f, 1), new Color(1, 0.8f, 0),
		new Color(0, 0.8f, 0.2f), new Color(1, 0.4f, 0), new Color(0.7f, 0, 1), new Color(0.5f, 0.5f, 0.5f)
	};

	// position: the point on the track under the middle of the car; heading: yaw in degrees.
	public static GameObject Build(string name, Vector3 position, float heading, bool player)
	{
		GameObject car = new GameObject(name);
		car.transform.position = position + Vector3.up * 0.75f;
		car.transform.eulerAngles = new Vector3(0, heading, 0);

		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = 1000;
		body.drag = 0.05f;
		body.angularDrag = 0.5f;
		// At the height where the tyres touch, so grip and braking do not roll or pitch the car over.
		body.centerOfMass = new Vector3(0, -0.65f, 0);
		// A 1.8 x 1.2 x 4.2 m box: pitch, yaw, roll.
		body.inertiaTensor = new Vector3(1600, 1800, 500);

		// Icon and colour for the finish table and notices, one per driver name.
		int n = 0;
		foreach (char c in name)
			n += c;
		PlayerData data = car.AddComponent<PlayerData>();
		data._Color = player ? colors[0] : colors[1 + n % (colors.Length - 1)];
		data._SpriteIconName = player ? "icoPlayer" : "ico" + name;

		MCar mcar = car.AddComponent<MCar>();
		mcar.is_player = player;
		mcar.wheels = new MWheel[] {
			Wheel(car, "WheelFL", new Vector3(-0.8f, -0.3f, 1.3f), false),
			Wheel(car, "WheelFR", new Vector3(0.8f, -0.3f, 1.3f), false),
			Wheel(car, "WheelRL", new Vector3(-0.8f, -0.3f, -1.3f), true),
			Wheel(car, "WheelRR", new Vector3(0.8f, -0.3f, -1.3f), true)
		};

		CarCrashSnd snd = Child(car.transform, "CarSounds", Vector3.zero).AddComponent<CarCrashSnd>();
		snd.crashSndLO = new AudioClip("crashLO", 0.8f);
		snd.crashSndHI = new AudioClip("crashHI", 1.2f);
		snd.Skid = new AudioClip("skid", 1.5f);
		snd.nitroSnd = new AudioClip("nitro", 2f);
		snd.nitroStop = new AudioClip("nitroStop", 0.6f);

		// Lights face backwards, out of the car's tail.
		Transform set = Child(Child(car.transform, "Lights", Vector3.zero).transform, "LightsCar1", Vector3.zero).transform;
		Color red = new Color(1, 0.2f, 0.1f, 1), white = new Color(1, 1, 1, 1);
		Light(set, "StopLightL", new Vector3(-0.6f, 0.1f, -2.1f), red);
		Light(set, "StopLightR", new Vector3(0.6f, 0.1f, -2.1f), red);
		Light(set, "ReverseLightL", new Vector3(-0.35f, 0.1f, -2.1f), white);
		Light(set, "ReverseLightR", new Vector3(0.35f, 0.1f, -2.1f), white);

		mcar.smoke = Child(car.transform, "Smoke", Vector3.zero).AddComponent<ParticleSystem>();
		return car;
	}

	static GameObject Child(Transform parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	// Rests with about 0.39 m of its 0.7 m reach to the ground, the root 0.69 m up.
	static MWheel Wheel(GameObject car, string name, Vector3 localPosition, bool driven)
	{
		GameObject go = Child(car.transform, name, localPosition);
		Child(go.transform, "Graphics", Vector3.zero);
		MWheel w = go.AddComponent<MWheel>();
		w.driven = driven;
		w.wheelRadius = 0.35f;
		w.suspensionRange = 0.35f;
		w.suspensionForce = 1100;
		w.suspensionDamp = 300;
		w.sidewaysFriction = 800;
		w.sidewaysSlipFriction = 500;
		w.sidewaysSlipForce = 2000;
		w.sidewaysSlipVelocity = 10;
		w.forwardFriction = 600;
		w.forwardSlipFriction = 400;
		w.forwardSlipForce = 1000;
		w.forwardSlipVelocity = 10;
		return w;
	}

	static void Light(Transform set, string name, Vector3 localPosition, Color tint)
	{
		GameObject go = Child(set, name, localPosition);
		go.transform.localEulerAngles = new Vector3(0, 180, 0);
		go.AddComponent<Light>().intensity = 1;
		LensFlareLight flare = go.AddComponent<LensFlareLight>();
		// Dark unless the car holds it on.
		flare.autoOff = true;
		Child(go.transform, "Sphere", Vector3.zero);
		Renderer r = Child(go.transform, "flareObj", Vector3.zero).AddComponent<Renderer>();
		Material m = new Material("flare");
		m.SetColor("_TintColor", tint);
		r.material = m;
	}
}
