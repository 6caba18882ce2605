/*
 * Makes this object's Button play the MediaPlayer found at Video/MediaPlayer under its
 * grandparent, looked up once in Start.
 */
using UnityEngine;

using RenderHeads.Media.AVProVideo;
public class VideoButtonControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Transform grandparent = transform.parent.parent;




		MediaPlayer mp = grandparent.FindChild("Video/MediaPlayer").GetComponent<MediaPlayer>();
		


		transform.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (delegate {
            mp.Play();

		});
	}
	
}
