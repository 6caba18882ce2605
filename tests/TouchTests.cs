/*
 * Tests touch-driven components by feeding touches to EngineHost, stepping frames and checking
 * object state, audio, animator calls or the gesture log. Obj builds inactive objects at a
 * position and On activates them once fields are set; Tap injects one touch and steps a frame, so
 * a bare Touch followed by a Tap puts two fingers in one frame. Toggle, Button, Fixer and Gun
 * assemble the usual subjects, some fields set by name through AppScene.Set. Most tests call
 * BuildApp first so the camera, AssetsLoader and NativeGestureDetect exist; Count counts log lines
 * holding "Detected " and a gesture name.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using P = UnityEngine.TouchPhase;

/// <summary>Touch components.</summary>
public class TouchTests : EngineTest
{
	// A model's object, made inactive so that its fields are set before it wakes (On).
	static GameObject Obj(string name, float x, float y, float z, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, z);
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	static T On<T>(GameObject go) where T : Component { go.SetActive(true); return go.GetComponent<T>(); }

	/// <summary>
	/// taps is the tap count the touch reports, 2 for the double-click test.
	/// </summary>
	static void Tap(float x, float y, P phase = P.Began, int taps = 1) { EngineHost.Touch(x, y, phase, taps); Step(); }

	static void Pinch(float from, float to)
	{
		// One finger sits half of from left of x 360 and the other half right, then the move
		// repeats this with to; Pinch(100, 200) goes from x 310 and 410 to 260 and 460, doubling
		// the spread.
		EngineHost.Touch(360 - from / 2, 640, P.Began); Tap(360 + from / 2, 640);
		EngineHost.Touch(360 - to / 2, 640, P.Moved); Tap(360 + to / 2, 640, P.Moved);
	}

	int Count(string part) { return Logs.Count(l => l.Contains("Detected " + part)); }

	static Closemodel Toggle(string name, float x, float z)
	{
		// Both models start active; a touch on the collider is expected to show closeModel and
		// hide otherModel, and the next touch to swap them.
		GameObject go = Obj(name, x, 0, z, typeof(BoxCollider), typeof(Closemodel));
		Closemodel c = go.GetComponent<Closemodel>();
		c.closeModel = new GameObject(name + "Open");
		c.otherModel = new GameObject(name + "Other");
		return On<Closemodel>(go);
	}

	static MsgSender Button(GameObject target)
	{
		GameObject go = Obj("Button", 0, 0, 0, typeof(MsgSender));
		go.GetComponent<MsgSender>().Targets = new[] { target };
		return On<MsgSender>(go);
	}

	[Fact]
	public void NewTouchesReachTheNearestCollider_AReleaseIsAClick()
	{
		BuildApp();
		// The centre ray meets Front at the origin before Back at z 3, and only the nearer should
		// react, while the finger at x 660 reaches Side at x 2.7; Back still shows otherModel
		// because it was never touched.
		Closemodel front = Toggle("Front", 0, 0), back = Toggle("Back", 0, 3), side = Toggle("Side", 2.7f, 0);
		EngineHost.Touch(360, 640, P.Began); Tap(660, 640);
		Assert.True(front.closeModel.activeSelf && side.closeModel.activeSelf && back.otherModel.activeSelf);
		Tap(360, 640, P.Ended);
		Assert.Equal(1, Count("Single Click"));
	}

	[Fact]
	public void DoubleClickAndLongPressAreReportedOnce_TheirReleaseIsNoClick()
	{
		BuildApp();
		GameObject.Find("NativeGestureDetect").GetComponent<NativeGestureDetect>().LongPressThresold = 0.5f;
		Tap(9, 9, P.Began, 2); Tap(9, 9, P.Stationary, 2); Tap(9, 9, P.Ended, 2);
		Assert.Equal(1, Count("Double Click"));
		Tap(9, 9);
		// With a 0.5 s threshold, a touch held 11 frames (about 0.37 s) is no long press yet; 10
		// more frames pass it, and the press is logged once, its release logging no single click.
		for (int i = 0; i < 10; i++) Tap(9, 9, P.Stationary);
		Assert.Equal(0, Count("Long Press"));
		for (int i = 0; i < 10; i++) Tap(9, 9, P.Stationary);
		Tap(9, 9, P.Ended);
		Assert.Equal(1, Count("Long Press"));
		Assert.Equal(0, Count("Single Click"));
		// Two fingers ending together with no touch begun for them should log no click either.
		EngineHost.Touch(9, 9, P.Ended); Tap(99, 9, P.Ended);
		Assert.Equal(0, Count("Single Click"));
	}

	static AudioSource Fixer(float prohibit, bool onEnd)
	{
		GameObject go = Obj("Fixed", 0, 0, 0, typeof(FixCameraAndClick), typeof(AnimationAudioCallback), typeof(AudioSource));
		FixCameraAndClick f = go.GetComponent<FixCameraAndClick>();
		// react to began touches, and to ended ones only when onEnd; distant 5 is how far along
		// the touch ray moveObject goes, and prohibit how long later began touches are ignored, as
		// the tests below check.
		object[] fields = { "beganTouch", true, "endTouch", onEnd, "isRemove", true, "distant", 5f, "prohibitTime", prohibit, "whichcamera", Camera.main, "moveObject", new GameObject("Moved") };
		for (int i = 0; i < fields.Length; i += 2)
			AppScene.Set(f, (string)fields[i], fields[i + 1]);
		AnimationAudioCallback a = go.GetComponent<AnimationAudioCallback>();
		a.ClickToPlay = true;
		a.PrefabAudios.Add(go.GetComponent<AudioSource>());
		return On<AudioSource>(go);
	}

	[Fact]
	public void ATouchAnywhereMovesTheObjectOntoItsRayAndPlays()
	{
		BuildApp();
		AudioSource audio = Fixer(0.2f, false);
		Tap(360, 640);
		// 5 units along the centre ray lands at z -4.7.
		Assert.Equal(new Vector3(0, 0, -4.7f), GameObject.Find("Moved").transform.position);
		Assert.True(audio.isPlaying);
	}

	[Fact]
	public void FixCameraAndClick_BeganTouchesWithinProhibitTimeAreIgnored()
	{
		BuildApp();
		Fixer(0.5f, true);
		Transform moved = GameObject.Find("Moved").transform;
		Tap(360, 640);
		// The 0.5 s window is 15 frames: this tap one frame after the first is ignored, as is one
		// 13 frames after (about 0.43 s), while the release at x 720 still moves the object right;
		// a tap 24 frames after (0.8 s) moves it left.
		Tap(0, 640);
		Assert.Equal(0, moved.position.x, 2);
		Tap(720, 640, P.Ended);
		Assert.True(moved.position.x > 1);
		Step(10); Tap(0, 640);
		Assert.True(moved.position.x > 1);
		Step(10); Tap(0, 640);
		Assert.True(moved.position.x < -1);
	}

	[Fact]
	public void APinchScalesTheModelHolder_ResetStartsOver()
	{
		BuildApp();
		Transform loader = GameObject.Find("AssetsLoader").transform;
		Pinch(100, 200);
		Assert.Equal(Vector3.one * 2, loader.localScale);
		loader.SendMessage("Reset");
		// Reset returns the scale to 1, so this 1.5 ratio pinch gives 1.5 rather than 3.
		Pinch(100, 150);
		Assert.Equal(Vector3.one * 1.5f, loader.localScale);
	}

	[Theory]
	[InlineData(100, 1000, 5)]
	[InlineData(100, 10, 0.2f)]
	[InlineData(100, 0, 1)]
	public void Zoom_ScaleIsClampedAndAZeroPinchIsSkipped(float from, float to, float scale)
	{
		BuildApp();
		// Ratios 1000/100 = 10 and 10/100 = 0.1 are clamped to 5 and 0.2; a pinch to zero spread
		// is skipped and the scale stays 1.
		Pinch(from, to);
		Assert.Equal(scale, GameObject.Find("AssetsLoader").transform.localScale.x, 4);
	}

	[Fact]
	public void PlayMoveGoesForwardAndHearsSwipesAndDrags()
	{
		BuildApp();
		GameObject go = Obj("Player", 0, 0, 0, typeof(PlayMove), typeof(BoxCollider));
		go.GetComponent<PlayMove>().speed = 3;
		// Speed 3 for 30 frames, one second, moves the player to z 3; the swipe starts off the
		// player, the drag on its collider at the centre.
		On<PlayMove>(go); Step(30);
		Assert.Equal(3, go.transform.position.z, 1);
		Tap(9, 9); Tap(99, 9, P.Moved);
		Assert.True(Logged("On_Swipe"));
		Tap(360, 640); Tap(400, 640, P.Moved);
		Assert.True(Logged("On_Drag"));
	}

	[Fact]
	public void ATouchPlaysTheAudiosAfterTheDelay_OnlyOnceWhenAsked()
	{
		BuildApp();
		GameObject go = Obj("Sounds", 0, 0, 0, typeof(BoxCollider), typeof(AnimationAudioCallback), typeof(AudioSource));
		AnimationAudioCallback a = go.GetComponent<AnimationAudioCallback>();
		a.ClickToPlay = a.playOnlyOne = true;
		a.DelayTime = 0.5f;
		a.PrefabAudios.Add(go.GetComponent<AudioSource>());
		AudioSource audio = On<AudioSource>(go);
		// DelayTime 0.5 s: 11 frames after the touch the audio is silent, 21 frames (0.7 s) after
		// it plays; with playOnlyOne a second touch plays nothing.
		Tap(360, 640); Step(10);
		Assert.False(audio.isPlaying);
		Step(10);
		Assert.True(audio.isPlaying);
		audio.Stop();
		Tap(360, 640); Step(20);
		Assert.False(audio.isPlaying);
	}

	[Fact]
	public void ATouchTriggersTheAnimatorFoundBelow()
	{
		BuildApp();
		GameObject go = Obj("Animated", 0, 0, 0, typeof(BoxCollider), typeof(ClickToPlayAnimation));
		new GameObject("Body", typeof(Animator)).transform.SetParent(go.transform, false);
		go.GetComponent<ClickToPlayAnimation>().Triggers.Add(new AnimationTriggerWeight { TriggerName = "Jump" });
		On<Transform>(go);
		Tap(360, 640);
		Assert.Equal(new[] { "SetTrigger:Jump" }, go.GetComponentInChildren<Animator>().calls);
	}

	[Theory]
	[InlineData("a1 b0", "a")]
	[InlineData("a0 b2 c0", "b")]
	[InlineData("", "")]
	public void ClickToPlayAnimation_ZeroWeightsAreNeverChosen(string weights, string chosen)
	{
		GameObject go = Obj("Animated", 0, 0, 0, typeof(Animator), typeof(ClickToPlayAnimation));
		foreach (string w in weights.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			go.GetComponent<ClickToPlayAnimation>().Triggers.Add(new AnimationTriggerWeight { TriggerName = w.Substring(0, 1), TriggerWeight = w[1] - '0' });
		Animator animator = On<Animator>(go);
		for (int i = 0; i < 30; i++)
			go.SendMessage("OnMouseTouch");
		Assert.Equal(chosen, string.Concat(animator.calls.Distinct()).Replace("SetTrigger:", ""));
	}

	[Fact]
	public void ATouchOnTheFloorWalksTheObjectToThePointTouched()
	{
		BuildApp();
		GameObject floor = Obj("Floor", 0, 0, 0, typeof(BoxCollider), typeof(ClickToRemove));
		floor.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		GameObject card = Obj("Card", 3, 0, -3, typeof(BoxCollider), typeof(Animator));
		ClickToRemove r = floor.GetComponent<ClickToRemove>();
		AppScene.Set(r, "speed", 3f); AppScene.Set(r, "removeObject", card); AppScene.Set(r, "Ani", card.GetComponent<Animator>());
		On<Transform>(floor); On<Transform>(card);
		// The centre ray hits the floor box, depth 1, on its front face at (0,0,-0.5); the card
		// walks there from (3,0,-3), about 3.9 units or 1.3 s at speed 3, within the 61 frames
		// stepped, with self true only while walking.
		Tap(360, 640); Step();
		Assert.True(card.GetComponent<Animator>().GetBool("self"));
		Step(60);
		Assert.Equal(new Vector3(0, 0, -0.5f), card.transform.position);
		Assert.False(card.GetComponent<Animator>().GetBool("self"));
	}

	[Fact]
	public void EachTouchSwapsTheTwoModels()
	{
		BuildApp();
		Closemodel c = Toggle("Door", 0, 0);
		Tap(360, 640);
		Assert.True(c.closeModel.activeSelf && !c.otherModel.activeSelf);
		Tap(360, 640);
		Assert.True(!c.closeModel.activeSelf && c.otherModel.activeSelf);
	}

	[Fact]
	public void RoamersArePlaced_ATouchDashesOneToItsTarget_ATouchWhileItWalksKeepsItRoaming_ZoomOffMeanwhile()
	{
		BuildApp();
		GameObject ctl = Obj("Roams", 0, 0, 0, typeof(RoamerController)), go = Obj("Roamer", 0, 0, 0, typeof(BoxCollider), typeof(Roamer));
		RoamerController rc = ctl.GetComponent<RoamerController>();
		// Equal lower and upper limits fix each requested position, so the roamer starts at
		// (0,0,3) and each change of roam limits steers it to a known spot; the stops checked lie
		// 10 units short of each limit in z (10 to 0, 8 to -2, 11 to 1).
		rc.InitLowerLimit = rc.InitUpperLimit = new Vector3(0, 0, 3);
		rc.RoamLowerLimit = rc.RoamUpperLimit = new Vector3(0, 0, 10);
		rc.Roams = new[] { go };
		Roamer roamer = go.GetComponent<Roamer>();
		roamer.Controller = rc;
		roamer.LookAtCamera = false; roamer.LookAtTarget = true;
		On<Transform>(ctl); On<Transform>(go);
		Step();
		Zoom zoom = GameObject.Find("AssetsLoader").GetComponent<Zoom>();
		Assert.Equal(new Vector3(0, 0, 3), go.transform.position);
		// Zoom is expected off while the controller is active, and back on once its object is
		// deactivated.
		Assert.False(zoom.enabled);
		Tap(360, 640); Step(40);
		Assert.True(go.transform.position.magnitude < 0.3f);
		rc.RoamLowerLimit = rc.RoamUpperLimit = new Vector3(0, 0, 14);
		Step(40);
		rc.RoamLowerLimit = rc.RoamUpperLimit = new Vector3(0, 0, 8);
		Tap(360, 640);
		Assert.True(StepUntil(() => Vector3.Distance(go.transform.position, new Vector3(0, 0, -2)) < .2f));
		rc.RoamLowerLimit = rc.RoamUpperLimit = new Vector3(0, 0, 11);
		Step(60);
		float z = go.transform.position.z;
		Step();
		// One frame of walking advances z by WalkSpeed/30, a frame being 1/30 s.
		Assert.Equal(roamer.WalkSpeed / 30, go.transform.position.z - z, 4);
		Assert.True(StepUntil(() => Vector3.Distance(go.transform.position, new Vector3(0, 0, 1)) < .2f));
		ctl.SetActive(false);
		Assert.True(zoom.enabled);
	}

	[Fact]
	public void RoamerController_ClosestDistanceLeavesAGapAroundZero()
	{
		RoamerController rc = Add<RoamerController>();
		rc.InitLowerLimit = rc.RoamLowerLimit = -5 * Vector3.one;
		rc.InitUpperLimit = rc.RoamUpperLimit = 5 * Vector3.one;
		rc.ClosestDistance = 1;
		// With ClosestDistance 1, each coordinate of the init and roam positions must stay at
		// least 1 from zero within the ±5 limits, over 50 draws of each.
		for (int i = 0; i < 50; i++)
			foreach (Vector3 v in new[] { rc.RequestInitPos(), rc.RequestRoamPos() })
				for (int k = 0; k < 3; k++)
					Assert.InRange(Mathf.Abs(v[k]), 1, 5);
	}

	[Fact]
	public void AReleaseCastsTheBall_ItExplodesAndComesBack()
	{
		BuildApp();
		GameObject go = Obj("Ball", 0, 0, 0, typeof(FireBall), typeof(AudioSource));
		FireBall b = go.GetComponent<FireBall>();
		b.Projectile = new GameObject("Projectile", typeof(AudioSource)).transform;
		b.Explosion = new GameObject("Explosion", typeof(AudioSource)).transform;
		b.Fire = new GameObject("Fire").transform;
		b.idle = go.GetComponent<AudioSource>();
		b.fly = b.Projectile.GetComponent<AudioSource>();
		b.explode = b.Explosion.GetComponent<AudioSource>();
		b.Offset = new Vector3(0, 0, 5); b.LerpSpeed = b.FlySpeed = 5; b.ExplosiveTime = 0.5f;
		On<Transform>(go); Step(60);
		Assert.Equal(-4.7f, go.transform.position.z, 2);
		Tap(100, 1000);
		Assert.True(b.fly.isPlaying && !b.idle.isPlaying);
		Tap(100, 1000, P.Ended);
		// The explosion should appear 10 units along the release ray and switch the projectile
		// off; after ExplosiveTime 0.5 s it ends, so 20 frames (0.67 s) later projectile, fire and
		// idle sound are back.
		Assert.True(StepUntil(() => b.Explosion.gameObject.activeSelf, 60));
		Assert.True(b.explode.isPlaying && !b.Projectile.gameObject.activeSelf);
		Assert.Equal(Camera.main.ScreenPointToRay(new Vector2(100, 1000)).GetPoint(10), b.Explosion.position);
		Step(20);
		Assert.False(b.Explosion.gameObject.activeSelf);
		Assert.True(b.Projectile.gameObject.activeSelf && b.Fire.gameObject.activeSelf && b.idle.isPlaying);
	}

	Shooting Gun()
	{
		GameObject go = Obj("Gun", 0, 0, 0, typeof(Shooting), typeof(AudioSource));
		Shooting s = go.GetComponent<Shooting>();
		s.psystem = new[] { new GameObject("Flash").AddComponent<ParticleSystem>(), new GameObject("Hit").AddComponent<ParticleSystem>() };
		s.sound = s.psystem[1].gameObject.AddComponent<AudioSource>();
		// Min and Max bound where a hit target's replacement appears; the test checks its y
		// between 5 and 6.
		s.Min = 5 * Vector3.one; s.Max = 6 * Vector3.one;
		return On<Shooting>(go);
	}

	[Fact]
	public void HeldShootingReplacesTheTargetHit()
	{
		BuildApp();
		Shooting s = Gun();
		BoxCollider target = On<BoxCollider>(Obj("Target", 0, 1.73f, 0, typeof(BoxCollider)));
		Button(s.gameObject).SendMsgs("shoot"); Step(4);
		Assert.False(target);
		// A hit destroys the target and makes a clone of it the gun's first child, with flash, hit
		// particles and hit sound all playing.
		Assert.Equal("Target(Clone)", s.transform.GetChild(0).name);
		Assert.InRange(s.transform.GetChild(0).position.y, 5, 6);
		Assert.True(s.psystem[0].isPlaying && s.psystem[1].isPlaying && s.sound.isPlaying);
	}

	[Fact]
	public void Shooting_AMissPlaysOnlyTheShot_PressUpRearmsTheFlash()
	{
		BuildApp();
		Shooting s = Gun();
		MsgSender button = Button(s.gameObject);
		button.SendMsgs("shoot"); Step(4);
		Assert.True(s.GetComponent<AudioSource>().isPlaying && s.psystem[0].isPlaying);
		// A miss plays the gun's own audio and the flash only; pressUp stops the flash, and the
		// next shoot plays it again.
		Assert.False(s.psystem[1].isPlaying || s.sound.isPlaying);
		button.SendMsgs("pressUp"); Step(4);
		Assert.False(s.psystem[0].isPlaying);
		button.SendMsgs("shoot"); Step(4);
		Assert.True(s.psystem[0].isPlaying);
	}

	[Fact]
	public void StartMovingReachesTheTargetOnce_BackToStartPosReturns()
	{
		BuildApp();
		Transform target = On<Transform>(Obj("Target", 4, 0, 0));
		GameObject go = Obj("Mover", 0, 0, 0, typeof(MoveToTarget));
		MoveToTarget m = go.GetComponent<MoveToTarget>();
		m.Target = target; m.Offset = Vector3.up; m.Duration = 1;
		MsgSender button = Button(On<Transform>(go).gameObject);
		button.SendMsgs("StartMoving"); Step(15);
		// With Duration 1, 15 frames is half a second, so the mover is halfway to target plus
		// offset, (4,1,0).
		Assert.Equal(new Vector3(2, 0.5f, 0), go.transform.position);
		target.position = new Vector3(-4, 0, 0);
		// A second StartMoving toward the moved target is expected to be ignored, the mover still
		// ending at (4,1,0).
		button.SendMsgs("StartMoving"); Step(30);
		Assert.True(Vector3.Distance(go.transform.position, new Vector3(4, 1, 0)) <= 0.2f);
		button.SendMsgs("BackToStartPos"); Step(40);
		Assert.Equal(Vector3.zero, go.transform.position);
	}
}
