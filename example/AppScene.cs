using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The app's scene, built in code as the engine would load it: each object's fields are set before
/// its scripts wake. The example and the tests use it.
/// </summary>
public static class AppScene
{
	public static void Build()
	{
		// Blank placeholders for the missing art that FaceDetectManager and MaoziEffect load from Resources.
		EngineHost.RegisterPrefab("Prefabs/headtop_emo_chibang", EngineHost.CreatePrefab("headtop_emo_chibang"));
		EngineHost.RegisterPrefab("prefabs/maozi", EngineHost.CreatePrefab("maozi"));
		GameObject camera = Make("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject light = Make("Directional Light", null, typeof(Light));
		Set(Make("LightManager", null, typeof(LightManager)).GetComponent<LightManager>(), "Mainlight", light);

		GameObject preview = Make("FaceARUtil", null, typeof(RectTransform), typeof(FaceARUtil));
		FaceARUtil util = preview.GetComponent<FaceARUtil>();
		util._faceAnchor = Make("FaceAnchor", preview.transform);
		util._normalAnchor = Make("NormalAnchor", preview.transform);

		GameObject loader = Make("AssetsLoader", null, typeof(AssetLoader), typeof(CameraBehaviour), typeof(Zoom));
		Set(Make("AssetBundleManager", null, typeof(AssetBundleManager)).GetComponent<AssetBundleManager>(), "loader", loader.GetComponent<AssetLoader>());
		Make("VideoRender", null, typeof(MeshRenderer), typeof(VideoRender));
		Make("NativeBridge", null, typeof(NativeBridge));
		Make("NativeGestureDetect", null, typeof(NativeGestureDetect));
		Make("RootManager", null, typeof(RootManager));
		Set(Make("BehaviourController", null, typeof(BehaviourController)).GetComponent<BehaviourController>(), "MoveGestures", new Behaviour[] { loader.GetComponent<Zoom>() });

		foreach (GameObject root in EngineHost.Roots)
			root.SetActive(true);
	}

	// Made inactive, so that the scripts wake only once the whole scene is set.
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
			go.SetActive(false);
		else
			go.transform.SetParent(parent, false);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	// A serialized field, as the scene file would set it.
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
