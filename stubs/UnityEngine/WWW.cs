// Part of the engine stand-in: downloads (file:// and loopback http only; these machines have no
// network), the download cache, asset bundles and resources. The engine's bundle format is not rebuilt:
// a stand-in bundle is a UTF-8 text file that names its assets one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
		readonly Task<byte[]> task;
		string m_Error;
		AssetBundle m_AssetBundle;

		public WWW(string url) : this(url, null) { }

		WWW(string url, string cacheFile)
		{
			task = Load(url, cacheFile);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, Caching.FileFor(url, version));
		}

		async Task<byte[]> Load(string url, string cacheFile)
		{
			await Task.Yield();
			try
			{
				if (cacheFile != null && File.Exists(cacheFile))
					return File.ReadAllBytes(cacheFile);
				byte[] data = await Fetch(url);
				if (data != null && cacheFile != null)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
					File.WriteAllBytes(cacheFile, data);
				}
				return data;
			}
			catch (Exception e)
			{
				m_Error = e.Message;
				return null;
			}
		}

		async Task<byte[]> Fetch(string url)
		{
			if (url.StartsWith("file://"))
			{
				string path = url.Substring(7);
				if (!File.Exists(path))
				{
					m_Error = "Couldn't open file " + path;
					return null;
				}
				return File.ReadAllBytes(path);
			}
			Uri uri;
			IPAddress address;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
				m_Error = "Malformed URL";
			else if (uri.Host != "localhost" && !(IPAddress.TryParse(uri.Host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address)))
				m_Error = "Cannot resolve destination host";
			if (m_Error != null)
				return null;
			using (HttpResponseMessage response = await client.GetAsync(uri))
			{
				if (!response.IsSuccessStatusCode)
				{
					m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					return null;
				}
				return await response.Content.ReadAsByteArrayAsync();
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Jumps from 0 to 1 in this stub, unlike Unity, which reports partial progress while the
		/// download runs.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone && task.Result != null ? task.Result : new byte[0]; } }
		public override bool keepWaiting { get { return !isDone; } }

		public AssetBundle assetBundle
		{
			get
			{
				if ((object)m_AssetBundle == null && bytes.Length > 0)
					m_AssetBundle = AssetBundle.FromBytes(bytes);
				return m_AssetBundle;
			}
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Dispose aborts a running download and
		/// frees its data.
		/// </summary>
		public void Dispose() { }
	}

	public sealed class Caching
	{
		static string folder { get { return Path.Combine(EngineHost.DataFolder, "cache"); } }

		internal static string FileFor(string url, int version)
		{
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(url));
			return Path.Combine(folder, Convert.ToHexString(hash) + "_" + version);
		}

		public static bool IsVersionCached(string url, int version) { return File.Exists(FileFor(url, version)); }

		public static long spaceOccupied
		{
			get
			{
				long size = 0;
				if (Directory.Exists(folder))
					foreach (string f in Directory.GetFiles(folder))
						size += new FileInfo(f).Length;
				return size;
			}
		}

		/// <summary>
		/// Returns true whenever it does not throw, unlike Unity, which returns false when it
		/// cannot clear the cache.
		/// </summary>
		public static bool CleanCache()
		{
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			return true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Reports finished at once in this stub, unlike Unity, where an operation such as an asset
		/// load can still be running.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundle : Object
	{
		readonly List<string> names = new List<string>();
		readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		internal static AssetBundle FromBytes(byte[] data)
		{
			AssetBundle bundle = new AssetBundle();
			try
			{
				foreach (string line in new UTF8Encoding(false, true).GetString(data).Split('\n'))
					if (line.Trim().Length > 0)
						bundle.names.Add(line.Trim());
			}
			catch (DecoderFallbackException)
			{
				Debug.LogError("The AssetBundle can't be loaded because it is not a valid AssetBundle.");
				return null;
			}
			return bundle;
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			GameObject asset;
			if (!loaded.TryGetValue(name, out asset) && names.Exists(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
				loaded[name] = asset = EngineHost.CreatePrefab(name);
			return new AssetBundleRequest { asset = asset };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (GameObject go in loaded.Values)
					EngineHost.DestroyNow(go);
			destroyed = true;
		}
	}

	public sealed class Resources
	{
		public static Object Load(string path)
		{
			Object prefab;
			return EngineHost.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}

		/// <summary>
		/// Unloads nothing in this stub, unlike Unity, which frees assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}
}
