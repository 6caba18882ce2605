using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The host's jobs H1–H9, through the scene and the phone app's calls of the example.</summary>
public class HostTests : EngineTest
{
	Transform Loader { get { return GameObject.Find("AssetsLoader").transform; } }

	string ModelList(params string[] models)
	{
		return "{\"AR\":[" + string.Join(",", models) + "]}";
	}

	string Model(int id, string name, string url)
	{
		return "{\"id\":" + id + ",\"name\":\"" + name + "\",\"url\":\"" + url + "\",\"version\":1,\"urlMd5\":\"\",\"ext\":\"\"}";
	}

	[Fact]
	public void SelectShowsTheModelUnderAssetsLoader()
	{
		BuildApp();
		string bundle = File("bundles/cube", Text("cube\n"));
		PhoneApp.Run("step", TextWriter.Null);
		NativeBridge.InitAssetsLoader(ModelList(Model(1, "cube", "file://" + bundle)));
		NativeBridge.SelectAssetObject(1);
		Assert.True(StepUntil(() => Loader.childCount == 1));
		Assert.Equal("cube(Clone)", Loader.GetChild(0).name);
	}
}
