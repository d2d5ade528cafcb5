/*
 * Marks an enemy spawn spot and an optional initial velocity change.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
	[System.NonSerialized]
	public Transform ThisTF;
	public Vector3 ForceV3;
	void Awake()
	{
		ThisTF = transform;
	}
}
