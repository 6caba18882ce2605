/*
 * Moves the object toward a point Offset.z units in front of the camera's screen centre. When a
 * touch is released, the Projectile flies to the touched point, the Explosion shows there for
 * ExplosiveTime seconds, and then the projectile and idle sound are restored. A new touch switches
 * from the idle sound to the fly sound. The casting flag allows only one cast at a time, and the
 * coroutine runs on MovementEffects Timing under the "Asset" tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class FireBall : MonoBehaviour 
{
    Camera mainCam;

    public Transform Projectile;
    public Transform Explosion;
    public Transform Fire;

    public AudioSource idle;
    public AudioSource fly;
    public AudioSource explode;

    public Vector3 Offset;
    public float LerpSpeed;
    public float FlySpeed;
    public float ExplosiveTime;

    Vector3 camPos
    {
        // Only Offset.z is used. Screen.width / 2 is integer division, so an odd width drops half
        // a pixel.
        get { return mainCam.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)).GetPoint(Offset.z); }
    }

    bool casting;

	void Awake () 
	{
	
	}

	void Start () 
	{
        mainCam = Camera.main;
        Explosion.gameObject.SetActive(false);
        idle.Play();
	}
	
	void Update () 
	{
        // Lerping by deltaTime * LerpSpeed smooths the motion exponentially; with LerpSpeed 5 at
        // 60 fps, each frame closes about 8% of the remaining gap.
        transform.position = Vector3.Lerp(transform.position, camPos, Time.deltaTime * LerpSpeed);

        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            CastSpell(Input.touches[0].position);
        }             
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            fly.Play();
            idle.Stop(); 
        } 
	}

    void CastSpell(Vector2 screenPos)
    {
        if (casting)
            return;

        casting = true;

        // The touched point is fixed at 10 units along the touch ray, whatever lies there.
        Vector3 touchPos = mainCam.ScreenPointToRay(screenPos).GetPoint(10.0f);
        Timing.RunCoroutine(CastCoroutine(touchPos),"Asset");               
    }

    IEnumerator<float> CastCoroutine(Vector3 targetPos)
    {
        Transform projectileInstance = Projectile;
        projectileInstance.gameObject.SetActive(true);

        float startTime = Time.time;
        // Lerping from the current position slows down near the target, so the 0.5 threshold is
        // what ends this loop.
        while (Vector3.Distance(projectileInstance.position, targetPos) >= 0.5f)
        {
            Fire.gameObject.SetActive(false);
            projectileInstance.position = Vector3.Lerp(projectileInstance.position, targetPos, Time.deltaTime * FlySpeed);
            yield return 0f;
        }

        Transform explosionInstance = Explosion;
        explosionInstance.gameObject.SetActive(true);
        explode.Play();

        projectileInstance.gameObject.SetActive(false);

        // With worldPositionStays false the local pose is kept, and the world position is set on
        // the next line. Being parented here, the explosion moves with this object while it plays.
        explosionInstance.SetParent(transform, false);
        explosionInstance.position = targetPos;
        startTime = Time.time;
        while (Time.time - startTime <= ExplosiveTime)
        {
            yield return 0f;
        }
        explosionInstance.gameObject.SetActive(false);

        projectileInstance.position = transform.position;
        projectileInstance.gameObject.SetActive(true);
        Fire.gameObject.SetActive(true);
        idle.Play();
        casting = false;
    }


}
