/*
 * Moves a projectile forward at Speed while a scene-layer raycast finds something within 100 units
 * ahead. Once within 1 unit of the hit, it spawns distroyEffect at the hit point. Two seconds
 * later it spawns destroyEffect at the same point and destroys itself; each spawned effect is
 * removed after 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class EffectMove : MonoBehaviour
{
    public GameObject distroyEffect;
    public GameObject destroyEffect;
    public float Speed = 10f;

    private bool isDestroy = false;
    private Vector3 creatPoint;

    void Start()
    {
    }

    void OnEnable()
    {

    }

    void Update()
    {
        if (isDestroy)
        {
            return;
        }

        RaycastHit hitInfo;
        // When nothing on the scene layer lies within 100 units ahead, the projectile does not
        // move that frame.
        if (Physics.Raycast(this.transform.position, this.transform.forward, out hitInfo, 100f, Data.self.sceneLayerMask))
        {
            if (Vector3.Distance(this.transform.position, hitInfo.point) <= 1)
            {
                creatPoint = hitInfo.point;
                GameObject go = Instantiate(distroyEffect, creatPoint, Quaternion.identity);
                Destroy(go, 2f);
                StartCoroutine(destroySelf());

                // Stops further raycasts and spawns during the 2-second wait before the object is
                // destroyed.
                isDestroy = true;
            }
            else
            {
                this.transform.Translate(Vector3.forward * Speed * TimeMgr.deltaTime);
            }
        }
    }

    IEnumerator destroySelf()
    {
        yield return new WaitForSeconds(2f);
        GameObject go = Instantiate(destroyEffect, creatPoint, Quaternion.identity);
        Destroy(go, 2f);
        Destroy(this.gameObject);
    }

}
