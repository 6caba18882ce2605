using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Vectrosity;
using Xunit;

/// <summary>The debug tool Test_ARandFace: its buttons, its face-data file, getProgressStatus.</summary>
public class DebugToolTests : EngineTest
{
	const BindingFlags Hidden = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;

	/// <summary>
	/// xUnit builds a new instance for each test, but these fields are static, so they are reset
	/// here; otherwise a model list or control value left by one test would carry into the next.
	/// </summary>
	public DebugToolTests()
	{
		typeof(Test_ARandFace).GetField("modelInfoList", Hidden).SetValue(null, null);
		typeof(Test_ARandFace).GetField("controlRW", Hidden).SetValue(null, 1);
		Test_ARandFace.setControlRW("-2");
	}

	Transform Loader { get { return GameObject.Find("AssetsLoader").transform; } }

	/// <summary>
	/// The object starts inactive so modelListUrl is already set when activation runs the
	/// component's callbacks; the Step then runs its first frame.
	/// </summary>
	static Test_ARandFace Tool(string listUrl = null)
	{
		BuildApp();
		GameObject go = new GameObject("Test_ARandFace");
		go.SetActive(false);
		Test_ARandFace t = go.AddComponent<Test_ARandFace>();
		if (listUrl != null)
			AppScene.Set(t, "modelListUrl", listUrl);
		go.SetActive(true);
		Step();
		return t;
	}

	/// <summary>
	/// GUI rectangles count y down from the top while touches count it up from the bottom, so the
	/// centre is flipped: on a 1920-high screen a button at y 100, 80 high, is touched at 1920 -
	/// 100 - 40 = 1780.
	/// </summary>
	static void Press(string text)
	{
		Rect r = EngineHost.GuiButtons.First(b => b.Value == text).Key;
		EngineHost.Touch(r.x + r.width / 2, Screen.height - r.y - r.height / 2, TouchPhase.Ended);
		Step();
	}

	/// <summary>
	/// Holds when the loader has exactly one child, the clone of that model.
	/// </summary>
	bool Shows(string model)
	{
		return StepUntil(() => Loader.childCount == 1 && Loader.GetChild(0).name == model + "(Clone)", 5000);
	}

	[Fact]
	public void InitModelLoadsTheListAndArrowsStepThroughIt()
	{
		// One bundle naming assets a and b serves every model; the luafiles entry with id 7 is not
		// stepped through, as the count (2/2) and the wrap from b back to a show.
		string b = "file://" + File("b/m", Text("a\nb\n"));
		string list = "{\"code\":0,\"data\":{\"list\":{\"AR\":[" + Model(1, "a", b) + "," + Model(7, "luafiles", b) + "," + Model(2, "b", b) + "]}},\"msg\":\"\"}";
		Tool(Serve(new Dictionary<string, byte[]> { { "list", Text(list) } }) + "list");
		Press("init model");
		Assert.True(Shows("a"));
		Press(">");
		Assert.True(Shows("b"));
		Assert.Contains(EngineHost.GuiButtons, x => x.Value == "(2/2)_2");
		Press(">");
		Assert.True(Shows("a"));
		Press("<");
		Assert.True(Shows("b"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFailingListRequestCanBeMadeAgain(bool defaultAddress)
	{
		Tool(defaultAddress ? null : Serve(new Dictionary<string, byte[]>()) + "list");
		Press("init model");
		Assert.True(StepUntil(() => Logged("Model_Json____111:"), 5000));
		Press("init model");
		Step(3);
		Assert.Equal(2, Logs.Count(l => l.StartsWith("Model_Json____1111")));
		Assert.Equal(0, Loader.childCount);
		Assert.Equal(defaultAddress, Logged("https://devapp-api.priradex.example/filterlist.php?version=5.5.1.1&devtype=1"));
	}

	// One frame with a face in the recorder's format (timestamp first): points 1 and 17 span 200, the eyes (42/48, 54/60) are `eye` high.
	static void Face(BinaryWriter w, int eye, float pitch)
	{
		// The header follows the layout that recording writes back in the playback test: 1, then
		// rotation 90, a 720x1280 frame, mirror 1 and one face; after it come 808 point values, 16
		// further ints, 12 doubles with the pitch second and a closing 1.0.
		int[] p = new int[808];
		w.Write(0.0);
		int[] xy = { 1, 100, 500, 17, 300, 500, 42, 150, 400, 48, 150, 400 + eye, 54, 250, 400, 60, 250, 400 + eye };
		for (int i = 0; i < xy.Length; i += 3)
		{
			p[xy[i] * 2] = xy[i + 1];
			p[xy[i] * 2 + 1] = xy[i + 2];
		}
		foreach (int v in new[] { 1, 90, 720, 1280, 1, 1 }.Concat(p).Concat(new int[16]))
			w.Write(v);
		for (int i = 0; i < 12; i++)
			w.Write(i == 1 ? pitch : 0.0);
		w.Write(1.0);
	}

	string Eye() { return Logs.Last(l => l.Contains("Eye(42,48)")); }

	/// <summary>
	/// The file holds the eye-50 frame, an entry of a 0.0 timestamp and a 0, then the eye-10 frame;
	/// point 48's y is index 97, so it reads 450, then no face, then 410, then 450 again as
	/// playback starts over.
	/// </summary>
	[Fact]
	public void PlaysTheFaceDataFileBackStopsAndRecords()
	{
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		Face(w, 50, 0);
		w.Write(0.0);
		w.Write(0);
		Face(w, 10, 0);
		File("persistent/facedata/facedata", m.ToArray());
		Test_ARandFace t = Tool();
		Assert.True(StepUntil(() => FaceDetector.isFaceDataReady, 5000));
		Assert.Equal(450, FaceDetector.faceData.faceOutlinePoint[97]);
		Assert.EndsWith("/True", Eye());
		VectorLine pot = ((VectorLine[])typeof(Test_ARandFace).GetField("pots", Hidden).GetValue(t))[1];
		Assert.Equal(new Vector2(219, 99), pot.points2[0]);
		Step();
		Assert.False(FaceDetector.isFaceDataReady);
		Step();
		Assert.Equal(410, FaceDetector.faceData.faceOutlinePoint[97]);
		Assert.EndsWith("/False", Eye());
		Assert.Equal(2, pot.drawCount);
		Step();
		Assert.Equal(450, FaceDetector.faceData.faceOutlinePoint[97]);

		Test_ARandFace.setControlRW("-1");
		Step();
		FaceData stopped = FaceDetector.faceData;
		Step(3);
		Assert.Same(stopped, FaceDetector.faceData);

		Test_ARandFace.setControlRW("0");
		int[] live = new int[202];
		live[0] = 33;
		PhoneApp.SendFace(270, 640, 480, 0, 1, live, new int[4], new float[3]);
		Step();
		Test_ARandFace.setControlRW("-1");
		Step();
		BinaryReader r = new BinaryReader(new MemoryStream(System.IO.File.ReadAllBytes(Directory.GetFiles(Data + "/persistent/facedata", "facedata_*").Single())));
		r.ReadDouble();
		Assert.Equal(new[] { 1, 270, 640, 480, 0, 1, 33 }, Enumerable.Range(0, 7).Select(i => r.ReadInt32()));
	}

	[Theory]
	[InlineData(50, 0, true)]
	[InlineData(30, 0, false)]
	[InlineData(30, 60, true)]
	public void AnEyeIsOpenAboveAFifthOfTheFaceWidthPitchCompensated(int eye, float pitch, bool open)
	{
		MemoryStream m = new MemoryStream();
		Face(new BinaryWriter(m), eye, pitch);
		File("persistent/facedata/facedata", m.ToArray());
		Test_ARandFace t = Tool();
		Assert.True(StepUntil(() => FaceDetector.isFaceDataReady, 5000));
		Assert.Equal(open, t.isEyeOpen(0, 54, 60, FaceDetector.getFaceScale(0)));
		FaceDetector.isFaceDataReady = false;
		Assert.False(t.isEyeOpen(0, 54, 60, 0));
	}

	[Fact]
	public void ProgressStatusListsEachModelsStage()
	{
		// Port 0 takes any free port; the listener never answers, so model 2's download stays at
		// stage 0 throughout.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		string b = "file://" + File("b/m", Text("a\n"));
		BuildApp();
		NativeBridge.InitAssetsLoader("{\"AR\":[" + Model(1, "a", b) + "," + Model(2, "s", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/s") + "]}");
		Assert.Equal("", Test_ARandFace.getProgressStatus());
		NativeBridge.SelectAssetObject(2);
		Assert.Equal("[{\"2\",0}]", Test_ARandFace.getProgressStatus());
		NativeBridge.SelectAssetObject(1);
		List<string> seen = new List<string>();
		Assert.True(StepUntil(() => { seen.Add(Test_ARandFace.getProgressStatus()); return Loader.childCount == 1; }, 5000));
		Assert.Contains("[{\"1\",0.98},{\"2\",0}]", seen);
		Assert.Equal("[{\"1\",1.0},{\"2\",0}]", Test_ARandFace.getProgressStatus());
		silent.Stop();
	}
}
