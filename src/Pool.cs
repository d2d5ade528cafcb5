using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pool: an inactive instance of the same prefab is reused before a new one is made.
/// Instances with no parent of their own live under the pool.
/// </summary>
public class Pool : MonoBehaviour
{
	Transform myTF;
	List<PoolSpawnSign> signs = new List<PoolSpawnSign> ();

	void Awake ()
	{
		myTF = transform;
	}

	public GameObject SetSpawn (GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return SetSpawn (prefab, position, rotation, null, true);
	}

	/// <summary>
	/// With isActive false the instance comes back inactive and has not been enabled yet, so the
	/// caller can set it up before activating it.
	/// </summary>
	public GameObject SetSpawn (GameObject prefab, Vector3 position, Quaternion rotation, Transform parentTF, bool isActive)
	{
		if (myTF == null) {
			myTF = transform;
		}
		GameObject obj = GetFreeInstance (prefab);
		if (obj == null) {
			// The copy is made from an inactive prefab so that it wakes only once it is in place.
			bool isPrefabActive = prefab.activeSelf;
			if (isPrefabActive) {
				prefab.SetActive (false);
			}
			obj = Instantiate (prefab, position, rotation);
			if (isPrefabActive) {
				prefab.SetActive (true);
			}
			PoolSpawnSign sign = obj.AddComponent<PoolSpawnSign> ();
			sign.pool = this;
			sign.prefab = prefab;
			signs.Add (sign);
		}
		Transform objTF = obj.transform;
		objTF.SetParent (parentTF != null ? parentTF : myTF, false);
		objTF.position = position;
		objTF.rotation = rotation;
		objTF.localScale = prefab.transform.localScale;
		obj.SetActive (isActive);
		return obj;
	}

	GameObject GetFreeInstance (GameObject prefab)
	{
		for (int i = signs.Count - 1; i >= 0; i--) {
			// Instances destroyed with their scene drop out of the pool.
			if (signs [i] == null) {
				signs.RemoveAt (i);
				continue;
			}
			if (signs [i].prefab == prefab && !signs [i].gameObject.activeSelf) {
				return signs [i].gameObject;
			}
		}
		return null;
	}

	void SetRecycle (GameObject obj)
	{
		obj.SetActive (false);
		obj.transform.SetParent (myTF, false);
	}

	/// <summary>
	/// Recycles every instance of this pool, so none is left in a scene that is about to unload.
	/// </summary>
	public void SetHideAll ()
	{
		for (int i = signs.Count - 1; i >= 0; i--) {
			if (signs [i] == null) {
				signs.RemoveAt (i);
			} else {
				SetRecycle (signs [i].gameObject);
			}
		}
	}

	/// <summary>
	/// An object spawned by a pool goes back to it; any other object is destroyed.
	/// </summary>
	public static void SetRecycleOrDestroy (GameObject obj)
	{
		PoolSpawnSign sign = obj.GetComponent<PoolSpawnSign> ();
		if (sign != null && sign.pool != null) {
			sign.pool.SetRecycle (obj);
		} else {
			Destroy (obj);
		}
	}
}
