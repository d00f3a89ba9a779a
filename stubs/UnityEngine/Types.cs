// Stand-in for Unity's UnityEngine value types and static classes (Time, Input, Application, Mathf,
// vectors): only what the scripts call, written from Unity's documentation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Space, Escape, Return, Tab, LeftShift, LeftAlt, R,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Mouse0, Mouse1
	}

	public static class Time
	{
		public static float timeScale = 1;

		/// <summary>
		/// One frame is 0.02 s of unscaled time.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }

		public static float timeSinceLevelLoad { get; internal set; }

		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> pressed = new HashSet<string>();

		/// <summary>
		/// In screen pixels.
		/// </summary>
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key.ToString());
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key.ToString());
		}

		public static bool GetKeyDown(string name)
		{
			return pressed.Contains(KeyName(name));
		}

		/// <summary>
		/// The name is looked up as it stands among the held names the host sets, where Unity maps
		/// it through the Input Manager's axes.
		/// </summary>
		public static bool GetButton(string name)
		{
			return held.Contains(name);
		}

		public static bool GetButtonDown(string name)
		{
			return pressed.Contains(name);
		}

		// Key strings: "space" is KeyCode.Space, "1" is KeyCode.Alpha1.
		private static string KeyName(string name)
		{
			if (char.IsDigit(name[0]))
				return "Alpha" + name;
			return char.ToUpper(name[0]) + name.Substring(1);
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }

		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// Loads at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.pendingScene = index;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 in this stub, unlike Unity, which reports the current window size.
		/// </summary>
		public static int width { get { return 1920; } }

		public static int height { get { return 1080; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("ERROR: " + message);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return min < max ? random.Next(min, max) : min;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		// Sign(0) is 1, as in Unity.
		public static float Sign(float f)
		{
			return f >= 0 ? 1 : -1;
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		/// <summary>
		/// With no values this stub throws, while Unity returns 0.
		/// </summary>
		public static float Max(params float[] values)
		{
			float max = values[0];
			foreach (float v in values)
				max = Math.Max(max, v);
			return max;
		}

		/// <summary>
		/// Eases towards target like a critically damped spring, taking about smoothTime to arrive;
		/// the velocity is kept between calls.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			// Unity first raises smoothTime to at least 0.0001 and limits the change by a
			// maxSpeed; this stub does neither, so a zero smoothTime gives an infinite omega.
			float omega = 2f / smoothTime;
			float x = omega * Time.deltaTime;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			float output = target + (change + temp) * decay;
			// Never overshoots the target.
			if ((target - current > 0) == (output > target))
			{
				output = target;
				currentVelocity = 0;
			}
			return output;
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString()
		{
			return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")";
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString()
		{
			return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return "RGBA(" + r.ToString("0.###") + ", " + g.ToString("0.###") + ", " + b.ToString("0.###") + ", " + a.ToString("0.###") + ")";
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single, Additive
	}

	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static void Loaded(int index)
		{
			sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
		}

		internal static void Clear()
		{
			sceneLoaded = null;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// LM has a using of this namespace and calls nothing in it.
	public enum TimeScope
	{
		Today, Week, AllTime
	}
}
