// The start: stands in for the Unity player on a device. It registers the scenes, opens the first
// one (LoadingScreen) and turns typed commands into frames, keys and taps, and prints what the
// screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	public static void Start()
	{
		Scenes.Register();
		PlayerLoop.LoadScene("LoadingScreen");
	}

	// One command; gives back what it shows, "" for nothing.
	public static string Do(string command)
	{
		string[] w = command.Trim().Split(new char[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		try
		{
			switch (w[0])
			{
				case "":
					return "";
				case "wait":
					PlayerLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
					return "";
				case "key":
					KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), arg);
					Input.SetKey(k, true);
					try
					{
						PlayerLoop.Frame();
					}
					finally
					{
						Input.SetKey(k, false);
					}
					return "";
				case "hold":
					return Hold(arg, true);
				case "release":
					return Hold(arg, false);
				case "click":
					return Click(arg);
				case "show":
					return arg == "" ? ShowScreen() : Show(arg);
				case "load":
					// As Play in the editor: the scene is built and its first frame runs.
					PlayerLoop.LoadScene(arg);
					PlayerLoop.Frame();
					return "";
			}
			return "unknown command " + w[0];
		}
		catch (Exception e)
		{
			return "error: " + e.Message;
		}
	}

	// A key held down or let go, or a touch button (ButtonController) pressed or released.
	static string Hold(string arg, bool down)
	{
		KeyCode k;
		if (Enum.TryParse(arg, out k))
		{
			Input.SetKey(k, down);
			return "";
		}
		GameObject go = Find(arg);
		ButtonController b = go == null ? null : go.GetComponent<ButtonController>();
		if (b == null)
			return "no touch button " + arg;
		if (down)
			b.PressEvent();
		else
			b.ReleaseEvent();
		return "";
	}

	// A tap: mouse button 0 goes down for one frame; an enabled button gets OnClick (NGUI's message)
	// and runs what the scene wired to it.
	static string Click(string path)
	{
		GameObject go = Find(path);
		if (go == null)
			return "no object " + path;
		Input.SetMouseButton(true);
		try
		{
			UIButton b = go.GetComponent<UIButton>();
			if (b != null && b.isEnabled && go.activeInHierarchy)
			{
				go.SendMessage("OnClick");
				Action wired;
				if (Scenes.handlers.TryGetValue(go, out wired))
					wired();
			}
			PlayerLoop.Frame();
		}
		finally
		{
			Input.SetMouseButton(false);
		}
		return "";
	}

	// The scene's name and every active label.
	static string ShowScreen()
	{
		StringBuilder s = new StringBuilder(PlayerLoop.scene);
		foreach (GameObject go in PlayerLoop.objects)
		{
			UILabel l = go.GetComponent<UILabel>();
			if (l != null && l.enabled && go.activeInHierarchy)
				s.Append("\n" + PathOf(go.transform) + " = " + (l.text ?? "").Replace("\n", "\\n"));
		}
		return s.ToString();
	}

	// One object: active, position, heading, its renderer's materials (with their main textures),
	// its label's text and colour and its sprite's name.
	static string Show(string path)
	{
		GameObject go = Find(path);
		if (go == null)
			return "no object " + path;
		Transform t = go.transform;
		string s = "active = " + go.activeInHierarchy + "\nposition = " + t.position
			+ "\nheading = " + t.eulerAngles.y.ToString("0.0", CultureInfo.InvariantCulture);
		if (go.renderer != null)
		{
			List<string> names = new List<string>();
			foreach (Material m in go.renderer.sharedMaterials)
				names.Add(m == null ? "none" : m.mainTexture == null ? m.name : m.name + " (" + m.mainTexture.name + ")");
			s += "\nmaterials = " + string.Join(", ", names);
		}
		UILabel l = go.GetComponent<UILabel>();
		if (l != null)
			s += "\ntext = " + (l.text ?? "").Replace("\n", "\\n") + "\ncolour = " + l.color;
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null)
			s += "\nsprite = " + sprite.spriteName;
		return s;
	}

	// An object by its path from a root, inactive ones too (GameObject.Find skips those).
	static GameObject Find(string path)
	{
		int cut = path.IndexOf('/');
		string root = cut < 0 ? path : path.Substring(0, cut);
		foreach (GameObject go in PlayerLoop.objects)
			if (go.transform.parent == null && go.name == root)
			{
				Transform t = cut < 0 ? go.transform : go.transform.Find(path.Substring(cut + 1));
				if (t != null)
					return t.gameObject;
			}
		return null;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static void Main()
	{
		Start();
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
		{
			string shown = Do(line);
			if (shown != "")
				Console.WriteLine(shown);
		}
	}
}
