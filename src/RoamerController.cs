/*
 * Picks random positions for roaming objects: absolute start positions from the Init limits, and
 * roam targets as offsets from this object, which Start moves to the main camera. When
 * ClosestDistance is positive, each axis is kept at least that far from zero. While this
 * controller is enabled, BehaviourController's move gestures are turned off; they are turned back
 * on when it is disabled.
 */
using UnityEngine;

public class RoamerController : MonoBehaviour {
    public float ClosestDistance = 0;
    public Vector3 InitLowerLimit;
    public Vector3 InitUpperLimit;
    public Vector3 RoamLowerLimit;
    public Vector3 RoamUpperLimit;

    public Vector3 CameraLowerLimit;
    public Vector3 CameraUpperLimit;

    public GameObject[] Roams;
    void Start() {
        // RequestRoamPos offsets from this transform, so roam targets centre on where the camera
        // stood at Start.
        transform.position = Camera.main.transform.position;
        if (Roams != null)
            InitAll();
    }

    void InitAll() {
        // Every entry of Roams must be assigned; each one gets its own independent start position.
        for (int i = 0; i < Roams.Length; i++) {
            Roams[i].transform.position = RequestInitPos();
        }
    }
    public Vector3 RequestInitPos() {
        // Each axis picks, with even odds, the negative span lower..-ClosestDistance or the
        // positive span ClosestDistance..upper. With ClosestDistance 2 and x limits -10 and 10, x
        // lands in -10..-2 or 2..10, never within 2 of zero.
        if (ClosestDistance > 0) {
            float rx = Random.Range(0f, 1f) > .5f ? Random.Range(InitLowerLimit.x, -ClosestDistance) : Random.Range(ClosestDistance, InitUpperLimit.x);
            float ry = Random.Range(0f, 1f) > .5f ? Random.Range(InitLowerLimit.y, -ClosestDistance) : Random.Range(ClosestDistance, InitUpperLimit.y);
            float rz = Random.Range(0f, 1f) > .5f ? Random.Range(InitLowerLimit.z, -ClosestDistance) : Random.Range(ClosestDistance, InitUpperLimit.z);
            return new Vector3(rx, ry, rz);
        } else {
            float rx = Random.Range(InitLowerLimit.x, InitUpperLimit.x);
            float ry = Random.Range(InitLowerLimit.y, InitUpperLimit.y);
            float rz = Random.Range(InitLowerLimit.z, InitUpperLimit.z);
            return new Vector3(rx, ry, rz);
        }

    }
    public Vector3 RequestRoamPos() {
        if (ClosestDistance > 0) {
            float rx = Random.Range(0f, 1f) > .5f ? Random.Range(RoamLowerLimit.x, -ClosestDistance) : Random.Range(ClosestDistance, RoamUpperLimit.x);
            float ry = Random.Range(0f, 1f) > .5f ? Random.Range(RoamLowerLimit.y, -ClosestDistance) : Random.Range(ClosestDistance, RoamUpperLimit.y);
            float rz = Random.Range(0f, 1f) > .5f ? Random.Range(RoamLowerLimit.z, -ClosestDistance) : Random.Range(ClosestDistance, RoamUpperLimit.z);
            // Roam targets are offsets from this object's position, while RequestInitPos returns
            // absolute positions.
            return transform.position + new Vector3(rx, ry, rz);
        } else {
            float rx = Random.Range(RoamLowerLimit.x, RoamUpperLimit.x);
            float ry = Random.Range(RoamLowerLimit.y, RoamUpperLimit.y);
            float rz = Random.Range(RoamLowerLimit.z, RoamUpperLimit.z);
            return transform.position + new Vector3(rx, ry, rz);
        }
    }
    void OnEnable() {
        if (BehaviourController.Instance != null)
            BehaviourController.Instance.DisableMoveGestures();
    }


    void OnDisable() {
        if (BehaviourController.Instance != null)
            BehaviourController.Instance.EnableMoveGestures();
    }

}
