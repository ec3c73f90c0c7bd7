// Stand-in for the Unity engine's rendering, text, resources, sound and camera (Renderer,
// Material, Texture2D, TextMesh, TextAsset, Resources, AudioClip, AudioSource, Camera). Nothing
// is drawn or heard: art is a named blank texture and a played clip prints its name. Not Unity's
// code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture2D mainTexture;
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_scales = new Dictionary<string, Vector2>(source.m_scales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_scales[propertyName] = scale; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return m_scales.TryGetValue(propertyName, out v) ? v : new Vector2(1, 1);
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[NonSerialized] bool m_instanced;

		// The first read makes the renderer's own copy of the shared material.
		public Material material
		{
			get
			{
				if (!m_instanced && sharedMaterial != null)
					sharedMaterial = new Material(sharedMaterial);
				m_instanced = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_instanced = true; }
		}

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// Looks for the file by name without its extension in the Resources folder beside the
		// program.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			if (!Directory.Exists(dir))
				return null;
			foreach (string candidate in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(candidate) };
			return null;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		[NonSerialized] bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Console.WriteLine("sound " + clip.name);
		}
	}

	// A perspective camera with a 60 degree vertical field of view on an 800 x 480 screen, looking
	// along +z; its rotation is not taken into account.
	public class Camera : Component
	{
		public const float pixelWidth = 800, pixelHeight = 480;
		static readonly float s_tanHalfFov = (float) Math.Tan(Math.PI / 6);

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go ? go.GetComponent<Camera>() : null;
			}
		}

		Vector3 Offset(Vector3 screen, float depth)
		{
			float unit = depth * s_tanHalfFov / (pixelHeight / 2);
			return new Vector3((screen.x - pixelWidth / 2) * unit, (screen.y - pixelHeight / 2) * unit, depth);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, Offset(position, 1).normalized);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + Offset(position, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float unit = d.z * s_tanHalfFov / (pixelHeight / 2);
			return new Vector3(d.x / unit + pixelWidth / 2, d.y / unit + pixelHeight / 2, d.z);
		}
	}
}
