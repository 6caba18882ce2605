/*
 * Exercises video and zip components against files written into the test's data folder and a
 * loopback server from Serve. Off builds inactive objects so fields are set before waking, and
 * Player adds a MediaPlayer and assigns it to the component's mediaPlayer field by name. Read
 * gives a file's text, or null when absent, so StepUntil can poll for a file appearing and a
 * missing file compares equal to null. Lua is the folder where downloaded zips are unpacked beside
 * their md5 marker lua.txt.
 */
using System.Collections.Generic;
using System.IO;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Xunit;

/// <summary>Videos and zips, on mp4s and zips made here.</summary>
public class VideoFileTests : EngineTest
{
	static string Lua { get { return Application.persistentDataPath + "/Lua/"; } }

	// An inactive object, so fields can be set before it wakes.
	static GameObject Off(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static MediaPlayer Player(Component user)
	{
		MediaPlayer mp = user.gameObject.AddComponent<MediaPlayer>();
		AppScene.Set(user, "mediaPlayer", mp);
		return mp;
	}

	static string Read(string path)
	{
		return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null;
	}

	[Fact]
	public void VideoLoaderDownloadsOpensThenShowsAndPullsTheModel()
	{
		BuildApp();
		string url = Serve(new Dictionary<string, byte[]> { { "v.mp4", Text("mp4") } });
		GameObject go = Off("gift"), model = Off("model");
		VideoLoader vl = go.AddComponent<VideoLoader>();
		MediaPlayer mp = Player(vl);
		vl.videoName = "clip";
		vl.videoUrl = url + "v.mp4";
		vl.model = model;
		vl.openTime = 0.2f;
		vl.pullTime = 0.1f;
		vl.SRtime = 0.3f;
		vl.closeTime = 0.9f;
		vl.fardistant = 5;
		vl.speed = 2;
		go.SetActive(true);
		Assert.True(StepUntil(() => mp.IsPlaying, 3000));
		// The download is saved under Video by videoName, clip.mp4, not by the url's v.mp4.
		string file = Application.persistentDataPath + "/Video/clip.mp4";
		Assert.Equal(file, mp.VideoPath);
		Assert.Equal("mp4", Read(file));
		Assert.False(model.activeSelf);
		// The model shows about 10 frames after playback starts and settles within 20 more between
		// z -5 and -0.5; by then, past closeTime 0.9 s, the video is closed.
		Step(10);
		Assert.True(model.activeSelf);
		Step(20);
		float z = model.transform.position.z;
		Assert.InRange(z, -5f, -0.5f);
		Step();
		Assert.Equal(z, model.transform.position.z);
		Assert.False(mp.VideoOpened);
	}

	[Fact]
	public void VideoLoaderCachesNoFailedDownload()
	{
		BuildApp();
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		GameObject go = Off("gift");
		VideoLoader vl = go.AddComponent<VideoLoader>();
		MediaPlayer mp = Player(vl);
		vl.videoName = "clip";
		vl.videoUrl = Serve(files) + "v.mp4";
		vl.closeTime = 5;
		go.SetActive(true);
		// The empty map answers 404, so a path is set but nothing plays or is cached; once the
		// file is served, OnClickPlayVideo fetches again and plays it.
		Assert.True(StepUntil(() => mp.VideoPath != null, 3000));
		Assert.False(mp.IsPlaying);
		files["v.mp4"] = Text("mp4");
		vl.OnClickPlayVideo();
		Assert.True(StepUntil(() => mp.IsPlaying, 3000));
		Assert.Equal("mp4", Read(mp.VideoPath));
	}

	[Theory]
	[InlineData("intro.mp4", "{0}/gift/gift/intro.mp4")]
	[InlineData("http://127.0.0.1:9/clip.mp4", "Video/clip.mp4")]
	public void VideoLoaderOpensTheBundledOrCachedFileAtOnce(string url, string where)
	{
		BuildApp();
		where = string.Format(where, LuaConst.osDir);
		File("persistent/" + where, Text("mp4"));
		GameObject go = Off("gift", GameObject.Find("AssetsLoader").transform);
		VideoLoader vl = go.AddComponent<VideoLoader>();
		MediaPlayer mp = Player(vl);
		vl.videoName = "clip";
		vl.videoUrl = url;
		vl.closeTime = 5;
		go.SetActive(true);
		Step();
		Assert.True(mp.IsPlaying);
		Assert.Equal(Application.persistentDataPath + "/" + where, mp.VideoPath);
		Assert.Equal("mp4", Read(mp.VideoPath));
	}

	[Fact]
	public void ZipVideoLoaderPlaysTheModelsVideoWithItsSound()
	{
		GameObject go = Off("gift");
		ZipVideoLoader z = go.AddComponent<ZipVideoLoader>();
		MediaPlayer mp = Player(z);
		AudioSource audio = go.AddComponent<AudioSource>();
		go.AddComponent<AnimationAudioCallback>().PrefabAudios.Add(audio);
		z.autoStart = true;
		string video = File("persistent/" + LuaConst.osDir + "/gift/gift.mp4", Text("mp4"));
		go.SetActive(true);
		Step();
		Assert.True(mp.IsPlaying);
		Assert.Equal(video, mp.VideoPath);
		Assert.True(audio.isPlaying);
		mp.CloseVideo();
		// After the video is closed, IntervalClick is expected to open and play it again.
		go.SendMessage("IntervalClick");
		Assert.True(mp.IsPlaying);
	}

	[Fact]
	public void VideoButtonPlaysTheVideoOfItsPanel()
	{
		Transform root = new GameObject("root").transform;
		GameObject video = new GameObject("Video"), panel = new GameObject("Panel"), button = new GameObject("Button");
		video.transform.SetParent(root, false);
		panel.transform.SetParent(root, false);
		button.transform.SetParent(panel.transform, false);
		GameObject player = new GameObject("MediaPlayer");
		player.transform.SetParent(video.transform, false);
		MediaPlayer mp = player.AddComponent<MediaPlayer>();
		mp.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, File("v.mp4", Text("mp4")), false);
		UnityEngine.UI.Button b = button.AddComponent<UnityEngine.UI.Button>();
		button.AddComponent<VideoButtonControl>();
		Step();
		Assert.False(mp.IsPlaying);
		b.onClick.Invoke();
		Assert.True(mp.IsPlaying);
	}

	[Fact]
	public void SkipanimationClosesTheVideoOnlyAtSkipTime()
	{
		GameObject go = Off("skip");
		Skipanimation s = go.AddComponent<Skipanimation>();
		MediaPlayer mp = Player(s);
		s.skipTime = 0.5f;
		string video = File("v.mp4", Text("mp4"));
		mp.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, video, true);
		go.SetActive(true);
		// skipTime 0.5 s: at 14 frames (0.47 s) the video plays, at 16 it is closed, and a video
		// reopened afterwards is left playing.
		Step(14);
		Assert.True(mp.IsPlaying);
		Step(2);
		Assert.False(mp.VideoOpened);
		Step(3);
		mp.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, video, true);
		Step(5);
		Assert.True(mp.IsPlaying);
	}

	[Fact]
	public void DownLoadAndUnzipFetchesAgainOnlyForAnotherMd5()
	{
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]> { { "lua.zip", Zip("main.lua", "v1") } };
		AssetModel model = new AssetModel { id = 7, name = "lua", url = Serve(files) + "lua.zip", urlMd5 = "md5-1" };
		DownLoadAndUnzip d = Add<DownLoadAndUnzip>();
		d.DownloadAsyncZip(model);
		// The md5 is written to lua.txt after unpacking; new content under the same md5 is not
		// fetched within 100 frames, while a new md5 fetches it.
		Assert.True(StepUntil(() => Read(Lua + "lua.txt") == "md5-1", 3000));
		Assert.Equal("v1", Read(Lua + "main.lua"));
		files["lua.zip"] = Zip("main.lua", "v2");
		d.DownloadAsyncZip(model);
		Assert.False(StepUntil(() => Read(Lua + "main.lua") == "v2", 100));
		model.urlMd5 = "md5-2";
		d.DownloadAsyncZip(model);
		Assert.True(StepUntil(() => Read(Lua + "lua.txt") == "md5-2", 3000));
		Assert.Equal("v2", Read(Lua + "main.lua"));
	}

	// The download fails, or what it fetched is no zip.
	[Theory]
	[InlineData(null)]
	[InlineData("no zip")]
	public void FailedDownloadOrUnzipWritesNoMd5SoTheNextCallFetches(string fetched)
	{
		DownLoadAndUnzip d = Add<DownLoadAndUnzip>();
		AssetModel model = new AssetModel { id = 7, name = "lua", url = "file://" + (fetched == null ? Data + "/none.zip" : File("bad.zip", Text(fetched))), urlMd5 = "m" };
		d.DownloadAsyncZip(model);
		// A second fetch of the same URL marks when the component's own fetch has finished; two
		// more frames let it act on the result.
		WWW same = new WWW(model.url);
		StepUntil(() => same.isDone);
		Step(2);
		Assert.False(System.IO.File.Exists(Lua + "lua.txt"));
		// No md5 is written, so the next call with the same md5 fetches again.
		Assert.Equal(fetched, Read(Lua + "luafiles.zip"));
		model.url = "file://" + File("lua.zip", Zip("main.lua", "v1"));
		d.DownloadAsyncZip(model);
		Assert.True(StepUntil(() => Read(Lua + "main.lua") == "v1"));
	}

	[Fact]
	public void MangeZipUnpacksGuidangWhenItStarts()
	{
		File("data/Zip/guidang.zip", Zip("a.txt", "A"));
		Add<MangeZip>();
		Assert.True(StepUntil(() => Read(Application.dataPath + "/CompressZip/a.txt") == "A"));
		Assert.True(System.IO.File.Exists(Application.dataPath + "/CompressZip/guidang.zip"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ZipEntriesLandOnlyInsideTheirFolder(bool mange)
	{
		// The entries are one escaping the folder, an empty directory entry, nested files, a file
		// in deep with no directory entry of its own, and a top-level file; all but the escaping
		// one must land inside the target folder.
		byte[] zip = Zip("../evil.txt", "x", "sub/", "", "sub/a.txt", "a", "deep/b.txt", "b", "top.txt", "t");
		string dir = Lua;
		if (mange)
		{
			File("data/Zip/guidang.zip", zip);
			Add<MangeZip>();
			dir = Application.dataPath + "/CompressZip/";
		}
		else
			Add<DownLoadAndUnzip>().DownloadAsyncZip(new AssetModel { name = "lua", url = "file://" + File("z.zip", zip), urlMd5 = "m" });
		Assert.True(StepUntil(() => Read(dir + "top.txt") == "t"));
		Assert.Equal("a", Read(dir + "sub/a.txt"));
		Assert.Equal("b", Read(dir + "deep/b.txt"));
		Assert.False(System.IO.File.Exists(dir + "../evil.txt"));
	}
}
