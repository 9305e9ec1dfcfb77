// Stand-in for the rest of the Unity engine that the scripts call: rendering state (no renderer is
// rebuilt), audio bookkeeping, cameras, lights, PlayerPrefs, Resources, GeometryUtility, and GUI and
// Gizmos calls that draw nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class RenderTexture : Texture
	{
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(string name) { this.name = name; }

		public Texture mainTexture;

		public Color GetColor(string prop) { object v; return props.TryGetValue(prop, out v) ? (Color)v : new Color(1, 1, 1, 1); }
		public void SetColor(string prop, Color c) { props[prop] = c; }
		public Vector2 GetTextureScale(string prop) { object v; return props.TryGetValue(prop + "_ST", out v) ? (Vector2)v : new Vector2(1, 1); }
		public void SetTextureScale(string prop, Vector2 s) { props[prop + "_ST"] = s; }
		public Vector2 GetTextureOffset(string prop) { object v; return props.TryGetValue(prop + "_Off", out v) ? (Vector2)v : new Vector2(0, 0); }
		public void SetTextureOffset(string prop, Vector2 o) { props[prop + "_Off"] = o; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		// A copy of the array: changes take effect only when it is assigned back.
		public Material[] materials
		{
			// Unity's materials getter makes a new instance of each material for this renderer, so
			// edits stay on it; here the copied array holds the shared Material objects, so
			// SetColor on one changes every renderer that holds it.
			get { return (Material[])sharedMaterials.Clone(); }
			set { sharedMaterials = (Material[])value.Clone(); }
		}

		public Material material
		{
			// Unity's material getter also makes a private instance; this returns the shared first
			// material.
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
			}
		}

		// A unit cube scaled by the object, centred on it.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		internal override Component Copy()
		{
			Renderer r = (Renderer)base.Copy();
			r.sharedMaterials = materials;
			return r;
		}
	}

	public class ParticleSystem : Component
	{
		public int particleCount;

		/// <summary>
		/// Particles are only counted here and never die off as Unity's do, so particleCount only
		/// grows.
		/// </summary>
		public void Emit(int count) { particleCount += count; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true until Stop, while Unity clears it when a non-looping clip ends.
		/// </summary>
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic, Linear, Custom
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		public List<AudioClip> oneShots = new List<AudioClip>();
		float startedAt = -1, oneShotsEnd = -1;

		public void Play() { startedAt = clip == null ? -1 : Time.realtimeSinceStartup; }
		public void Stop() { startedAt = oneShotsEnd = -1; }

		// Plays until Stop or until the clip's length has passed; loop keeps it going. A one-shot
		// counts as playing too.
		public bool isPlaying
		{
			get { return startedAt >= 0 && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length) || Time.realtimeSinceStartup < oneShotsEnd; }
		}

		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		/// <summary>
		/// volumeScale is ignored here; Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			oneShots.Add(c);
			oneShotsEnd = Mathf.Max(oneShotsEnd, Time.realtimeSinceStartup + c.length);
		}

		internal override Component Copy()
		{
			AudioSource a = (AudioSource)base.Copy();
			a.oneShots = new List<AudioClip>();
			return a;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Camera : Behaviour
	{
		public float fov = 60;
		public float aspect = 16f / 9f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, where Unity reports the real window or display size.
		/// </summary>
		public static int width = 960;
		public static int height = 540;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints;
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		// The file Save writes to; setting it reads that file again.
		public static string path
		{
			get { return file; }
			set { file = value; ints = null; }
		}

		static Dictionary<string, int> Ints()
		{
			if (ints == null)
			{
				ints = new Dictionary<string, int>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] kv = line.Split('=');
						ints[kv[0]] = int.Parse(kv[1]);
					}
			}
			return ints;
		}

		public static bool HasKey(string key) { return Ints().ContainsKey(key); }
		public static int GetInt(string key) { int v; return Ints().TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { Ints()[key] = value; }

		/// <summary>
		/// Only Save writes the file; Unity also saves PlayerPrefs on its own when the application
		/// quits.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Ints())
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public static class Resources
	{
		// A texture named after the file of that name in the Resources folder, else null.
		public static Object Load(string name)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(dir) || Directory.GetFiles(dir, name + ".*").Length == 0)
				return null;
			Texture t = new Texture();
			t.name = name;
			return t;
		}
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near and far planes of the camera, normals pointing inward.
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			Transform t = cam.transform;
			Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
			float v = cam.fov * 0.5f;
			float h = (float)Math.Atan(Mathf.Tan(v * Mathf.Deg2Rad) * cam.aspect) * Mathf.Rad2Deg;
			return new Plane[] {
				new Plane(Quaternion.AngleAxis(-h, u) * r, p),
				new Plane(Quaternion.AngleAxis(h, u) * -r, p),
				new Plane(Quaternion.AngleAxis(v, r) * u, p),
				new Plane(Quaternion.AngleAxis(-v, r) * -u, p),
				new Plane(f, p + f * cam.nearClipPlane),
				new Plane(-f, p + f * cam.farClipPlane)
			};
		}

		// True unless the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds b)
		{
			foreach (Plane pl in planes)
			{
				Vector3 n = pl.normal, e = b.extents;
				float reach = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
				if (pl.GetDistanceToPoint(b.center) + reach < 0)
					return false;
			}
			return true;
		}
	}

	public enum TextAnchor
	{
		LowerRight = 8
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static void Box(Rect r, string text) { }
		public static void Label(Rect r, string text) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
