/*
 * Moves the parent Biont every frame along speedV3 per second in its local axes, scaled by
 * TimeMgr.deltaTime.
 */
using UnityEngine;

public class NormalMove : MonoBehaviour
{
	[System.NonSerialized]
	public Biont parentBiont;
	public Vector3 speedV3;
	
	void Awake()
	{
		parentBiont = GetComponentInParent<Biont>();
	}

	void Update ()
	{
		parentBiont.myTF.Translate(speedV3 * TimeMgr.deltaTime);
	}
}
