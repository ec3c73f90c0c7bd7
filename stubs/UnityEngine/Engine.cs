// Stand-in for the Unity engine's player loop and its static services (Time, Input, Application,
// Debug): fixed frames of 0.02 s, messages to the scripts, Invoke, coroutines, delayed destroys
// and scene loads. The host program builds the scenes and sets the input of each frame. Not
// Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		static List<KeyValuePair<float, Action>> s_scheduled = new List<KeyValuePair<float, Action>>();
		static List<KeyValuePair<float, GameObject>> s_destroys = new List<KeyValuePair<float, GameObject>>();
		static string s_levelToLoad;

		// The objects in play: prefabs stay out, and a destroyed object leaves the list.
		internal static List<GameObject> SceneObjects()
		{
			return s_objects.FindAll(o => !o.m_prefab);
		}

		// Builds the objects of the named scene; the host sets it.
		public static Action<string> SceneBuilder;

		public static void LoadScene(string name)
		{
			foreach (MonoBehaviour b in Behaviours())
				b.Send("OnDisable");
			s_objects.Clear();
			s_scheduled.Clear();
			s_destroys.Clear();
			Console.WriteLine("scene " + name);
			SceneBuilder(name);
			foreach (GameObject go in Roots())
				Wake(go);
		}

		// A prefab stays out of the scene: it gets no messages and nothing finds or hits it.
		public static void MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform.Walk())
				t.gameObject.m_prefab = true;
		}

		internal static void Wake(GameObject root)
		{
			foreach (Transform t in root.transform.Walk())
				foreach (Component c in t.gameObject.m_components.ToArray())
					if (c is MonoBehaviour)
					{
						((MonoBehaviour) c).Send("Awake");
						((MonoBehaviour) c).Send("OnEnable");
					}
		}

		internal static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.parent = parent;
			foreach (Component c in source.m_components)
				if (!(c is Transform))
					map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.m_children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour) c);
			return list;
		}

		internal static void Message(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour)
					((MonoBehaviour) c).Send(message, args);
		}

		internal static void Schedule(MonoBehaviour owner, float delay, Action action)
		{
			s_scheduled.Add(new KeyValuePair<float, Action>(Time.time + delay - 0.001f, () => { if (owner) action(); }));
		}

		// Runs the routine up to its next yield; a WaitForSeconds resumes it that much later, any
		// other value on the next frame.
		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner || routine == null || !routine.MoveNext())
				return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			Schedule(owner, wait != null ? wait.m_seconds : Time.deltaTime, () => Resume(owner, routine));
		}

		internal static void Destroy(GameObject go, float delay)
		{
			s_destroys.Add(new KeyValuePair<float, GameObject>(Time.time + delay - 0.001f, go));
		}

		public static void Frame()
		{
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
				if (!b.m_started && b)
				{
					b.m_started = true;
					b.Send("Start");
				}
			foreach (MonoBehaviour b in behaviours)
				if (b)
					b.Send("Update");

			List<KeyValuePair<float, Action>> due = s_scheduled.FindAll(p => p.Key <= Time.time);
			s_scheduled.RemoveAll(p => p.Key <= Time.time);
			due.Sort((a, b) => a.Key.CompareTo(b.Key));
			foreach (KeyValuePair<float, Action> p in due)
				p.Value();

			foreach (GameObject go in SceneObjects())
				if (go.rigidbody)
					go.rigidbody.Step();

			foreach (KeyValuePair<float, GameObject> p in s_destroys.FindAll(p => p.Key <= Time.time))
				if (p.Value)
				{
					Console.WriteLine("-" + p.Value.name);
					foreach (Transform t in p.Value.transform.Walk())
					{
						Message(t.gameObject, "OnDisable");
						t.gameObject.m_destroyed = true;
						s_objects.Remove(t.gameObject);
					}
					p.Value.transform.parent = null;
				}
			s_destroys.RemoveAll(p => p.Key <= Time.time);

			Input.Clear();
			Time.s_frames++;
			if (s_levelToLoad != null)
			{
				string name = s_levelToLoad;
				s_levelToLoad = null;
				LoadScene(name);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
				Frame();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
				b.Send("OnApplicationQuit");
		}

		internal static void RequestLoad(string name) { s_levelToLoad = name; }

		public static IEnumerable<GameObject> Roots()
		{
			return SceneObjects().FindAll(o => o.transform.parent == null);
		}
	}

	public static class Time
	{
		internal static int s_frames;

		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return s_frames * 0.02f; } }
	}

	public enum KeyCode { None, Escape, Menu }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// What the player does in one frame; the host sets it and the frame clears it.
	public static class Input
	{
		static KeyCode s_key;
		static bool s_down, s_up;
		static Touch[] s_touches = new Touch[0];

		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) { return key == s_key; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		public static void SetKey(KeyCode key) { s_key = key; }
		public static void SetMouse(Vector3 position, bool down, bool up) { mousePosition = position; s_down = down; s_up = up; }
		public static void SetTouches(params Touch[] touches) { s_touches = touches; }

		internal static void Clear()
		{
			s_key = KeyCode.None;
			s_down = s_up = false;
			s_touches = new Touch[0];
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		// The scene is left at the end of the frame.
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
