/*
 * Runs scene components on the test engine host: each test builds objects, sets their fields,
 * activates them, then steps frames and checks transforms, playing state, recorded animator calls,
 * logs or GUI labels. Make and Wake split building from activation so fields are in place before
 * the components start. Tests that need AssetsLoader, the main camera or the directional light
 * call BuildApp first. Pinch and PressEscape feed input through EngineHost and step frames so it
 * is seen, and Turns hands three objects to the ScreenDebuger singleton for the Escape tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene components, as the app scene and a model's objects run them.</summary>
public class SceneTests : EngineTest
{
	static readonly Color Blue = new Color(0, 0, 1, 1);

	// A model's object, made inactive so its fields are set before it wakes; Wake activates it.
	static GameObject Make(string name, Transform parent, params System.Type[] types)
	{
		GameObject go = new GameObject(name);
		// Deactivating first keeps the components added below from waking before the test sets
		// their fields; SetParent with false leaves the local transform at identity under the
		// parent.
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		foreach (System.Type t in types)
			go.AddComponent(t);
		return go;
	}

	static T Wake<T>(GameObject go) where T : Component
	{
		go.SetActive(true);
		return go.GetComponent<T>();
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares by distance with a 0.001 tolerance, since rotations and reparenting leave small
		// float error.
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", was " + actual);
	}

	static void PressEscape(int framesAfter)
	{
		// The key is down for exactly one frame; framesAfter spaces the presses, and the quit test
		// relies on presses 1 frame apart being quick and 20 frames apart not.
		EngineHost.SetKey(KeyCode.Escape, true);
		Step();
		EngineHost.SetKey(KeyCode.Escape, false);
		Step(framesAfter);
	}

	static void Pinch()
	{
		// Fingers begin 100 px apart at x 300 and 400 and move to 250 and 450, 200 px apart, so
		// the spread doubles and a working zoom takes AssetsLoader from scale 1 to 2.
		EngineHost.Touch(300, 600, TouchPhase.Began);
		EngineHost.Touch(400, 600, TouchPhase.Began);
		Step();
		EngineHost.Touch(250, 600, TouchPhase.Moved);
		EngineHost.Touch(450, 600, TouchPhase.Moved);
		Step();
	}

	[Fact]
	public void MsgSenderSendsTheTriggeredMessageToEveryTarget()
	{
		GameObject climber = Make("climber", null, typeof(Animator), typeof(Slerpscript));
		climber.GetComponent<Slerpscript>().animator = climber.GetComponent<Animator>();
		Wake<Slerpscript>(climber);
		// Nothing on this object handles climb, so the sender is expected to log the missing
		// receiver while the climber still plays.
		GameObject deaf = Wake<Transform>(Make("deaf", null)).gameObject;
		GameObject go = Make("sender", null, typeof(MsgSender), typeof(BehaviourTrigger));
		go.GetComponent<MsgSender>().Targets = new[] { climber, deaf };
		BehaviourTrigger trigger = go.GetComponent<BehaviourTrigger>();
		// The trigger's arrays are parallel, index 0 of each describing one call: SendMsgs on the
		// MsgSender with the string climb.
		trigger.behaviours = new Behaviour[] { go.GetComponent<MsgSender>() };
		trigger.playMethodName = new[] { "SendMsgs" };
		trigger.playParam = new[] { "climb" };
		trigger.playType = new[] { BehaviourTrigger.ParamType.String };
		Wake<BehaviourTrigger>(go).Trigger();
		Assert.Equal(new[] { "Play:climb" }, climber.GetComponent<Animator>().calls);
		Assert.True(Logged("SendMessage climb has no receiver"));
	}

	[Theory]
	[InlineData(0.9f, "fire", true)]
	[InlineData(0.2f, "smoke", false)]
	public void GYRandomPlayPlaysByWeightAtItsInterval(float weight, string played, bool sound)
	{
		GameObject go = Make("gy", null, typeof(GYRandomPlay), typeof(AudioSource));
		ParticleSystem[] systems = new[] { "fire", "smoke" }.Select(n => Wake<ParticleSystem>(Make(n, go.transform, typeof(ParticleSystem)))).ToArray();
		GYRandomPlay gy = go.GetComponent<GYRandomPlay>();
		// Equal range ends fix each random draw; appearTime 1 puts the first play between frame 25
		// and 45, and the test data pair weight 0.9 with fire and sound and 0.2 with smoke and
		// silence, either side of ratio 0.5.
		gy.weightTime = new Vector2(weight, weight);
		gy.appearTime = new Vector2(1, 1);
		gy.ratio = 0.5f;
		gy.psName = new[] { "fire", "smoke" };
		gy.sound = go.GetComponent<AudioSource>();
		Wake<GYRandomPlay>(go);
		Step(25);
		Assert.DoesNotContain(systems, p => p.isPlaying);
		Step(20);
		Assert.Equal(new[] { played }, systems.Where(p => p.isPlaying).Select(p => p.name));
		Assert.Equal(sound, gy.sound.isPlaying);
		systems.First(p => p.isPlaying).Stop();
		Step(30);
		Assert.Equal(new[] { played }, systems.Where(p => p.isPlaying).Select(p => p.name));
	}

	[Fact]
	public void SlerpscriptPlaysTheStateItsMessageNames()
	{
		GameObject go = Make("m", null, typeof(Animator), typeof(Slerpscript));
		go.GetComponent<Slerpscript>().animator = go.GetComponent<Animator>();
		Wake<Slerpscript>(go);
		go.SendMessage("idle");
		go.SendMessage("climb");
		Assert.Equal(new[] { "Play:idle", "Play:climb" }, go.GetComponent<Animator>().calls);
	}

	[Fact]
	public void LightControlSwitchesTheMainLightOffWhileItsModelIsShown()
	{
		BuildApp();
		// The light is looked up among the roots by name because GameObject.Find skips inactive
		// objects, and the light is expected to be off.
		GameObject light = EngineHost.Roots.First(r => r.name == "Directional Light");
		GameObject model = Make("model", GameObject.Find("AssetsLoader").transform, typeof(LightControl));
		model.GetComponent<LightControl>().CloseLight = true;
		Wake<LightControl>(model);
		Assert.False(light.activeSelf);
		Assert.False(LightManager.LightIsOn());
		NativeBridge.SelectAssetObject(0);
		Assert.True(light.activeSelf);
	}

	[Fact]
	public void DisablePlayerGesturesStopsZoomWhileEnabled()
	{
		BuildApp();
		Transform loader = GameObject.Find("AssetsLoader").transform;
		GameObject model = Make("model", loader, typeof(DisablePlayerGestures));
		Wake<DisablePlayerGestures>(model);
		// The doubling pinch leaves the loader at scale 1 while this component is active; once its
		// object is deactivated the same pinch reaches 2.
		Pinch();
		Near(Vector3.one, loader.localScale);
		model.SetActive(false);
		Pinch();
		Near(Vector3.one * 2, loader.localScale);
	}

	[Fact]
	public void SelectingAModelPutsAssetsLoaderBeforeTheCameraFacingIt()
	{
		BuildApp();
		Transform cam = Camera.main.transform;
		cam.rotation = Quaternion.Euler(30, 0, 0);
		Transform loader = GameObject.Find("AssetsLoader").transform;
		// Moved away first so that selection has to place it: 3.3 units along the forward of a
		// camera pitched down 30 degrees, with a yaw of 180 and no pitch of its own.
		loader.position = new Vector3(4, 4, 4);
		NativeBridge.SelectAssetObject(0);
		Near(cam.position + cam.forward * 3.3f, loader.position);
		Near(new Vector3(0, 180, 0), loader.eulerAngles);
	}

	[Fact]
	public void FollowCameraAndFollowMoveTrackTheirTargets()
	{
		BuildApp();
		FollowCamera follower = Wake<FollowCamera>(Make("f", null, typeof(FollowCamera)));
		GameObject target = Wake<Transform>(Make("target", null)).gameObject;
		GameObject go = Make("m", null, typeof(FollowMove));
		go.transform.position = new Vector3(1, 0, 0);
		go.GetComponent<FollowMove>().followOBJ = target;
		Wake<FollowMove>(go);
		// FollowMove is expected to keep the (1,0,0) offset it had from the target at the origin,
		// landing at (1,2,0) after the target moves, while FollowCamera sits on the main camera.
		Step();
		Camera.main.transform.position = new Vector3(0, 5, -3);
		target.transform.position = new Vector3(0, 2, 0);
		Step();
		Near(new Vector3(0, 5, -3), follower.transform.position);
		Near(new Vector3(1, 2, 0), go.transform.position);
	}

	[Fact]
	public void DetachChildrenLeavesTheChildrenWhereTheyAre()
	{
		GameObject go = Make("m", null, typeof(DetachChildren));
		// The child is at local (1,0,0) under a parent at (1,2,3), so world (2,2,3), which it must
		// keep after detaching.
		go.transform.position = new Vector3(1, 2, 3);
		Transform child = new GameObject("child").transform;
		child.SetParent(go.transform, false);
		child.localPosition = new Vector3(1, 0, 0);
		Wake<DetachChildren>(go);
		Step();
		Assert.Null(child.parent);
		Assert.Equal(0, go.transform.childCount);
		Near(new Vector3(2, 2, 3), child.position);
	}

	[Fact]
	public void RippleTimerMakesRipplesInTurnOfColour()
	{
		GameObject go = Make("ripples", null, typeof(RippleTimer));
		RippleTimer timer = go.GetComponent<RippleTimer>();
		timer.Rate = 0.5f;
		timer.Offset = new Vector2(3, 4);
		timer.Colors = new List<Color> { Color.red, Blue };
		// UIRipple is read without being added, so it has to come onto the object along with
		// RippleTimer.
		go.GetComponent<UIRipple>().Speed = 3;
		Wake<RippleTimer>(go);
		// With Rate 0.5 s and 30 frames a second, 14 frames (about 0.47 s) give no ripple and 34
		// (about 1.13 s) give two, made at 0.5 s and 1 s.
		Step(14);
		Assert.Equal(0, go.transform.childCount);
		Step(20);
		Assert.Equal(2, go.transform.childCount);
		Ripple[] r = go.GetComponentsInChildren<Ripple>();
		Near(new Vector3(3, 4, 0), r[0].transform.localPosition);
		// The first ripple is expected white and the second red, so the colour list takes effect
		// from the second ripple; the older ripple has grown larger.
		Assert.Equal(Color.white, r[0].StartColor);
		Assert.Equal(Color.red, r[1].StartColor);
		Assert.True(r[0].transform.localScale.x > r[1].transform.localScale.x);
	}

	[Fact]
	public void RippleGrowsAndFadesThenEndsNearItsSize()
	{
		GameObject go = Make("r", null, typeof(Image), typeof(Ripple));
		Ripple ripple = go.GetComponent<Ripple>();
		ripple.Speed = 3;
		ripple.MaxSize = 2;
		ripple.StartColor = new Color(1, 0, 0, 0.2f);
		ripple.EndColor = Blue;
		Wake<Ripple>(go);
		Step();
		Image image = go.GetComponent<Image>();
		Assert.Equal(0.9f, image.color.a, 3);
		Assert.Equal(0.9f, image.color.r, 3);
		// At 49 frames the ripple still exists just under MaxSize 2; three frames later it is
		// destroyed, and Unity's bool conversion of a destroyed object gives false.
		Step(48);
		Assert.True(go);
		Assert.InRange(go.transform.localScale.x, 1.98f, 1.99f);
		Step(3);
		Assert.False(go);
	}

	static bool[] Turns(out GameObject[] turns)
	{
		turns = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") };
		ScreenDebuger.GetInstance().gameObjectTurns = turns;
		Step();
		return turns.Select(t => t.activeSelf).ToArray();
	}

	[Fact]
	public void ScreenDebugerShowsOneEntryAtATimeEverySevenSeconds()
	{
		GameObject[] turns;
		Assert.Equal(new[] { true, false, false }, Turns(out turns));
		// Counting the frame Turns stepped, the first entry is checked at 201 frames (6.7 s) and
		// the second at 215 (about 7.2 s), either side of seven seconds.
		Step(200);
		Assert.True(turns[0].activeSelf);
		Step(14);
		Assert.Equal(new[] { false, true, false }, turns.Select(t => t.activeSelf));
		Assert.Contains("FPS:30", EngineHost.GuiLabels);
	}

	[Fact]
	public void EscapeTurnsAndWrapsAndThreeQuickPressesQuit()
	{
		GameObject[] turns;
		Turns(out turns);
		// Presses 20 frames apart move the turn from a to b, then c, then wrap to a, without
		// counting towards quitting; of three presses one frame apart, only the third requests the
		// quit.
		PressEscape(20);
		Assert.True(turns[1].activeSelf);
		PressEscape(20);
		PressEscape(20);
		Assert.Equal(new[] { true, false, false }, turns.Select(t => t.activeSelf));
		Assert.False(EngineHost.QuitRequested);
		PressEscape(1);
		PressEscape(1);
		Assert.False(EngineHost.QuitRequested);
		PressEscape(1);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void FacePlaneIsCentredAndFacesTheCamera()
	{
		// Vertices at x ±2 and y ±1 make the plane 4 wide and 2 high about the origin, so the
		// first argument is the height and the second the width; the normal points to -z.
		Mesh plane = MeshBuilder.CreateFacePlane(2, 4);
		Assert.Equal(new[] { new Vector3(-2, -1, 0), new Vector3(-2, 1, 0), new Vector3(2, 1, 0), new Vector3(2, -1, 0) }, plane.vertices);
		Assert.Equal(Vector3.back, plane.normals[0]);
	}

	[Fact]
	public void QuadHasItsCornersNormalsAndTwoTrianglesInFreshBuffers()
	{
		// A face plane is built first so the quad is checked for none of that mesh's data; from
		// corner (1,1,1) the corners go along right, then right plus forward, then forward, in two
		// triangles sharing the 0–2 diagonal.
		MeshBuilder.CreateFacePlane(1, 1);
		Mesh quad = MeshBuilder.BuildQuad(Vector3.one, Vector3.forward, Vector3.right);
		Assert.Equal(new[] { Vector3.one, new Vector3(2, 1, 1), new Vector3(2, 1, 2), new Vector3(1, 1, 2) }, quad.vertices);
		Assert.Equal(Enumerable.Repeat(Vector3.down, 4), quad.normals);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, quad.triangles);
		Assert.Equal(new[] { Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0) }, quad.uv);
	}
}
