/*
 * Debug overlay that shows one of gameObjectTurns at a time, advancing every 7 seconds or on each
 * Escape release. It also draws the FPS and two free-text fields, and quits the app after three
 * quick Escape releases. GetInstance creates the object on demand, and Awake records it as the
 * static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenDebuger : MonoBehaviour
{
	public GameObject[] gameObjectTurns;

	private static ScreenDebuger instance;
	private int currentIndex;
	private int escapeCount;
	private float deadTime;
	private float FPS;
	private float timeLeft = 7;

	[HideInInspector]
	public string infoLeft;
	[HideInInspector]
	public string infoRight;
	[HideInInspector]
	public string infoCenter;

	public static ScreenDebuger GetInstance ()
	{
		if (instance == null) {
			// Adding the component runs Awake at once, which sets instance before the return
			// below.
			new GameObject ("TestManager", new System.Type[]{ typeof(ScreenDebuger) });
		}
		return instance;
	}

	void Awake ()
	{

		instance = this;
		infoLeft = string.Empty;
		infoRight = string.Empty;
		infoCenter = string.Empty;
	}


	void Start(){
		Show ();
	}

	void Update ()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft < 0) {
			// Escape does not reset this timer, so a manual switch can be followed soon after by
			// an automatic one.
			timeLeft = 7;
			currentIndex++;
			Show ();
		}

		if(Input.GetKeyUp(KeyCode.Escape)){
			escapeCount++;
			// Each release opens a fresh 0.5 s window; a third release inside the chain makes
			// escapeCount 3 and quits.
			deadTime = 0.5f;
			if (gameObjectTurns != null&& gameObjectTurns.Length != 0){
				currentIndex++;
				Show ();
			}
		}

		if (escapeCount!=0){
			deadTime -= Time.deltaTime;
			if(deadTime<0){
				escapeCount = 0;
				deadTime = 0;
			}

			if(escapeCount>2){
				Application.Quit ();
			}
		}
		CaculateFPS ();
	}

	void Show(){
		if (gameObjectTurns != null&& gameObjectTurns.Length != 0) {
			// Indexes past the end wrap to 0, so currentIndex can keep growing between Show calls.
			if (currentIndex > gameObjectTurns.Length - 1) {
				currentIndex = 0;
			}

			for (int i = 0; i < gameObjectTurns.Length; i++) {
				if (i == currentIndex) {
					gameObjectTurns[i].SetActive (true);
				} else {
					gameObjectTurns[i].SetActive (false);
				}
			}
		}
	}

	void CaculateFPS ()
	{

		// Clamping deltaTime to 0.001–1 s keeps the instant rate between 1 and 1000 FPS, and the
		// 0.075 factor smooths it over many frames.
		float tFPS = 1.0f / Mathf.Clamp (Time.deltaTime, 0.001f, 1.0f);
		FPS = Mathf.Lerp (FPS, tFPS, 0.075f);
	}


	void OnGUI ()
	{
		// Three full-screen labels with different alignments put infoLeft, the FPS and infoRight
		// at the top left, centre and right.
		GUIStyle guiSTyleLeft = new GUIStyle ();
		guiSTyleLeft.alignment = TextAnchor.UpperLeft;
		guiSTyleLeft.fontSize = 30;
		guiSTyleLeft.fontStyle = FontStyle.Normal;
		guiSTyleLeft.normal.textColor = Color.white;
		GUI.Label (new Rect (0, 0, Screen.width, Screen.height), infoLeft, guiSTyleLeft);


		GUIStyle guiSTyleCenter = new GUIStyle ();
		guiSTyleCenter.alignment = TextAnchor.UpperCenter;
		guiSTyleCenter.fontSize = 30;
		guiSTyleCenter.fontStyle = FontStyle.Normal;
		guiSTyleCenter.normal.textColor = Color.white;
		GUI.Label (new Rect (0, 0, Screen.width, Screen.height), "FPS:" + FPS.ToString ("0") , guiSTyleCenter);


		GUIStyle guiSTyleRight = new GUIStyle ();
		guiSTyleRight.alignment = TextAnchor.UpperRight;
		guiSTyleRight.fontSize = 30;
		guiSTyleRight.fontStyle = FontStyle.Normal;
		guiSTyleRight.normal.textColor = Color.white;
		GUI.Label (new Rect (0, 0, Screen.width, Screen.height),   infoRight, guiSTyleRight);


	}


}
