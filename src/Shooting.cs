/*
 * Fires repeatedly while held: shoot() sets isShooting and pressUp() clears it, and Update calls
 * fire at most every 0.1 s in between. Each shot plays this object's AudioSource and casts a ray
 * from the main camera. A hit object is cloned at a random position within Min..Max, parented
 * here, and destroyed, with psystem[1] and sound played. psystem needs at least two entries.
 */
using UnityEngine;

public class Shooting : MonoBehaviour {

    public ParticleSystem[] psystem;

    public AudioSource sound;
    public Vector3 Max;
    public Vector3 Min;

    private bool isShooting = false;

    private float startTime;

    private bool Onlyone = true;


    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (isShooting) {
            // Fires on the first frame more than 0.1 s after the last shot.
            if (Time.time - startTime > 0.1f) {
                fire();
                startTime = Time.time;
            }
        }
    }


    void fire() {
        // psystem[0] starts once per press; pressUp stops it and rearms this flag.
        if (Onlyone == true) {
            psystem[0].Play();
            Onlyone = false;
        }
        GetComponent<AudioSource>().Play();
        RaycastHit hit;
        // Ray through the viewport point at half the width and 65% of the height.
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.65f, 0));

        if (Physics.Raycast(ray, out hit)) {

            print("--------There is something in front of the object!" + hit.transform.name);

            GameObject prefab = hit.transform.gameObject;
            // The clone keeps its world spawn position from InitPos after it is parented here.
            GameObject clone = Instantiate(prefab, InitPos(), Quaternion.identity) as GameObject;

            clone.transform.parent = transform;

            Destroy(hit.transform.gameObject);
            psystem[1].Play();
            sound.Play();

        }

        Debug.DrawLine(ray.origin, hit.point, Color.red);

    }

    public void shoot() {

        isShooting = true;
    }

    public void pressUp() {
        psystem[0].Stop();
        isShooting = false;
        Onlyone = true;
    }

    public Vector3 InitPos() {
        float rx = Random.Range(Min.x, Max.x);
        float ry = Random.Range(Min.y, Max.y);
        float rz = Random.Range(Min.z, Max.z);
        return new Vector3(rx, ry, rz);
    }

}
