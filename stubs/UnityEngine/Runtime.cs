// Stand-in for the Unity engine: Application, Time, Screen, PlayerPrefs (in memory), Debug and
// Input. Time moves only when the host steps frames; nothing reads the wall clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Engine and device state are plain static fields that the host sets and the game reads, with
	/// no device or window behind them.
	/// </summary>
	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
	public enum iPhoneNetworkReachability { NotReachable = 0 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static string loadedLevelName = "";
		public static string lastOpenedUrl;
		public static bool quitRequested;

		/// <summary>
		/// This points into the system temp folder, not at the game's data as it does in Unity.
		/// </summary>
		public static string dataPath { get { return Path.Combine(Path.GetTempPath(), "unity-stand-in-data"); } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLevel = name;
			Engine.pendingOperation = new AsyncOperation();
			return Engine.pendingOperation;
		}
		/// <summary>
		/// OpenURL and Quit only record the request for the host to read, while Unity opens the
		/// link or closes the player.
		/// </summary>
		public static void OpenURL(string url) { lastOpenedUrl = url; }
		public static void Quit() { quitRequested = true; }

		// Writes a blank PNG of the screen's size.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Directory.GetCurrentDirectory(), filename);
			File.WriteAllBytes(path, Png.Blank(Screen.width, Screen.height));
		}
	}

	public static class iPhoneSettings
	{
		public static iPhoneNetworkReachability internetReachability
		{
			get { return (iPhoneNetworkReachability)(int)Application.internetReachability; }
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		/// <summary>
		/// The new size takes effect at once, while Unity applies a new resolution at the end of
		/// the frame; the fullscreen and refresh-rate arguments are ignored.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) { width = w; height = h; }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		internal static void LogException(Exception e, string where)
		{
			Host.Errors.Add(where + ": " + e);
			Console.Error.WriteLine(where + ": " + e);
		}
	}

	public enum TouchPhase { Moved = 1, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		Vector2 touchPosition;
		TouchPhase touchPhase;
		// Host API: a touch the host puts on the screen (screen coordinates, y up).
		public Touch(Vector2 position, TouchPhase phase) { touchPosition = position; touchPhase = phase; }
		public Vector2 position { get { return touchPosition; } }
		public TouchPhase phase { get { return touchPhase; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
	}

	internal static class Png
	{
		// A valid PNG of w x h white RGB pixels.
		internal static byte[] Blank(int w, int h)
		{
			MemoryStream raw = new MemoryStream();
			for (int y = 0; y < h; y++)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w * 3; x++) raw.WriteByte(255);
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream ihdr = new MemoryStream();
			WriteBE(ihdr, (uint)w); WriteBE(ihdr, (uint)h);
			ihdr.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteBE(s, (uint)data.Length);
			byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			foreach (byte[] part in new[] { t, data })
				foreach (byte d in part)
				{
					crc ^= d;
					for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
				}
			WriteBE(s, ~crc);
		}

		static void WriteBE(Stream s, uint v)
		{
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}
	}
}
