/*
 * Checks the face components against faces fed as the phone app feeds them, through
 * PhoneApp.SendFace, or raised by the head simulator's keys, then steps frames and compares
 * transforms and active flags. Pts builds one 101-point face in a 640x480 frame, Face and NoFace
 * send it or an empty frame, and Inactive creates objects switched off so their fields are set
 * before activation runs their callbacks. Positions are checked from the frame centre with y up,
 * so point (400, 100) lands at (80, 140).
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Face components: faces fed as the phone app feeds them, or the head simulator's keys.</summary>
public class FaceComponentTests : EngineTest
{
	/// <summary>
	/// Counts Trigger calls in a static field so the test can read the total; the test that uses it
	/// resets it first.
	/// </summary>
	public class Hits : MonoBehaviour, ARFaceObjectTriggerResponseForAction.ITrigger
	{
		public static int n;
		public void Trigger() { n++; }
	}

	// One face in a 640x480 frame: every point at the centre but for (index, x, y) triples.
	static int[] Pts(params int[] ixy)
	{
		// Pts(98, 400, 100) sets p[196] = 400 and p[197] = 100, leaving every other point at (320,
		// 240).
		int[] p = new int[202];
		for (int i = 0; i < 202; i++)
			p[i] = i % 2 == 0 ? 320 : 240;
		for (int i = 0; i < ixy.Length; i += 3)
		{
			p[ixy[i] * 2] = ixy[i + 1];
			p[ixy[i] * 2 + 1] = ixy[i + 2];
		}
		return p;
	}

	/// <summary>
	/// Sizes the per-face arrays by count, four ints and three floats a face, and puts the pitch in
	/// all three floats.
	/// </summary>
	static void Face(int[] pts, int degree = 0, int mirror = 0, float pitch = 0, int count = 1)
	{
		PhoneApp.SendFace(degree, 640, 480, mirror, count, pts, new int[count * 4], Enumerable.Repeat(pitch, count * 3).ToArray());
	}

	static void NoFace() { PhoneApp.SendFace(0, 640, 480, 0, 0, new int[0], new int[0], new float[0]); }

	/// <summary>
	/// SetParent with false keeps the local pose, so the new object sits at its parent's origin.
	/// </summary>
	static GameObject Inactive(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		return go;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + " got " + actual);
	}

	/// <summary>
	/// Holds the key for one step and releases it for the next, so both the held frame and the
	/// release frame are seen.
	/// </summary>
	static void Key(KeyCode key) { EngineHost.SetKey(key, true); Step(); EngineHost.SetKey(key, false); Step(); }

	[Fact]
	public void HeadSimulatorKeysAddHeadsOpenTheMouthAndRemoveTheFirst()
	{
		// The head's Point child is one unit up from Heads at (2, 1, 0), so the object placed on
		// the first simulated head is expected at (2, 2, 0); D drops the first head and leaves the
		// second with its point.
		BuildApp();
		Hits.n = 0;
		GameObject heads = new GameObject("Heads");
		heads.transform.position = new Vector3(2, 1, 0);
		GameObject head = new GameObject("Head", typeof(MeshRenderer));
		head.transform.SetParent(heads.transform, false);
		new GameObject("Point").transform.SetParent(head.transform, false);
		head.transform.GetChild(0).localPosition = Vector3.up;
		GameObject sim = Inactive("Simulator");
		ARHeadSimulator simulator = sim.AddComponent<ARHeadSimulator>();
		simulator.originHead = head;
		GameObject deco = Inactive("Deco");
		deco.AddComponent<ARFaceObjectMover>().followPointNumber = 98;
		deco.AddComponent<ARFaceObjectTriggerResponseForAction>().triggerGameObjects = new[] { deco };
		deco.AddComponent<Hits>();
		GameObject mgr = Inactive("Manager");
		mgr.AddComponent<ARFaceObjectsManager>().objectsNeedBeCloned = new[] { deco };
		sim.SetActive(true);
		mgr.SetActive(true);
		Face(Pts());
		Step();
		Transform anchor = FaceARUtil.FaceAnchor.transform.GetChild(0);
		Assert.False(head.activeSelf);
		Assert.Equal(0, anchor.childCount);
		Key(KeyCode.A);
		Key(KeyCode.A);
		Assert.Equal(2, simulator.headList.Count);
		Assert.Equal(2, anchor.childCount);
		Near(new Vector3(2, 2, 0), anchor.GetChild(0).GetChild(0).position);
		EngineHost.SetKey(KeyCode.Space, true);
		Step(3);
		Assert.Equal(2, Hits.n);
		EngineHost.SetKey(KeyCode.Space, false);
		GameObject second = simulator.headList[1];
		Key(KeyCode.D);
		Assert.Same(second, simulator.headList.Single());
		Assert.Same(second.transform.GetChild(0), simulator.thePointList.Single());
		Step();
		Assert.Equal(1, anchor.childCount);
		Assert.Single(heads.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
	}

	[Fact]
	public void FaceDetectManagerPlacesItsHeadTopThroughTheNativeCallback()
	{
		// Points 1 and 17 span 475 - 160 = 315, which sets the expected scale, and point 98 at
		// (400, 100) gives (80, 140); x at 999999 is the state with no face, both before the first
		// and after the last.
		BuildApp();
		GameObject top = new GameObject("HeadTop");
		GameObject go = Inactive("FaceDetectManager");
		go.AddComponent<FaceDetectManager>()._headTopAnchor = top;
		go.SetActive(true);
		Step();
		Assert.Equal("headtop_emo_chibang(Clone)", top.transform.GetChild(0).name);
		Assert.Equal(999999, top.transform.localPosition.x);
		Face(Pts(1, 160, 240, 17, 475, 240, 98, 400, 100), pitch: 10);
		Step();
		Near(new Vector3(80, 140, 0), top.transform.localPosition);
		Near(Vector3.one * (315 / 314.9571f), top.transform.localScale);
		Assert.True(Quaternion.Angle(Quaternion.Euler(28, -10, -190), top.transform.localRotation) < 0.01f);
		NoFace();
		Step();
		Assert.Equal(999999, top.transform.localPosition.x);
	}

	[Fact]
	public void BaseHeadCtrlPutsAHeadOnEachFaceAndScalesItsParticles()
	{
		// Of the two faces, 96 and 48 wide from point 1 to point 17, the original head ends at
		// scale 1.6 and a clone under NormalAnchor at 1.0; each one's particle settings and live
		// particles follow its own scale.
		BuildApp();
		PhoneApp.SendFrame(64, 480);
		GameObject head = new GameObject("Head");
		head.transform.SetParent(FaceARUtil.NormalAnchor.transform, false);
		ParticleSystem ps = new GameObject("Sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		ps.transform.SetParent(head.transform, false);
		ps.SetParticles(new ParticleSystem.Particle[3], 3);
		GameObject ctrl = Inactive("BaseHeadCtrl");
		ctrl.AddComponent<BaseHeadCtrl>()._GameObj = head;
		ctrl.SetActive(true);
		Step();
		Assert.False(head.activeSelf);
		int[] two = Pts(1, 272, 240, 17, 368, 240, 98, 320, 240).Concat(Pts(1, 100, 240, 17, 148, 240, 98, 368, 240)).ToArray();
		Face(two, count: 2);
		Step();
		Assert.True(head.activeSelf);
		Transform clone = FaceARUtil.NormalAnchor.transform.GetChild(1);
		Near(Vector3.one * 1.6f, head.transform.localScale);
		Near(Vector3.one * 1.0f, clone.localScale);
		Near(new Vector3(0.6f, 0, 0), clone.localPosition);
		Assert.Equal(1.6f, ps.startSize, 3);
		Assert.Equal(8f, ps.startSpeed, 3);
		Assert.Equal(1.6f, ps.shape.radius, 3);
		ParticleSystem.Particle[] live = new ParticleSystem.Particle[3];
		ps.GetParticles(live);
		Assert.Equal(1.6f, live[2].size, 3);
		Assert.Equal(1.0f, clone.GetComponentInChildren<ParticleSystem>().startSize, 3);
		// Without count only the first face is sent though the array holds two, so the clone
		// hides.
		Face(two);
		Step();
		Assert.False(clone.gameObject.activeSelf);
		NoFace();
		Step();
		Assert.False(head.activeSelf);
	}

	// The face object follows the face; eyes and mouth show while the mouth is open.
	GameObject[] Drabetix()
	{
		// The child named 87 is expected at face point 87's position, which MouthFace moves with
		// the mouth height.
		BuildApp();
		GameObject face = new GameObject("Face");
		new GameObject("87").transform.SetParent(face.transform, false);
		GameObject go = Inactive("DrabetixFace");
		DrabetixFace d = go.AddComponent<DrabetixFace>();
		d._faceObj = face;
		d._eyeLeft = new GameObject("EyeL");
		d._eyeRight = new GameObject("EyeR");
		d._mouth = new GameObject("Mouth");
		go.SetActive(true);
		Step();
		return new[] { face, d._mouth, d._eyeLeft };
	}

	/// <summary>
	/// A face 100 wide from point 1 to point 17, with points 89 and 93 at y 300 and point 87 height
	/// below them.
	/// </summary>
	static int[] MouthFace(int height)
	{
		return Pts(1, 270, 240, 17, 370, 240, 89, 300, 300, 93, 340, 300, 87, 320, 300 + height, 98, 320, 200);
	}

	[Fact]
	public void DrabetixFaceFollowsTheFaceAndShowsTheMouthWhenOpen()
	{
		GameObject[] o = Drabetix();
		Assert.False(o[0].activeSelf);
		Assert.Same(FaceARUtil.NormalAnchor.transform, o[1].transform.parent);
		// (0, 40, 0) matches point 98 at y 240 - 200 = 40, and child 87 at -90 matches point 87 at
		// y 300 + 30, since 240 - 330 = -90.
		Face(MouthFace(30));
		Step();
		Assert.True(o[0].activeSelf && o[1].activeSelf && o[2].activeSelf);
		Near(new Vector3(0, 40, 0), o[0].transform.position);
		Near(new Vector3(0, -90, 0), o[0].transform.GetChild(0).position);
		Near(new Vector3(0, -36, 0), o[1].transform.localPosition);
		Face(MouthFace(5));
		Step();
		Assert.False(o[1].activeSelf || o[2].activeSelf);
		NoFace();
		Step();
		Assert.False(o[0].activeSelf);
	}

	[Theory]
	[InlineData(14, 0, false)]
	[InlineData(16, 0, true)]
	[InlineData(14, 30, true)]
	public void MouthOpensAboveAShareOfTheFaceWidthPitchCompensated(int height, float pitch, bool open)
	{
		// For this 100-wide face the open threshold at zero pitch lies between 14 and 16, and
		// pitch 30 makes 14 count as open.
		GameObject[] o = Drabetix();
		PhoneApp.SendFrame(64, 480);
		Face(MouthFace(height), pitch: pitch);
		Step();
		Assert.Equal(open, o[1].activeSelf);
	}

	[Fact]
	public void EMoChiBangJumpsToTheFaceThenEasesAndHidesWithoutOne()
	{
		// Position jumps to the first face at (80, 140) while scale only goes halfway from 1 to
		// its target; the next face moves point 98 to x 420, a target of x 100, and the position
		// also goes halfway, to 90.
		BuildApp();
		Transform t = Add<EMoChiBang>().transform;
		Step();
		Assert.Equal(999999, t.localPosition.x);
		Face(Pts(1, 160, 240, 17, 475, 240, 98, 400, 100));
		Step();
		Near(new Vector3(80, 140, 0), t.localPosition);
		Near(Vector3.one * (1 + 315 / 314.9571f) / 2, t.localScale);
		Face(Pts(1, 160, 240, 17, 475, 240, 98, 420, 100));
		Step();
		Near(new Vector3(90, 140, 0), t.localPosition);
		NoFace();
		Step();
		Assert.Equal(999999, t.localPosition.x);
	}

	// Point (400, 100) of a 640x480 frame is (80, 140) from the centre, y up; rotation and mirroring undone.
	[Theory]
	[InlineData(90, 0, -140, 80)]
	[InlineData(180, 0, -80, -140)]
	[InlineData(270, 0, 140, -80)]
	[InlineData(0, 1, -80, 140)]
	[InlineData(90, 1, 140, 80)]
	public void FacePointsUndoTheFrameRotationAndMirroring(int degree, int mirror, float x, float y)
	{
		// With degree 90, point (80, 140) comes out at (-140, 80), and mirror 1 at degree 0
		// negates x to (-80, 140); EMoChiBang and the FaceDetectManager anchor must agree.
		BuildApp();
		Transform t = Add<EMoChiBang>().transform;
		GameObject top = new GameObject("HeadTop");
		GameObject go = Inactive("FaceDetectManager");
		go.AddComponent<FaceDetectManager>()._headTopAnchor = top;
		go.SetActive(true);
		Step();
		Face(Pts(98, 400, 100), degree, mirror);
		Step();
		Near(new Vector3(x, y, 0), t.localPosition);
		Near(new Vector3(x, y, 0), top.transform.localPosition);
	}

	[Fact]
	public void MaoziEffectPutsTheHatUnderItsAnchor()
	{
		BuildApp();
		// Constructing the effect is enough to put the maozi clone under the anchor; no step runs.
		new AssemblyCSharp.MaoziEffect(FaceARUtil.FaceAnchor);
		Assert.Equal("maozi(Clone)", FaceARUtil.FaceAnchor.transform.GetChild(0).name);
	}

	[Fact]
	public void FaceARUtilSizesThePreviewToTheScreenAndSharesItsAnchors()
	{
		// The preview is 10 high and as wide as the screen's aspect allows: 10 * 1080 / 1920 =
		// 5.625.
		EngineHost.SetScreen(1080, 1920);
		BuildApp();
		GameObject util = GameObject.Find("FaceARUtil");
		Assert.Equal(new Vector2(5.625f, 10), util.GetComponent<RectTransform>().sizeDelta);
		Assert.Same(util.transform.Find("FaceAnchor").gameObject, FaceARUtil.FaceAnchor);
		Assert.Same(util.transform.Find("NormalAnchor").gameObject, FaceARUtil.NormalAnchor);
		PhoneApp.SendFrame(64, 40);
		Assert.Equal(0.25f, VideoRender.mAspectScaleRate);
	}

	[Fact]
	public void AutoPointMoversPlaceThemselvesFromTheirPoints()
	{
		// The average of the three points is (1, 1); the three-point mover gives p0 + 0.25 (p1 -
		// p0) + 1 (p2 - p0) = (1.5, 3); the extend mover lands one unit from p2 at (1, 3), at a
		// right angle to p0 to p1; an empty point list leaves the average where it was.
		Point[] p = new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 3, 0) }.Select(v =>
		{
			Point pt = Add<Point>();
			pt.transform.position = v;
			return pt;
		}).ToArray();
		AutoPointMoverAverage avg = Add<AutoPointMoverAverage>();
		avg.pointsNeedToCaculateAverage = p;
		AutoPointMoverTwoPointCoordinate two = Add<AutoPointMoverTwoPointCoordinate>();
		two.point1 = p[0]; two.point2 = p[1]; two.pos = new Vector2(0.5f, 1);
		AutoPointMoverThreePointCoordinate three = Add<AutoPointMoverThreePointCoordinate>();
		three.point1 = p[0]; three.point2 = p[1]; three.point3 = p[2]; three.pos = new Vector2(0.25f, 1);
		AutoPointMoverTwoPointExtend ext = Add<AutoPointMoverTwoPointExtend>();
		ext.directionReferenceFromPoint = p[0]; ext.directionReferenceToPoint = p[1]; ext.realStartPoint = p[2]; ext.rotateAngle = 90;
		Step();
		Near(new Vector3(1, 1, 0), avg.transform.position);
		Near(new Vector3(2, 2, 0), two.transform.position);
		Near(new Vector3(1.5f, 3, 0), three.transform.position);
		Near(new Vector3(1, 4, 0), ext.transform.position);
		avg.pointsNeedToCaculateAverage = new Point[0];
		Step();
		Near(new Vector3(1, 1, 0), avg.transform.position);
	}
}
