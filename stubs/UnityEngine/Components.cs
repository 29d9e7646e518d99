// Stand-in for Unity's built-in components: Camera, Renderer, Material, audio and Animation.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor;

		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		public int pixelHeight { get { return Screen.height; } }

		// Orthographic: a screen pixel spans 2 * orthographicSize / screen height world units.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Always orthographic, using the camera's position only and adding p.z to its z;
			// Unity's ScreenToWorldPoint also applies the camera's rotation and uses a perspective
			// projection when the camera is not orthographic.
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public enum AudioRolloffMode { Linear }

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, pan, panLevel = 1, spread, minDistance = 1, dopplerLevel = 1;
		public int priority = 128;
		public bool loop, playOnAwake = true;
		float until = -1;
		bool looping;

		// Plays for the clip's length in real time, or until Stop when looping.
		public bool isPlaying { get { return looping || Time.realtimeSinceStartup < until; } }
		public void Play()
		{
			if (clip == null) return;
			looping = loop;
			until = Time.realtimeSinceStartup + clip.length;
		}
		public void Stop() { looping = false; until = -1; }
		public void PlayOneShot(AudioClip c) { if (c != null) until = Math.Max(until, Time.realtimeSinceStartup + c.length); }
	}

	public class Animation : Behaviour
	{
		public float length = 1;
		float until = -1;
		public bool isPlaying { get { return Time.time < until; } }
		public void Play() { until = Time.time + length; }
		public void Stop() { until = -1; }
	}
}
