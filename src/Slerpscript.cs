using UnityEngine;

/// <summary>
/// Plays Animator states by name; the names must match the controller's states exactly.
/// </summary>
public class Slerpscript : MonoBehaviour {

    public Animator animator;
    // Use this for initialization
    void Start() {

    }
    void idle() {
        animator.Play("idle");
    }
    void climb() {
        animator.Play("climb");
    }
    // Update is called once per frame
    void Update() {
    }



}
