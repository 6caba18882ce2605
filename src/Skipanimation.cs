using UnityEngine;
using RenderHeads.Media.AVProVideo;
public class Skipanimation : MonoBehaviour {
    public float skipTime;
    [SerializeField]
    MediaPlayer mediaPlayer;
    // Use this for initialization
    void Start() {


    }

    // Update is called once per frame
    void Update() {

        // Closes the video once skipTime is reached (in the frames up to 0.1 s past it), counted
        // from game start.
        if (Time.time >= skipTime && Time.time - skipTime < 0.1) {
            mediaPlayer.CloseVideo();
        }
        Debug.Log("-------" + Time.time);
    }
}
