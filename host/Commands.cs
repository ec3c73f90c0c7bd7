using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the engine's part for a player: loads the first scene and turns typed commands into
/// the input of the frames they run.
/// </summary>
public static class Commands
{
	public static bool Android;
	static Vector2 s_pointer;

	public static void Start(string scene, bool android)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Android = android;
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	// Runs one command; false once the program should end. Input lasts one frame, and one more
	// frame lets what it made start.
	public static bool Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		string[] words = line.Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click":
				if (Pointer(rest, TouchPhase.Began))
					Pointer(rest, TouchPhase.Ended);
				return true;
			case "down":
				Pointer(rest, TouchPhase.Began);
				return true;
			case "move":
				Pointer(rest, TouchPhase.Moved);
				return true;
			case "up":
				Pointer(rest, TouchPhase.Ended);
				return true;
			case "cancel":
				Input.SetTouches(new Touch { position = s_pointer, phase = TouchPhase.Canceled });
				Engine.Run(2 * Time.deltaTime);
				return true;
			case "key":
				Input.SetKey((KeyCode) Enum.Parse(typeof(KeyCode), rest));
				Engine.Run(2 * Time.deltaTime);
				return true;
			case "pinch":
				Pinch(float.Parse(rest));
				return true;
			case "wait":
				Engine.Run(float.Parse(rest));
				return true;
			case "show":
				foreach (GameObject root in Engine.Roots())
					Show(root.transform, "");
				return true;
			case "level":
				GameObject game = GameObject.FindGameObjectWithTag("GameController");
				LevelInfo level = game ? game.GetComponent<GameController>() : null;
				Console.WriteLine(level != null ? level.GetAsString() : "no level here");
				return true;
			case "quit":
				Engine.Quit();
				return false;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return true;
		}
	}

	// A target is "X Y" in screen pixels or the name of an object in the scene; false when
	// there is no such object.
	static bool Pointer(string target, TouchPhase phase)
	{
		string[] xy = target.Split(' ');
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y))
			s_pointer = new Vector2(x, y);
		else
		{
			Transform go = Find(target);
			if (!go)
			{
				Console.WriteLine("no object " + target);
				return false;
			}
			s_pointer = Camera.main.WorldToScreenPoint(go.transform.position);
		}
		if (Android)
			Input.SetTouches(new Touch { position = s_pointer, phase = phase });
		else
			Input.SetMouse(s_pointer, phase == TouchPhase.Began, phase == TouchPhase.Ended);
		Engine.Run(2 * Time.deltaTime);
		return true;
	}

	// The object nearest the scene's root with that name, so that a name shared by an object on
	// the camera finds the one in play.
	static Transform Find(string name)
	{
		List<Transform> level = new List<Transform>();
		foreach (GameObject root in Engine.Roots())
			level.Add(root.transform);
		while (level.Count > 0)
		{
			List<Transform> next = new List<Transform>();
			foreach (Transform t in level)
			{
				if (t.name == name)
					return t;
				for (int i = 0; i < t.childCount; i++)
					next.Add(t.GetChild(i));
			}
			level = next;
		}
		return null;
	}

	// Two touches, one above the other, whose gap grows by delta pixels.
	static void Pinch(float delta)
	{
		TouchPhase[] phases = { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended };
		for (int i = 0; i < 3; i++)
		{
			float gap = Math.Max(100, 100 - delta) + (i > 0 ? delta : 0);
			Input.SetTouches(new Touch { position = new Vector2(400, 240 - gap / 2), phase = phases[i] },
				new Touch { position = new Vector2(400, 240 + gap / 2), phase = phases[i] });
			Engine.Frame();
		}
	}

	static string Format(Vector3 v)
	{
		return "(" + v.x.ToString("0.##") + ", " + v.y.ToString("0.##") + ")";
	}

	static void Show(Transform t, string indent)
	{
		string line = indent + t.name + " " + Format(t.position) + " z " + t.position.z.ToString("0.##");
		Camera camera = Camera.main;
		if (camera && t.position.z > camera.transform.position.z)
			line += " at " + Format(camera.WorldToScreenPoint(t.position));
		TextMesh text = t.GetComponent<TextMesh>();
		if (text)
			line += " \"" + text.text + "\"";
		Renderer renderer = t.renderer;
		if (renderer && renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture)
		{
			Material m = renderer.sharedMaterial;
			line += " texture " + m.mainTexture.name;
			if (m.GetTextureScale("_MainTex").x != 1 || m.GetTextureOffset("_MainTex").y != 0)
				line += " offset " + Format(m.GetTextureOffset("_MainTex")) + " scale " + Format(m.GetTextureScale("_MainTex"));
		}
		AudioSource audio = t.audio;
		if (audio && audio.isPlaying)
			line += " playing " + audio.clip.name;
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), indent + "  ");
	}
}
