/*
 * Drives an ARFaceObjectsManager on an inactive model. Each test builds template objects under the
 * model, hands them over with Wake, feeds synthetic faces through PhoneApp.SendFace via Face,
 * steps the engine, and then checks the clones or the calls that were recorded. Clones live under
 * FaceIndexGroupN children of the manager, one group per face index, and Clone looks them up by
 * that path. Sink and Probe keep static lists that outlive any instance, so the constructor clears
 * them before each test. Templates must be configured before Wake, because Wake activates the
 * model and the manager starts with whatever objectsNeedBeCloned then holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Mgr = ARFaceObjectsManager;
using Act = ARFaceObjectTriggerResponseForAction.ARFaceAction;
using Rule = ARFaceObjectMover.FreezeRule;
using PT = BehaviourTrigger.ParamType;
using Cond = SequenceDetermineAction.Condition;

// Records what reaches it: Trigger "T", Running "R", messages M(text), F(float), I(int), N().
public class Sink : MonoBehaviour, ARFaceObjectTriggerResponseForAction.ITrigger, ARFaceObjectRunnerResponseForAction.IRunner
{
	/// <summary>
	/// Shared by every Sink. Assertions compare its entries and their order exactly, so each test
	/// relies on the constructor's Clear.
	/// </summary>
	public static List<string> Calls = new List<string>();
	public void Trigger() { Calls.Add("T"); }
	public void Running() { Calls.Add("R"); }
	void M(string s) { Calls.Add(s); }
	/// <summary>
	/// Prefixes the value, so a float param of 1.5 logs as F1.5 and stays distinguishable in the
	/// joined call string.
	/// </summary>
	void F(float f) { Calls.Add("F" + f); }
	void I(int i) { Calls.Add("I" + i); }
	void N() { Calls.Add("N"); }
}

public class Probe : ARFaceObject
{
	/// <summary>
	/// Collects every FaceInfo handed to UpdateData; the group test reads the point numbers
	/// requested in the first one.
	/// </summary>
	public static List<Mgr.FaceInfo> Seen = new List<Mgr.FaceInfo>();
	public override void UpdateData(Mgr.FaceInfo f, float p) { Seen.Add(f); }
}

/// <summary>A model's ARFaceObjectsManager fed with faces by the phone app.</summary>
public class FaceTests : EngineTest
{
	readonly GameObject model;
	readonly Mgr mgr;
	List<string> Calls { get { return Sink.Calls; } }

	// A loaded model under AssetsLoader, not yet awake.
	public FaceTests()
	{
		BuildApp();
		Sink.Calls.Clear();
		Probe.Seen.Clear();
		model = new GameObject("model");
		// Deactivated before the manager is added, so Unity holds back the manager's Awake until
		// Wake and each test can set mode and templates first.
		model.SetActive(false);
		model.transform.SetParent(GameObject.Find("AssetsLoader").transform, false);
		mgr = model.AddComponent<Mgr>();
	}

	GameObject Obj(string name, GameObject parent, params Type[] types)
	{
		GameObject g = new GameObject(name);
		// A null parent puts the object directly under the model, which is where plain templates
		// sit.
		g.transform.SetParent((parent ?? model).transform, false);
		foreach (Type t in types)
			g.AddComponent(t);
		return g;
	}

	GameObject Mover(string name, int point, params Rule[] rules)
	{
		GameObject g = Obj(name, null, typeof(ARFaceObjectMover));
		g.GetComponent<ARFaceObjectMover>().followPointNumber = point;
		// No rules are passed on as null rather than as an empty array.
		g.GetComponent<ARFaceObjectMover>().freezeRules = rules.Length > 0 ? rules : null;
		return g;
	}

	// A template whose trigger response sends to the objects given.
	ARFaceObjectTriggerResponseForAction Trigger(Act action, params GameObject[] targets)
	{
		ARFaceObjectTriggerResponseForAction r = Obj("t", null, typeof(ARFaceObjectTriggerResponseForAction)).GetComponent<ARFaceObjectTriggerResponseForAction>();
		r.action = action;
		r.triggerGameObjects = targets;
		// Targets are moved under the response object so they are cloned along with it.
		foreach (GameObject g in targets)
			g.transform.SetParent(r.transform, false);
		return r;
	}

	void Wake(params GameObject[] templates)
	{
		mgr.objectsNeedBeCloned = templates;
		model.SetActive(true);
	}

	Transform Clone(string name, int face = 0)
	{
		// Null both when the face's group is gone and when the clone is missing, which lets the
		// face-removal checks use Assert.Null.
		Transform g = mgr.transform.Find("FaceIndexGroup" + face);
		return g == null ? null : g.Find(name + "(Clone)");
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// A 0.01 distance tolerance covers float error in positions, angles and scales alike; the
		// message shows both vectors.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
	}

	// count faces, 100 px apart, in a 480x640 frame: point 30 at (10+100f, 20), 17 at (100+100f, 20), width
	// 200; the bottom lip `mouth` px below the corners (30 px to each side); eyes: 1 left closed, 2 right
	// closed; yaw, pitch 10, roll 20.
	static void Face(int count, int mouth = 5, int eyes = 0, float yaw = 30)
	{
		// 101 points per face stored as x,y pairs give 202 ints; the orientation array holds yaw,
		// pitch and roll for each face.
		int[] p = new int[count * 202];
		float[] o = new float[count * 3];
		for (int f = 0; f < count; f++)
		{
			// These are raw frame coordinates. Point 30 of face 1 sits at (240+100+10, 300) =
			// (350, 300), which the header reads as (110, 20): the frame centre (240, 320) maps to
			// the origin and y is flipped.
			Action<int, int, int> P = (i, x, y) => { p[f * 202 + i * 2] = 240 + 100 * f + x; p[f * 202 + i * 2 + 1] = y; };
			// Every point starts at the face centre, so points not set below still have defined
			// values.
			for (int i = 0; i < 101; i++)
				P(i, 0, 320);
			P(1, -100, 300); P(17, 100, 300); P(30, 10, 300);
			P(89, -30, 400); P(93, 30, 400); P(87, 0, 400 + mouth);
			// A closed eye puts its upper point (41 or 55) at 310, level with the lower point at
			// 310; an open eye puts it at 290, 20 px above.
			P(41, -40, (eyes & 1) != 0 ? 310 : 290); P(49, -40, 310); P(95, -40, 300);
			P(55, 40, (eyes & 2) != 0 ? 310 : 290); P(59, 40, 310); P(96, 40, 300);
			o[f * 3] = yaw; o[f * 3 + 1] = 10; o[f * 3 + 2] = 20;
		}
		// The face rects are left as zeros.
		PhoneApp.SendFace(0, 480, 640, 0, count, p, new int[count * 4], o);
	}

	/// <summary>
	/// The mode decides which scene anchor the manager is moved under. Clone groups follow the face
	/// count each frame: with two faces there are two groups, one face drops group 1, zero faces
	/// drop every group, and one face again rebuilds group 0.
	/// </summary>
	[Theory, InlineData(Mgr.Mode.Mode2D, "FaceAnchor"), InlineData(Mgr.Mode.Mode3D, "NormalAnchor")]
	public void ManagerKeepsOneGroupOfClonesPerFace(Mgr.Mode mode, string anchor)
	{
		GameObject m = Mover("m", 30);
		mgr.mode = mode;
		Wake(m);
		Face(2);
		Step();
		Assert.Equal(anchor, mgr.transform.parent.name);
		// The template itself is switched off; only its clones show.
		Assert.False(m.activeSelf);
		Near(new Vector3(10, 20, 0), Clone("m", 0).position);
		// Face 1 is 100 px to the right, so its clone lands at x 110.
		Near(new Vector3(110, 20, 0), Clone("m", 1).position);
		Face(1);
		Step();
		Assert.NotNull(Clone("m", 0));
		Assert.Null(Clone("m", 1));
		Face(0);
		Step();
		Assert.Null(Clone("m", 0));
		Face(1);
		Step();
		Assert.NotNull(Clone("m", 0));
	}

	[Fact]
	public void GroupMovesItsMoversOnTheRequestedPoints()
	{
		// The group's four children ask for point 30 (by name), point 17, point -1 and point 30
		// again.
		GameObject t = Obj("t", null, typeof(Probe), typeof(ARFaceObjectGroup));
		GameObject byName = Obj("30", t, typeof(ARFaceObjectSimplerMoverByName)), simple = Obj("s", t, typeof(ARFaceObjectSimplerMover));
		simple.GetComponent<ARFaceObjectSimplerMover>().followPointNumber = 17;
		GameObject none = Mover("n", -1), twice = Mover("d", 30);
		t.GetComponent<ARFaceObjectGroup>().childs = new ARFaceObject[] { byName.GetComponent<ARFaceObject>(),
			simple.GetComponent<ARFaceObject>(), none.GetComponent<ARFaceObject>(), twice.GetComponent<ARFaceObject>() };
		Wake(t);
		Face(1);
		Step();
		// The requested list holds 17 and 30 once each: -1 is not requested and the duplicate 30
		// is merged.
		Assert.Equal(new[] { 17, 30 }, Probe.Seen[0].pointNumbers.OrderBy(n => n));
		Near(new Vector3(10, 20, 0), Clone("t").Find("30").position);
		// The simple mover follows point 17, which sits at (100, 20).
		Near(new Vector3(100, 20, 0), Clone("t").Find("s").position);
	}

	[Fact]
	public void MoverFreezesItsChosenAxesAtTheTemplatePose()
	{
		// All three share the same template pose. Mover a freezes nothing; b freezes x position, y
		// angle and z scale; c freezes y position plus everything.
		GameObject[] m = { Mover("a", 30), Mover("b", 30, Rule.PosX, Rule.EulerY, Rule.ScaleZ), Mover("c", 30, Rule.PosY, Rule.FreezeAll) };
		foreach (GameObject g in m)
		{
			g.transform.localPosition = new Vector3(1, 2, 3);
			g.transform.localRotation = Quaternion.Euler(40, 50, 60);
			g.transform.localScale = new Vector3(2, 3, 4);
		}
		Wake(m);
		Face(1);
		Step();
		// Each mover has a triple of position, euler angles and scale. Unfrozen a gets the point
		// (10, 20, 0), pitch 10, yaw 30 and roll 20 as (10, 30, 20), and the 200 px face width as
		// scale 200. b keeps its template x of 1, y angle of 50 and z scale of 4; c keeps the
		// whole template pose.
		Vector3[] pose = { new Vector3(10, 20, 0), new Vector3(10, 30, 20), new Vector3(200, 200, 200),
			new Vector3(1, 20, 0), new Vector3(10, 50, 20), new Vector3(200, 200, 4),
			new Vector3(1, 2, 3), new Vector3(40, 50, 60), new Vector3(2, 3, 4) };
		for (int i = 0; i < 3; i++)
		{
			Transform c = Clone(m[i].name);
			Near(pose[i * 3], c.position);
			Near(pose[i * 3 + 1], c.eulerAngles);
			Near(pose[i * 3 + 2], c.localScale);
		}
	}

	[Fact]
	public void MoverEasesOnlyTowardAStaleTarget()
	{
		Wake(Mover("m", 30));
		// Forty frames with no face come before the first face.
		Step(40);
		Face(1);
		EngineHost.Step(1 / 60f);
		// One 1/60 s frame after the face arrives, the clone has covered half the way to (10, 20,
		// 0).
		Near(new Vector3(5, 10, 0), Clone("m").position);
		EngineHost.Step(1 / 60f);
		// With no new face, the next frame moves on toward the same target: (5, 10, 0) × (2 −
		// 0.5/60) is about (9.96, 19.92, 0).
		Near(new Vector3(5, 10, 0) * (2 - 0.5f / 60), Clone("m").position);
		// Doubling the group's scale checks that the mover's result holds in world terms.
		Clone("m").parent.localScale = Vector3.one * 2;
		Face(1, yaw: 0);
		EngineHost.Step(1 / 15f);
		// A new face with yaw 0 and a 1/15 s frame land the clone on the point exactly, and its
		// world scale stays 200 despite the doubled parent.
		Near(new Vector3(10, 20, 0), Clone("m").position);
		Near(Vector3.one * 200, Clone("m").lossyScale);
	}

	[Fact]
	public void MouthTriggerFiresOncePerGestureAfterTheCooldown()
	{
		Wake(Trigger(Act.OpenMouth, Obj("s", null, typeof(Sink))).gameObject);
		// A bottom lip 40 px below the corners counts as an open mouth.
		Face(1, 40);
		Step(3);
		Assert.Single(Calls);
		// Holding the mouth open for 70 more frames does not fire again.
		Step(70);
		Assert.Single(Calls);
		Face(1);
		Step();
		// Closing and then reopening after those frames is a new gesture, and it fires.
		Face(1, 40);
		Step();
		Assert.Equal(2, Calls.Count);
		Face(1);
		Step();
		// This gesture comes right after the last firing, inside the cooldown, so the count stays
		// at 2.
		Face(1, 40);
		Step();
		Assert.Equal(2, Calls.Count);
	}

	/// <summary>
	/// A mouth 17 px down stays below the open threshold, while 30 px fires. The eyes value is
	/// Face's bitmask (1 left, 2 right, 3 both), and an eye action fires only when every eye it
	/// names is closed.
	/// </summary>
	[Theory]
	[InlineData(Act.OpenMouth, 17, 0, false)]
	[InlineData(Act.OpenMouth, 30, 0, true)]
	[InlineData(Act.CloseLeftEye, 5, 1, true)]
	[InlineData(Act.CloseLeftEye, 5, 2, false)]
	[InlineData(Act.CloseRightEye, 5, 2, true)]
	[InlineData(Act.CloseBothEyes, 5, 1, false)]
	[InlineData(Act.CloseBothEyes, 5, 3, true)]
	public void TriggerActionsHoldTheirThresholds(Act action, int mouth, int eyes, bool fires)
	{
		Wake(Trigger(action, Obj("s", null, typeof(Sink))).gameObject);
		Face(1, mouth, eyes);
		Step();
		Assert.Equal(fires ? 1 : 0, Calls.Count);
	}

	[Fact]
	public void RunnerResponseRunsEveryFrameItsEyesAreOpen()
	{
		GameObject t = Obj("t", null, typeof(ARFaceObjectRunnerResponseForAction));
		t.GetComponent<ARFaceObjectRunnerResponseForAction>().action = ARFaceObjectRunnerResponseForAction.ARFaceAction.OpenBothEyes;
		t.GetComponent<ARFaceObjectRunnerResponseForAction>().runnerGameObjects = new[] { Obj("s", t, typeof(Sink)) };
		Wake(t);
		Face(1);
		Step(3);
		Face(1, eyes: 1);
		Step(2);
		// Three open-eye frames give three Running calls; closing the left eye stops them.
		Assert.Equal(new[] { "R", "R", "R" }, Calls);
	}

	[Fact]
	public void BehaviourTriggerSendsTypedParamsAndPingpongs()
	{
		// Two BehaviourTriggers sit on one target, and CD 0 lets each of the three gestures below
		// fire.
		ARFaceObjectTriggerResponseForAction r = Trigger(Act.OpenMouth, Obj("b", null, typeof(BehaviourTrigger), typeof(BehaviourTrigger)));
		r.CD = 0;
		Sink s = Obj("s", r.gameObject, typeof(Sink)).GetComponent<Sink>();
		BehaviourTrigger[] b = r.triggerGameObjects[0].GetComponents<BehaviourTrigger>();
		b[0].behaviours = new Behaviour[] { s, s, s, s };
		b[0].playMethodName = new[] { "F", "I", "M", "N" };
		// Params are text parsed by playType: 1.5 as a float reaches F, 7 as an int reaches I, and
		// None calls N with no argument.
		b[0].playParam = new[] { "1.5", "7", "x", "" };
		b[0].playType = new[] { PT.Float, PT.Int, PT.String, PT.None };
		b[1].behaviours = new Behaviour[] { s };
		// Pingpong alternates between the play and stop lists on successive firings, giving on,
		// off, on.
		b[1].isPingpang = true;
		b[1].playMethodName = b[1].stopMethodName = new[] { "M" };
		b[1].playParam = new[] { "on" };
		b[1].stopParam = new[] { "off" };
		b[1].playType = b[1].stopType = new[] { PT.String };
		Wake(r.gameObject);
		for (int i = 0; i < 3; i++)
		{
			Face(1, 40);
			Step();
			Face(1);
			Step();
		}
		// Every firing sends all four of b[0]'s messages before b[1]'s single one.
		Assert.Equal("F1.5 I7 x N on F1.5 I7 x N off F1.5 I7 x N on", string.Join(" ", Calls));
	}

	[Fact]
	public void BehaviourRunnerPlaysOnceWhileRunningAndStopsOnce()
	{
		GameObject t = Obj("t", null, typeof(ARFaceObjectRunnerResponseForAction)), r = Obj("r", t, typeof(BehaviourRunner));
		t.GetComponent<ARFaceObjectRunnerResponseForAction>().runnerGameObjects = new[] { r };
		BehaviourRunner b = r.GetComponent<BehaviourRunner>();
		b.behaviours = new Behaviour[] { Obj("s", t, typeof(Sink)).GetComponent<Sink>() };
		b.playMethodName = b.stopMethodName = new[] { "M" };
		b.playParam = new[] { "play" };
		b.stopParam = new[] { "stop" };
		b.playType = b.stopType = new[] { BehaviourRunner.ParamType.String };
		Wake(t);
		// Each cycle is five frames with the mouth open, then three with it closed.
		for (int i = 0; i < 2; i++)
		{
			Face(1, 40);
			Step(5);
			Face(1);
			Step(3);
		}
		// Each stretch of running gives one play, and its end gives one stop, however many frames
		// each lasts.
		Assert.Equal("play stop play stop", string.Join(" ", Calls));
	}

	[Fact]
	public void TriggerCreatesIndependentObjectsTheManagerOwns()
	{
		GameObject c = Obj("c", null, typeof(IndependenceObjectCreatorOnTrigger)), io = Obj("io", c, typeof(IndependenceObject));
		IndependenceObjectCreatorOnTrigger creator = c.GetComponent<IndependenceObjectCreatorOnTrigger>();
		creator.originIndependenceObject = io.GetComponent<IndependenceObject>();
		creator.manager = mgr;
		// The creator's offset is where the copy appears in the world.
		c.transform.localPosition = new Vector3(0, 5, 0);
		Wake(Trigger(Act.OpenMouth, c).gameObject);
		Face(1, 40);
		Step();
		GameObject copy = GameObject.Find("io(Clone)");
		// The copy is created at the scene root, not under the face clone.
		Assert.Null(copy.transform.parent);
		Near(new Vector3(0, 5, 0), copy.transform.position);
		// The manager keeps the copy in its independence list.
		Assert.Equal(new[] { copy.GetComponent<IndependenceObject>() }, mgr.independenceObjectGroupList);
		Assert.False(io.activeSelf);
		Face(0);
		// Losing the face removes the face clone but leaves the copy.
		Step(2);
		Assert.Null(Clone("t"));
		// Unity's bool conversion of an object is false once the object is destroyed; Destroy
		// takes effect at the end of a frame, hence the steps.
		Assert.True(copy);
		UnityEngine.Object.Destroy(model);
		Step(2);
		Assert.False(copy);
	}

	[Fact]
	public void HeadTurnSequenceFiresTheTrigger()
	{
		ARFaceObjectTriggerResponseForAction r = Trigger(Act.SequenceDetermineAction, Obj("s", null, typeof(Sink)));
		SequenceDetermineAction seq = r.gameObject.AddComponent<SequenceDetermineAction>();
		// Yaw has to go below -20 and then above 20.
		seq.conditions = new[] { new Cond { o = Cond.Operator.LessThan, number = -20 }, new Cond { o = Cond.Operator.MoreThan, number = 20 } };
		foreach (Cond c in seq.conditions)
			c.xyz = Cond.XYZ.Y;
		r.sequenceDetermingAction = seq;
		Wake(r.gameObject);
		Face(1, yaw: 30);
		Step(3);
		Face(1, yaw: -30);
		Step(3);
		// A first yaw of 30 satisfies no pending condition; -30 then meets only the first.
		Assert.Empty(Calls);
		Face(1, yaw: 30);
		Step();
		// The turn back to 30 completes the sequence, which fires once.
		Assert.Single(Calls);
	}

	[Fact]
	public void SequenceNeedsItsConditionsInOrderWithinTheLifeTime()
	{
		SequenceDetermineAction seq = Add<SequenceDetermineAction>();
		seq.conditions = new[] { new Cond { xyz = Cond.XYZ.Y, o = Cond.Operator.LessThan, number = -20 }, new Cond { xyz = Cond.XYZ.Y, o = Cond.Operator.MoreThan, number = 20 } };
		// Feeds a pure yaw of y degrees straight to the sequence, which returns true only on the
		// update that completes it.
		Func<float, bool> turn = y => seq.Updata(Quaternion.Euler(0, y, 0));
		Assert.False(turn(30));
		Assert.False(turn(-30));
		Assert.True(turn(30));
		// The sequence starts over after completing, so another 30 on its own does not fire.
		Assert.False(turn(30));
		turn(-30);
		// Seventy frames after the first condition was met, its life time has run out, and 30 no
		// longer completes the sequence.
		Step(70);
		Assert.False(turn(30));
	}
}
