// Stand-in for Unity's rendering, camera, screen, audio and effects: nothing is drawn or heard; calls are kept and printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds => Enclose(vertices, Vector3.zero);
		public void RecalculateBounds() { }

		internal static Bounds Enclose(IEnumerable<Vector3> points, Vector3 empty)
		{
			Vector3[] p = points.ToArray();
			Bounds b = new Bounds(empty, Vector3.zero);
			if (p.Length > 0)
				b.SetMinMax(p.Aggregate(Vector3.Min), p.Aggregate(Vector3.Max));
			return b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh { get => mesh; set => mesh = value; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial { get => material; set => material = value; }
		// World bounds of the mesh, or a one-unit quad (a sprite) scaled at the object's position.
		public Bounds bounds
		{
			get
			{
				Mesh mesh = GetComponent<MeshFilter>()?.mesh;
				if (mesh != null)
					return Mesh.Enclose(mesh.vertices.Select(transform.TransformPoint), transform.position);
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here; Unity reports the real screen or window size in pixels.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	// Orthographic, 100 screen pixels to a world unit, the screen's centre on the camera.
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 3.6f;
		public static Camera main => Host.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		/// <summary>
		/// orthographic and orthographicSize are not read; in Unity an orthographic camera has
		/// Screen.height / (2 × orthographicSize) pixels per unit, which with the defaults 720 and
		/// 3.6 is the same 100.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) / 100, c.y + (p.y - Screen.height / 2f) / 100, c.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * 100 + Screen.width / 2f, (p.y - c.y) * 100 + Screen.height / 2f, p.z - c.z);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		static string Name(AudioClip c) => c == null ? "(no clip)" : c.name;

		public void Play()
		{
			isPlaying = true;
			Host.Print("[audio] play " + Name(clip));
		}

		public void Stop()
		{
			if (isPlaying)
				Host.Print("[audio] stop " + Name(clip));
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip c, float volumeScale = 1) => Host.Print("[audio] play once " + Name(c));
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (!isPlaying)
				Host.Print("[particles] play " + name);
			isPlaying = true;
		}

		public void Stop()
		{
			if (isPlaying)
				Host.Print("[particles] stop " + name);
			isPlaying = false;
		}
	}

	public static class Handheld
	{
		public static void Vibrate() => Host.Print("[vibrate]");
	}
}
