// Stand-in for the Unity engine (not Unity): time, application, resources, input, screen, log,
// camera, lights, renderers, particles, animator, audio (state only, no sound), immediate-mode GUI
// and the attributes the scripts use. Each does the plain real thing; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { Android }
	public enum KeyCode { None, Escape, Menu, Home }
	public enum LightShadows { None, Hard, Soft }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.deltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return Engine.inFixed ? Engine.fixedTime : Engine.time; } }
		public static float realtimeSinceStartup { get { return Engine.unscaledTime; } }
		public static float fixedDeltaTime = 0.02f;

		/// <summary>0 freezes play: no fixed steps, no scaled time, no invokes.</summary>
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate;

		/// <summary>The folder named by GAME_SAVE_DIR, else "save" beside the build.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "save") : dir;
			}
		}

		public static string loadedLevelName { get { return Engine.loadedLevel; } }

		/// <summary>The scene switches at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class Resources
	{
		/// <summary>The host's asset at that path, else the text file Resources/path.* beside the build.</summary>
		public static Object Load(string path)
		{
			foreach (Object asset in Engine.Assets(path, false)) return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			return null;
		}

		/// <summary>Every asset registered under the folder, in registration order; empty when none.</summary>
		public static Object[] LoadAll(string path) { return new List<Object>(Engine.Assets(path, true)).ToArray(); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class Texture : Object
	{
		public int width = 256, height = 128;
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
		public static int sleepTimeout;
	}

	public static class Input
	{
		/// <summary>True in the frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.WriteLine(message); }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public float fieldOfView = 60;

		/// <summary>The enabled camera on the object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		/// <summary>Perspective projection onto the screen in pixels; z is the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float depth = Math.Max(local.z, 0.01f);
			float half = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((local.x / (depth * half * aspect) * 0.5f + 0.5f) * Screen.width,
				(local.y / (depth * half) * 0.5f + 0.5f) * Screen.height, local.z);
		}
	}

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public float intensity = 1;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float emissionRate = 10, startSpeed = 5;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		/// <summary>The state last played.</summary>
		public string state = "";
		public void Play(string stateName) { state = stateName; }
	}

	public class AudioClip : Object
	{
		public float length = 0.5f;
	}

	/// <summary>Keeps the state of a source; no sound is made. Audio runs on real time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float pitch = 1, volume = 1;
		bool playing, paused;
		float startTime, shotEnd;

		public bool isPlaying
		{
			get
			{
				float now = Time.realtimeSinceStartup;
				return playing && !paused && (loop || clip == null || now < startTime + clip.length) || now < shotEnd;
			}
		}

		public void Play() { playing = true; paused = false; startTime = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; paused = false; shotEnd = 0; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }

		public void PlayOneShot(AudioClip shot)
		{
			if (shot == null) return;
			shotEnd = Math.Max(shotEnd, Time.realtimeSinceStartup + shot.length);
		}
	}

	/// <summary>Immediate-mode GUI: what is drawn is recorded in Engine.Gui for the host.</summary>
	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.Gui.Add(string.Format("[texture {0} at {1},{2} {3}x{4}]", image == null ? "" : image.name, position.x, position.y, position.width, position.height));
		}
	}

	public static class GUILayout
	{
		public static void Label(string text) { Engine.Gui.Add(text); }

		/// <summary>True on the frame the host clicked a button with this text.</summary>
		public static bool Button(string text)
		{
			Engine.Gui.Add("[" + text + "]");
			return Engine.guiClicks.Remove(text);
		}

		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
