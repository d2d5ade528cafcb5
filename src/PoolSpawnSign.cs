using UnityEngine;

/// <summary>
/// Added by Pool to each instance it makes: the pool it returns to and the prefab it copies.
/// </summary>
public class PoolSpawnSign : MonoBehaviour
{
	[System.NonSerialized]
	public Pool pool;
	[System.NonSerialized]
	public GameObject prefab;
}
