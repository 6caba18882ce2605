using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine for each test: its own data folder, the logs collected, the scripts' static
/// state as at the app's start, and loopback servers stopped at the end.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "face-tests", Guid.NewGuid().ToString("N"));
	protected readonly List<string> Logs = new List<string>();
	readonly List<HttpListener> servers = new List<HttpListener>();

	protected EngineTest()
	{
		EngineHost.Reset(Data);
		EngineHost.LogToConsole = false;
		Application.logMessageReceived += (text, stack, type) => Logs.Add(text);
		AssetBundleManager.availableAssets.Clear();
		FaceDetector.resetCurrentFace();
		FaceDetector.centerX = FaceDetector.centerY = 0;
		VideoRender.mAspectScaleRate = 1;
		LuaManager.LuaInited = LuaManager.binded = false;
		ResUtils.OpenResTestMode = false;
		ResUtils.OpenLuaHotFix = true;
	}

	public void Dispose()
	{
		foreach (HttpListener server in servers)
			server.Close();
		try { Directory.Delete(Data, true); } catch (IOException) { }
	}

	protected static void BuildApp()
	{
		AppScene.Build();
		EngineHost.Step();
	}

	protected static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++)
			EngineHost.Step();
	}

	// Steps frames (giving downloads time) until done() holds; false when it never did.
	protected static bool StepUntil(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			EngineHost.Step();
			Thread.Sleep(1);
		}
		return done();
	}

	protected static T Add<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	protected bool Logged(string part)
	{
		return Logs.Exists(l => l.Contains(part));
	}

	protected string File(string relative, byte[] content)
	{
		string path = Path.Combine(Data, relative);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		System.IO.File.WriteAllBytes(path, content);
		return path;
	}

	// One model of a model list.
	protected static string Model(int id, string name, string url)
	{
		return "{\"id\":" + id + ",\"name\":\"" + name + "\",\"url\":\"" + url + "\",\"version\":1,\"urlMd5\":\"\",\"ext\":\"\"}";
	}

	protected static byte[] Text(string text)
	{
		return System.Text.Encoding.UTF8.GetBytes(text);
	}

	// A zip of (name, content) pairs; a name ending in '/' is a directory.
	protected static byte[] Zip(params string[] nameThenContent)
	{
		MemoryStream ms = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create))
			for (int i = 0; i < nameThenContent.Length; i += 2)
				using (StreamWriter w = new StreamWriter(zip.CreateEntry(nameThenContent[i]).Open()))
					w.Write(nameThenContent[i + 1]);
		return ms.ToArray();
	}

	// A loopback HTTP server answering GET path -> bytes, 404 otherwise; returns its base URL.
	protected string Serve(Dictionary<string, byte[]> files)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		servers.Add(server);
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext c = server.GetContext();
					byte[] body;
					if (files.TryGetValue(c.Request.Url.AbsolutePath.TrimStart('/'), out body))
						c.Response.OutputStream.Write(body, 0, body.Length);
					else
						c.Response.StatusCode = 404;
					c.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		return "http://127.0.0.1:" + port + "/";
	}
}
