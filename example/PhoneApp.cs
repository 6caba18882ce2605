/*
 * Drives the app from text commands, one line at a time. Each line is split into words and sent to
 * NativeBridge calls, EngineHost input and stepping, or the unity-transfer-lib entry points. Face
 * results and camera frames are built as managed arrays and pinned so their addresses stay fixed.
 * A struct holding those addresses is copied into unmanaged memory, and its pointer is passed to
 * the library. The memory and the pins are released once the call returns. Blank lines and lines
 * starting with # are ignored, and unknown commands are reported on the output writer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Plays the phone app: its calls into NativeBridge, and camera frames and face results handed over
/// through the native library's stand-in. One command a line (see the README).
/// </summary>
public static class PhoneApp
{
	[DllImport("unity-transfer-lib")]
	static extern int transferFaceData(IntPtr faceData);

	[DllImport("unity-transfer-lib")]
	static extern int transferCameraFrame(IntPtr frame);

	[DllImport("unity-transfer-lib")]
	static extern int transferFaceDetected(IntPtr result);

	/// <summary>
	/// Has the same fields in the same order as FaceDetector.FaceDataParam, because Marshal copies
	/// fields in sequence; reordering either struct breaks the match.
	/// </summary>
	struct FaceResult
	{
		public int degree, width, height, mirror, faceCount;
		public IntPtr faceOutlinePoint, faceDetectRect, faceOrientation;
	}

	struct CameraFrame
	{
		public int width, height;
		public IntPtr rgba;
	}

	public static void Run(string line, TextWriter output)
	{
		// Splits on spaces and tabs and drops empty words, so repeated blanks are harmless; for
		// example "select  2" gives ["select", "2"].
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		switch (w[0])
		{
			case "init":
				// $DIR in the file becomes the full path of the folder holding that file, so paths
				// inside it can be written relative to the file.
				string dir = Path.GetDirectoryName(Path.GetFullPath(w[1]));
				NativeBridge.InitAssetsLoader(File.ReadAllText(w[1]).Replace("$DIR", dir));
				break;
			case "select": NativeBridge.SelectAssetObject(int.Parse(w[1])); break;
			case "clean": NativeBridge.CleanUpAssetsCache(); break;
			case "pause": NativeBridge.PauseAssetAudio(bool.Parse(w[1])); break;
			case "blur": NativeBridge.EnableBlur(bool.Parse(w[1])); break;
			case "log": NativeBridge.IsShowLog(bool.Parse(w[1])); break;
			case "focus": EngineHost.SendApplicationFocus(bool.Parse(w[1])); break;
			case "face": SendFace(File.ReadAllText(w[1])); break;
			case "frame": SendFrame(int.Parse(w[1]), int.Parse(w[2])); break;
			case "touch":
				EngineHost.Touch(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture),
					(TouchPhase)Enum.Parse(typeof(TouchPhase), w[3], true), w.Length > 4 ? int.Parse(w[4]) : 1);
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				// With no third word the key is pressed for one step and then released; with a
				// third word, "down" holds the key and any other word releases it.
				EngineHost.SetKey(key, w.Length < 3 || w[2] == "down");
				if (w.Length < 3)
				{
					Step(1);
					EngineHost.SetKey(key, false);
				}
				break;
			case "step": Step(w.Length > 1 ? int.Parse(w[1]) : 1); break;
			case "tree":
				foreach (GameObject root in EngineHost.Roots)
					Print(root.transform, 0, output);
				break;
			default: output.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// Frames of 1/30 s; downloads go on in the background meanwhile.
	public static void Step(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Step();
			System.Threading.Thread.Sleep(2);
		}
	}

	static void Print(Transform t, int depth, TextWriter output)
	{
		// Indents two spaces per level of depth and marks objects whose own active flag is off;
		// the printed position is the world position.
		output.WriteLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " " + t.position);
		foreach (Transform child in t)
			Print(child, depth + 1, output);
	}

	/// <summary>
	/// A face result as numbers: degree width height mirror faceCount, then per face 101 points
	/// (x y), then per face the rectangle (4), then per face yaw pitch roll.
	/// </summary>
	public static void SendFace(string numbers)
	{
		// A null separator array splits on any whitespace, so the numbers may span lines. For one
		// face, n[4] = 1, the points are n[5..206] (202 values), the rectangle is n[207..210] and
		// yaw, pitch and roll are n[211..213]; points and rectangle are truncated to int.
		float[] n = numbers.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		int count = (int)n[4];
		int[] points = n.Skip(5).Take(count * 202).Select(v => (int)v).ToArray();
		int[] rects = n.Skip(5 + count * 202).Take(count * 4).Select(v => (int)v).ToArray();
		float[] orientation = n.Skip(5 + count * 206).Take(count * 3).ToArray();
		SendFace((int)n[0], (int)n[1], (int)n[2], (int)n[3], count, points, rects, orientation);
	}

	public static void SendFace(int degree, int width, int height, int mirror, int faceCount, int[] points, int[] rects, float[] orientation)
	{
		FaceResult r = new FaceResult { degree = degree, width = width, height = height, mirror = mirror, faceCount = faceCount };
		// Pinned so the garbage collector cannot move the arrays while the struct holds their
		// addresses; they are unpinned only after both transfers have returned.
		GCHandle[] pins = { GCHandle.Alloc(points, GCHandleType.Pinned), GCHandle.Alloc(rects, GCHandleType.Pinned), GCHandle.Alloc(orientation, GCHandleType.Pinned) };
		r.faceOutlinePoint = pins[0].AddrOfPinnedObject();
		r.faceDetectRect = pins[1].AddrOfPinnedObject();
		r.faceOrientation = pins[2].AddrOfPinnedObject();
		// The same unmanaged struct goes first to transferFaceDetected and then to
		// transferFaceData.
		Deliver(r, p => { transferFaceDetected(p); transferFaceData(p); });
		foreach (GCHandle pin in pins)
			pin.Free();
	}

	// A grey camera frame of the given size.
	public static void SendFrame(int width, int height)
	{
		// Every byte is 128 and there are four bytes per pixel; for example, a 2 by 2 frame gives
		// 16 bytes.
		byte[] rgba = Enumerable.Repeat((byte)128, width * height * 4).ToArray();
		GCHandle pin = GCHandle.Alloc(rgba, GCHandleType.Pinned);
		Deliver(new CameraFrame { width = width, height = height, rgba = pin.AddrOfPinnedObject() }, p => transferCameraFrame(p));
		pin.Free();
	}

	/// <summary>
	/// Copies the struct into unmanaged memory sized by Marshal.SizeOf and passes that address to
	/// send. The memory is freed in finally, even if send throws, so the pointer is valid only
	/// during send.
	/// </summary>
	static void Deliver<T>(T data, Action<IntPtr> send)
	{
		IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
		try
		{
			Marshal.StructureToPtr(data, p, false);
			send(p);
		}
		finally
		{
			Marshal.FreeHGlobal(p);
		}
	}
}
