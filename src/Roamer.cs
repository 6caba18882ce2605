using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
public class Roamer : MonoBehaviour {
    public RoamerController Controller;
    public bool LookAtCamera = true;
    public bool LookAtTarget = false;
    public float WalkSpeed = .5f, DashSpeed = 5f, DashDuration = 1f;
    bool dashing = false;
    int moves = 0;
    /// <summary>
    /// DashSpeed applies only while DashingCoroutine runs, that is, for DashDuration seconds after
    /// a touch.
    /// </summary>
    public float CurrentSpeed { get { return dashing ? DashSpeed : WalkSpeed; } }
    // Use this for initialization

    public void Init() {
        MoveToPosition(Controller.RequestRoamPos());
    }
    public void OnMouseTouch() {
        // Touches during a dash are ignored, so a dash cannot be restarted or extended.
        if (dashing)
            return;
        StopAllCoroutines();
        MoveToPosition(Controller.RequestRoamPos());

        // Both coroutines run on MEC under the "Asset" tag, so killing that tag stops movement and
        // dashing together.
        Timing.RunCoroutine(DashingCoroutine(), "Asset");

    }
    public void MoveToPosition(Vector3 Position) {
        Timing.RunCoroutine(MoveToPostion(Position, ++moves), "Asset");
    }

    IEnumerator<float> DashingCoroutine() {
        dashing = true;
        yield return Timing.WaitForSeconds(DashDuration);
        dashing = false;
    }

    /// <summary>
    /// Translates along its own forward axis rather than toward Position. Once it is within 0.2
    /// units, it waits 0.3 to 1 s and requests the next target, so roaming repeats. Only the newest
    /// move goes on: an older one leaves and requests no next target.
    /// </summary>
    IEnumerator<float> MoveToPostion(Vector3 Position, int move) {
        while (Vector3.Distance(Position, transform.position) >= .2f) {
            if (move != moves)
                yield break;
            Debug.DrawLine(transform.position, Position);
            transform.Translate(Vector3.forward * CurrentSpeed * Time.deltaTime);
            if (LookAtCamera)
                transform.LookAt(Camera.main.transform.position+new Vector3(-5,0,0));

            if (LookAtTarget)
                transform.LookAt(Position);
            yield return 0;
        }

        yield return Timing.WaitForSeconds(Random.Range(.3f, 1f));
        if (move == moves)
            MoveToPosition(Controller.RequestRoamPos());
    }
}
