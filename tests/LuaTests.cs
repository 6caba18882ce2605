/*
 * Covers the Lua side: StartLuaScript running its TextAsset, LuaManager binding the wraps and
 * delegate factories, delegates built in Lua and called from C#, LuaBehaviour driven from Lua, and
 * the hotfix choosing which zip's main.lua runs. Bound installs a fresh LuaManager on RootManager
 * and binds it, and Lua runs a chunk and returns its first result. Outcomes are checked through
 * captured logs and values returned from Lua.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Lua: StartLuaScript, LuaBinder, LuaBehaviour from Lua, the delegate factories, the hotfix.</summary>
public class LuaTests : EngineTest
{
	static LuaState Bound()
	{
		// Replaces any LuaManager left over from an earlier test.
		RootManager.m_luaMrg = new LuaManager();
		RootManager.m_luaMrg.LuaBinderHandle(true);
		return RootManager.m_luaMrg.luaState;
	}

	static object Lua(LuaState lua, string chunk)
	{
		object[] r = lua.DoString(chunk);
		// A chunk that returns nothing gives null.
		return r.Length > 0 ? r[0] : null;
	}

	/// <summary>
	/// A script with excute is called with the holder object; an empty script only warns; a script
	/// without excute logs that the lua files are not ready.
	/// </summary>
	[Theory]
	[InlineData("function excute(go) print('got ' .. tostring(go)) end", "got Holder (UnityEngine.GameObject)")]
	[InlineData("", "Warning:  Startluatxt is empty!")]
	[InlineData("x = 1", "The luafiles is not ready!")]
	public void StartLuaScriptCallsExcuteWithItsGameObject(string script, string log)
	{
		GameObject go = new GameObject("Holder");
		// The holder stays inactive until startluatxt is set, since Unity runs Awake on
		// activation.
		go.SetActive(false);
		go.AddComponent<StartLuaScript>().startluatxt = new TextAsset(script);
		go.SetActive(true);
		Step();
		Assert.True(Logged(log));
	}

	[Fact]
	public void BindRegistersEveryWrapAndFactoryUnderItsName()
	{
		LuaState lua = Bound();
		Assert.True(LuaManager.binded && LuaManager.LuaBindCostTime > 0);
		// These are the delegate factories registered next to the wraps.
		List<string> names = new List<string> { "UnityEngine.Events.UnityAction", "UnityEngine.Camera.CameraCallback", "UnityEngine.Application.LogCallback",
			"UnityEngine.AudioClip.PCMReaderCallback", "UnityEngine.RectTransform.ReapplyDrivenProperties", "System.Action", "System.Predicate_int", "System.Comparison_int" };
		// Each type named ...Wrap with a Register method gives a Lua name:
		// UnityEngine_GameObjectWrap becomes UnityEngine.GameObject, and a LuaInterface_ prefix is
		// dropped.
		foreach (Type w in typeof(LuaBinder).Assembly.GetTypes())
			if (w.Name.EndsWith("Wrap") && w.GetMethod("Register") != null)
				names.Add(w.Name.Substring(0, w.Name.Length - 4).Replace("LuaInterface_", "").Replace('_', '.'));
		// More than 95 names guards against the scan finding next to nothing.
		Assert.True(names.Count > 95);
		foreach (string n in names)
			Assert.True(Lua(lua, "return " + n) != null, n);
		// Names that would only exist if types were registered under the wrong namespace must be
		// nil.
		Assert.Null(Lua(lua, "return UnityEngine.UI.Transform or UnityEngine.System or UnityEngine.Events.Transform"));
	}

	[Fact]
	public void FactoriesGiveDelegatesThatRunLua()
	{
		LuaState lua = Bound();
		lua.DoString("hits = 0");
		UnityEngine.Events.UnityAction a = (UnityEngine.Events.UnityAction)Lua(lua, "return UnityEngine.Events.UnityAction(function() hits = hits + 1 end)");
		a(); a();
		// Lua numbers come back to C# as double.
		Assert.Equal(2.0, Lua(lua, "return hits"));
		// The second argument becomes self for the function, so p(4) checks 4 > 3.
		Predicate<int> p = (Predicate<int>)Lua(lua, "return System.Predicate_int(function(self, x) return x > self.min end, {min = 3})");
		Assert.True(p(4));
		Assert.False(p(3));
		Comparison<int> c = (Comparison<int>)Lua(lua, "return System.Comparison_int(function(x, y) return y - x end)");
		// c(2, 1) returns 1 − 2.
		Assert.Equal(-1, c(2, 1));
		Application.LogCallback log = (Application.LogCallback)Lua(lua, "return UnityEngine.Application.LogCallback(function(s, st, ty) hits = s .. st end)");
		log("msg", "!", LogType.Log);
		Assert.Equal("msg!", Lua(lua, "return hits"));
		// The factories throw LuaException when a number stands in place of the function or of
		// self.
		Assert.Throws<LuaException>(() => lua.DoString("System.Action(5)"));
		Assert.Throws<LuaException>(() => lua.DoString("System.Action(print, 5)"));
	}

	[Fact]
	public void LuaBehaviourIsDrivenFromLua()
	{
		// Set before BuildApp so the built app starts in test mode with the hotfix off.
		ResUtils.OpenResTestMode = true;
		ResUtils.OpenLuaHotFix = false;
		BuildApp();
		LuaState lua = RootManager.m_luaMrg.luaState;
		Button b1 = Add<Button>("B1"), b2 = Add<Button>("B2");
		GameObject go = new GameObject("Beh");
		go.SetActive(false);
		LuaBehaviour beh = go.AddComponent<LuaBehaviour>();
		beh.LuaScriptText = new TextAsset("local M = {} function M.Awake(self, b) M.b = b print('awake ' .. tostring(b)) end return M");
		go.SetActive(true);
		// Activation runs the Lua Awake with the behaviour as its argument.
		Assert.True(Logged("awake Beh (LuaBehaviour)"));
		LuaBehaviour other = Add<LuaBehaviour>("Other");
		((LuaFunction)Lua(lua, @"return function(b, b1, b2, other)
			local f = function(g) print('click ' .. tostring(g)) end
			b:AddClick(b1, f) b:AddClick(b2, f)
			assert(b.script.b == b and b == b and not (b == other))
			b.LuaScript = 'x' assert(b.LuaScript == 'x')
			local t = b.LuaScriptText b.LuaScriptText = nil assert(b.LuaScriptText == nil) b.LuaScriptText = t
			for _, s in ipairs({'b.Awake()', 'b:AddClick(b1)', 'b:AddClick(5, print)', 'b:AddClick(b1, 5)', 'b.LuaScript = {}', 'b.LuaScriptText = b', 'b:RemoveClick()', 'b.script = {}'}) do
				assert(not pcall(load('local b, b1 = ... ' .. s), b, b1), s)
			end
		end")).Call(beh, b1.gameObject, b2.gameObject, other);
		// The click handler receives the button's GameObject.
		b1.onClick.Invoke();
		Assert.True(Logged("click B1 (UnityEngine.GameObject)"));
		((LuaFunction)Lua(lua, "return function(b, g) b:RemoveClick(g) b:Awake() end")).Call(beh, b1.gameObject);
		// The explicit Awake call ran Awake a second time.
		Assert.Equal(2, Logs.FindAll(l => l.StartsWith("awake")).Count);
		Logs.Clear();
		b1.onClick.Invoke();
		b2.onClick.Invoke();
		// RemoveClick dropped only B1's handler.
		Assert.True(Logged("click B2") && !Logged("click B1"));
		((LuaFunction)Lua(lua, "return function(b) b:ClearClick() end")).Call(beh);
		Logs.Clear();
		b2.onClick.Invoke();
		// ClearClick drops the remaining handler.
		Assert.Empty(Logs);
	}

	// The model list names lua.zip (md5 "same" as the shipped zip, or another); the server holds a newer zip.
	[Theory]
	[InlineData("lua.zip", "new", "main v2 sub")]
	[InlineData("lua.zip", "same", "main v1")]
	[InlineData("nope.zip", "new", "main v1")]
	[InlineData("", "", "main v1")]
	[InlineData("test", "", "main v2 sub")]
	[InlineData("lua.zip", "new", "main v1", true)]
	public void HotfixStartsTheNewestMainLua(string path, string md5, string log, bool unwritable = false)
	{
		// Puts a directory at the temp zip path; this case expects the shipped v1 to run.
		if (unwritable)
			System.IO.Directory.CreateDirectory(ResUtils.PersidentLuaZipTempPath);
		File("data/StreamingAssets/lua.zip", Zip("main.lua", "print('main v1')"));
		// The served zip's main prints v2 plus the result of requiring sub/x.
		string url = Serve(new Dictionary<string, byte[]> { { "lua.zip", Zip("main.lua", "print('main v2 ' .. require('sub.x'))", "sub/x.lua", "return 'sub'") } });
		// Test mode is on only for the "test" path, which runs v2 even with an empty md5.
		ResUtils.OpenResTestMode = path == "test";
		ResUtils.PriveteResIP = url;
		BuildApp();
		if (md5 == "same")
			md5 = FileHelper.GetMD5HashFromFile(Data + "/data/StreamingAssets/lua.zip");
		// With an empty path the entry is named other, and v1 runs.
		string name = path == "" ? "other" : "lua.zip";
		NativeBridge.InitAssetsLoader("{\"AR\":[{\"id\":9,\"name\":\"" + name + "\",\"url\":\"" + url + path + "\",\"urlMd5\":\"" + md5 + "\"}]}");
		// Waits until Lua has started, then checks which main printed.
		Assert.True(StepUntil(() => LuaManager.LuaInited));
		Assert.True(Logged(log));
	}
}
