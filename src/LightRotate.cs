/*
 * Gives the object a random whole-degree yaw once at start.
 */
using UnityEngine;
using DG.Tweening;

public class LightRotate : MonoBehaviour
{

    void Start()
    {
        // The int overload excludes 360, so r is 0 to 359.
        float r = UnityEngine.Random.Range(0, 360);
        transform.eulerAngles = new Vector3(0.0f, r, 0.0f);
    }

    void Update()
    {

    }

}
