/*
 * Start caches the distance from this object to centerTF in r; Update does nothing, so the object
 * does not move on its own.
 */
using UnityEngine;

public class EnemyMove3 : MonoBehaviour {
    public Transform centerTF;
    public Transform tf;
    public float formAngle;
    public float toAngle;
    public float during;

    float curDuring;
    public float speed;
    float r;
    float w;
    float x;
    float y;
    float z;

    void Start () {
        r = Vector3.Distance(transform.position, centerTF.position);
    }
	
	// Update is called once per frame
	void Update () {
       
    }
}
