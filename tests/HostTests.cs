/*
 * Exercises the built app the way the phone app does, through PhoneApp.Run text commands and
 * SendMessage calls on the NativeBridge object, then checks the scene and the AssetBundleManager
 * state. Models come either as files in the data folder named by Bundle or over loopback http from
 * Serve. Each model moves through requesting, unpacking and loaded, after which selecting it
 * clones it under AssetsLoader or FaceAnchor. Init always builds the app before passing the model
 * list, so each test starts from a fresh scene; StepUntil polls frames up to a limit, which is
 * Http for the network cases.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The host's work, through the scene and the phone app's calls of the example.</summary>
public class HostTests : EngineTest
{
	Transform Loader { get { return GameObject.Find("AssetsLoader").transform; } }
	Transform Face { get { return GameObject.Find("FaceAnchor").transform; } }
	GameObject Bridge { get { return GameObject.Find("NativeBridge"); } }
	AssetBundleManager Manager { get { return AssetBundleManager.instance; } }
	const int Http = 5000; // frames to wait for loopback http (the first request of a run is slow)

	string ModelList(params string[] models)
	{
		// Wraps the model entries in a list that has only an AR array.
		return "{\"AR\":[" + string.Join(",", models) + "]}";
	}

	// A stand-in bundle under the data folder, as the example's model list names it ($DIR).
	string Bundle(int id, string name)
	{
		File("bundles/" + name, Text(name + "\n"));
		return Model(id, name, "file://$DIR/bundles/" + name);
	}

	// The app built, then the model list handed over with the example's "init".
	void Init(string json)
	{
		BuildApp();
		// File writes models.json, and its result is what init receives.
		Run("init " + File("models.json", Text(json)));
	}

	static void Run(params string[] commands)
	{
		foreach (string c in commands)
			PhoneApp.Run(c, TextWriter.Null);
	}

	static string[] Names(Transform t)
	{
		// Returns direct children only, in sibling order.
		return t.Cast<Transform>().Select(c => c.name).ToArray();
	}

	[Fact]
	public void ModelListTakesEveryTypeAndRefusesShortJson()
	{
		Init("{\"AR\":[" + Bundle(1, "cube") + "," + Bundle(3, "ball") + "],\"RL\":[" + Bundle(2, "mask") + "]}");
		// Models from both lists appear in listed order, each as type plus id.
		Assert.Equal(new[] { "AR1", "AR3", "RL2" }, AssetBundleManager.availableAssets.Select(m => m.u3d_type + m.id));
		NativeBridge.InitAssetsLoader("");
		// An empty string and a truncated object are both refused: each logs jsondata is null and
		// the three models stay. A valid list then replaces them wholesale.
		Bridge.SendMessage("AndroidInitAssetsLoader", "{");
		Assert.True(Logged("jsondata is null"));
		Assert.Equal(3, AssetBundleManager.availableAssets.Count);
		Bridge.SendMessage("AndroidInitAssetsLoader", ModelList(Model(5, "x", "file:///x")));
		Assert.Equal(5, AssetBundleManager.availableAssets.Single().id);
	}

	[Fact]
	public void SelectShowsEachModelInItsPlaceAndZeroClears()
	{
		Init("{\"AR\":[" + Bundle(1, "cube") + "],\"RL\":[" + Bundle(2, "mask") + "]}");
		Run("select 1");
		Assert.True(StepUntil(() => Loader.childCount == 1));
		Assert.Equal("cube(Clone)", Loader.GetChild(0).name);
		Bridge.SendMessage("AndroidSelectAssetObject", "2");
		// An RL model goes under FaceAnchor, and its arrival clears the AR clone from
		// AssetsLoader.
		Assert.True(StepUntil(() => Face.childCount == 1));
		Assert.Equal(new[] { "mask(Clone)" }, Names(Face));
		Assert.Empty(Names(Loader));
		Run("select 0", "step 10");
		Assert.Empty(Names(Face));
		Assert.Empty(Names(Loader));
		// With FaceAnchor gone, the RL model falls back to AssetsLoader.
		UnityEngine.Object.Destroy(Face.gameObject);
		Run("step", "select 2");
		Assert.True(StepUntil(() => Loader.childCount == 1));
		Assert.Equal("mask(Clone)", Loader.GetChild(0).name);
	}

	[Fact]
	public void FailingUrlTakesTheFailedPathAndTheNextSelectWorks()
	{
		string url = Serve(new Dictionary<string, byte[]> { { "cube", Text("cube") } });
		Init(ModelList(Model(1, "cube", url + "cube"), Model(3, "gone", url + "gone")));
		Run("select 3");
		AssetModel gone = AssetBundleManager.GetModelByID(3);
		// The missing file gives a 404: the failure is logged, the error is kept in
		// requestedAssets, and nothing is cached or cloned.
		Assert.True(StepUntil(() => Logged("InstantiateCurrentModelFailed"), Http));
		Assert.True(Logged("Assets Download error : [AssetModel:3] - 404"));
		Assert.Equal("404 Not Found", Manager.requestedAssets[gone].error);
		Assert.False(Caching.IsVersionCached(gone.url, 1));
		Run("step 10");
		Assert.Empty(Names(Loader));
		Run("select 1");
		Assert.True(StepUntil(() => Loader.childCount == 1));
	}

	[Fact]
	public void ModelGoesFromRequestToUnpackedAndIsCached()
	{
		string url = Serve(new Dictionary<string, byte[]> { { "cube", Text("cube") } });
		Init(ModelList(Model(1, "cube", url + "cube")));
		AssetModel cube = AssetBundleManager.GetModelByID(1);
		Run("select 1");
		// Right after select, the model is downloading with a WWW in hand.
		Assert.True(AssetBundleManager.requesting());
		Assert.NotNull(AssetBundleManager.GetLoadingWWW(cube));
		Assert.True(StepUntil(() => !AssetBundleManager.requesting(), Http));
		// Once the download is done, the model is unpacking and still listed as requested.
		Assert.True(AssetBundleManager.IsResUnpacking(cube));
		Assert.True(Manager.requestedAssets.ContainsKey(cube));
		Run("step");
		// One more frame finishes unpacking, empties both lists and leaves version 1 in the cache.
		Assert.True(AssetBundleManager.IsResLoaded(cube));
		Assert.Equal("cube", AssetBundleManager.GetResource(cube).name);
		Assert.Empty(Manager.requestedAssets);
		Assert.Empty(Manager.unpackingAssets);
		Assert.True(Caching.IsVersionCached(cube.url, 1));
	}

	[Fact]
	public void SecondSelectReusesTheUnpackedAsset()
	{
		Init(ModelList(Bundle(1, "cube")));
		Run("select 1");
		Assert.True(StepUntil(() => Loader.childCount == 1));
		Run("select 0", "step");
		// The source file and the cache are both gone, yet the unpacked asset is reused with no
		// new request.
		System.IO.File.Delete(Path.Combine(Data, "bundles/cube"));
		Caching.CleanCache();
		Run("select 1");
		Assert.False(AssetBundleManager.requesting());
		Assert.True(Logged("AlreadyDownLoad"));
		Assert.True(StepUntil(() => Loader.childCount == 1));
	}

	[Fact]
	public void CleanEmptiesTheCacheAndTheScene()
	{
		Init(ModelList(Bundle(1, "cube")));
		Run("select 1");
		Assert.True(StepUntil(() => Loader.childCount == 1));
		Assert.True(Caching.spaceOccupied > 0);
		// clean empties the cache, the unpacked list and the scene, so the next select downloads
		// again.
		Run("clean", "step");
		Assert.Equal(0, Caching.spaceOccupied);
		Assert.Empty(Manager.unpackedAssets);
		Assert.Empty(Names(Loader));
		Run("select 1");
		Assert.True(AssetBundleManager.requesting());
		Assert.True(StepUntil(() => Loader.childCount == 1));
		// The bridge message cleans the cache too.
		Bridge.SendMessage("AndroidCleanUpAssetsCache");
		Assert.Equal(0, Caching.spaceOccupied);
	}

	[Fact]
	public void PauseSwitchesTheAudio()
	{
		BuildApp();
		Run("pause true");
		Assert.True(AudioListener.pause);
		// The bridge message takes the same text argument as the pause command.
		Bridge.SendMessage("AndroidPauseAssetAudio", "false");
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void BlurSwitchesThePreview()
	{
		BuildApp();
		Material preview = GameObject.Find("VideoRender").GetComponent<Renderer>().material;
		Run("blur true");
		// blur sets the preview's _Blur to 1 or 0.
		Assert.Equal(1, preview.GetFloat("_Blur"));
		Run("blur false");
		Assert.Equal(0, preview.GetFloat("_Blur"));
	}

	[Fact]
	public void CameraFrameReachesThePreview()
	{
		BuildApp();
		Run("frame 480 640");
		Texture preview = GameObject.Find("VideoRender").GetComponent<Renderer>().material.mainTexture;
		// The preview texture takes the frame's size.
		Assert.Equal(new[] { 480, 640 }, new[] { preview.width, preview.height });
		Assert.Equal(10 / 640f, VideoRender.mAspectScaleRate);
	}

	[Fact]
	public void FaceResultReachesFaceDetector()
	{
		BuildApp();
		int[] points = new int[202];
		// Indices 2 and 3 are point 1's x and y, so fetchPoint(0, 1) gives (100 − 240, 320 − 200)
		// = (−140, 120).
		points[2] = 100; points[3] = 200;
		PhoneApp.SendFace(0, 480, 640, 0, 1, points, new[] { 1, 2, 3, 4 }, new[] { 5f, -3f, 2f });
		Assert.True(FaceDetector.HasFace);
		Assert.Equal(new Vector3(-140, 120, 0), FaceDetector.fetchPoint(0, 1));
		// getRaw, getPitch and getRoll return the three orientation values in the order they were
		// sent.
		Assert.Equal(new[] { 5f, -3f, 2f }, new[] { FaceDetector.getRaw(0), FaceDetector.getPitch(0), FaceDetector.getRoll(0) });
		Assert.Equal(new[] { 1, 2, 3, 4 }, FaceDetector.faceData.faceDetectRect.Take(4));
	}

	[Fact]
	public void LogSwitchesLogOutput()
	{
		BuildApp();
		Run("log false");
		Debug.Log("hidden");
		Run("log true");
		Debug.Log("shown");
		// Only logs made while output is on are captured.
		Assert.False(Logged("hidden"));
		Assert.True(Logged("shown"));
	}

	[Fact]
	public void ModelKeepsItsPlaceAcrossFocusLoss()
	{
		BuildApp();
		Loader.position = new Vector3(1, 2, 3);
		Loader.localScale = Vector3.one * 2;
		Run("focus false");
		Loader.position = Vector3.zero;
		Loader.localScale = Vector3.one;
		Run("focus true");
		// Focus loss stores the loader's position and scale, and regaining focus restores them.
		Assert.Equal(new Vector3(1, 2, 3), Loader.position);
		Assert.Equal(Vector3.one * 2, Loader.localScale);
	}
}
