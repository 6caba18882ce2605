// Part of the engine stand-in: time, input, screen, application, logging and the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return EngineHost.time; } }
		public static float deltaTime { get { return EngineHost.deltaTime; } }
		public static int frameCount { get { return EngineHost.frame; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		internal int m_FingerId, m_TapCount;
		internal Vector2 m_Position, m_PositionDelta;
		internal TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_PositionDelta; } }
		public int tapCount { get { return m_TapCount; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		internal static readonly List<Touch> next = new List<Touch>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> current = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		/// <summary>
		/// Always zero in this stub, unlike Unity, which reports the device accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKey(KeyCode key) { return current.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !current.Contains(key) && previous.Contains(key); }

		internal static void Clear()
		{
			next.Clear();
			held.Clear();
			current.Clear();
			previous.Clear();
			s_Touches = new Touch[0];
		}

		// Latches the host's input for the frame that starts; a moving touch's delta is taken from the
		// same finger in the frame before.
		internal static void NextFrame()
		{
			Touch[] touches = next.ToArray();
			for (int i = 0; i < touches.Length; i++)
				foreach (Touch before in s_Touches)
					if (before.m_FingerId == touches[i].m_FingerId && touches[i].m_Phase != TouchPhase.Began)
						touches[i].m_PositionDelta = touches[i].m_Position - before.m_Position;
			s_Touches = touches;
			next.Clear();
			previous = current;
			current = new HashSet<KeyCode>(held);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		internal static LogCallback s_LogCallback;

		public static event LogCallback logMessageReceived { add { s_LogCallback += value; } remove { s_LogCallback -= value; } }

		/// <summary>
		/// These paths sit under the host's data folder in this stub, not where Unity puts them for
		/// the platform.
		/// </summary>
		public static string persistentDataPath { get { return Path.Combine(EngineHost.DataFolder, "persistent"); } }
		public static string dataPath { get { return Path.Combine(EngineHost.DataFolder, "data"); } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		/// <summary>
		/// Fixed to LinuxPlayer in this stub, unlike Unity, which reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public class Logger
	{
		public bool logEnabled = true;
	}

	public static class Debug
	{
		public static readonly Logger unityLogger = new Logger();

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		/// <summary>
		/// Both DrawLine overloads do nothing here, unlike Unity, which draws the line in the Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(LogType type, object message)
		{
			if (!unityLogger.logEnabled)
				return;
			string text = message == null ? "Null" : message.ToString();
			if (EngineHost.LogToConsole)
				Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			if (Application.s_LogCallback != null)
				Application.s_LogCallback(text, string.Empty, type);
		}
	}

	public sealed class AudioListener
	{
		/// <summary>
		/// A plain field in this stub, so setting it pauses nothing, unlike Unity, where it pauses
		/// all audio.
		/// </summary>
		public static bool pause;
	}

	public static class Handheld
	{
		/// <summary>
		/// Only counts calls on the host in this stub, unlike Unity, which vibrates the handheld
		/// device.
		/// </summary>
		public static void Vibrate() { EngineHost.Vibrations++; }
	}

	// Off Android the engine's Java bridge throws, so the scripts see no phone app.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject is only available on Android"); }
		public T Call<T>(string methodName, params object[] args) { throw new Exception("AndroidJavaObject is only available on Android"); }
		public void Call(string methodName, params object[] args) { throw new Exception("AndroidJavaObject is only available on Android"); }
		public T GetStatic<T>(string fieldName) { throw new Exception("AndroidJavaObject is only available on Android"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace AOT
{
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : System.Attribute
	{
		public MonoPInvokeCallbackAttribute(System.Type type) { }
	}
}
