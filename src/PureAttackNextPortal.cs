/*
 * On player contact, plays the hole effect at the end point, advances the saved pure attack
 * progress, loads the next scene, and recycles rootNode 2 s later.
 */
using UnityEngine;
using System.Collections;

public class PureAttackNextPortal : MonoBehaviour
{
	Transform thisTF;
	public GameObject holeEffectObj;
	public Transform startPointTF;
	public Transform endPointTF;

	public GameObject rootNode;

	void Awake()
	{
		thisTF = transform;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			StartCoroutine(LeaveCurScene());
		}
	}

	IEnumerator LeaveCurScene()
	{
		Data.self.objectPool.SetSpawn(holeEffectObj, endPointTF.position, Quaternion.identity, null, true);

		Data.self.savePureAttackProgress++;
		// The scene index wraps over 8, so progress 9 loads index 1; the full progress count is
		// also passed.
		ChapterMgr.self.SetLoadPureAttackScene(Data.self.savePureAttackProgress % 8, false, Data.self.savePureAttackProgress, 0);
		yield return new WaitForSeconds(2);

		Pool.SetRecycleOrDestroy(rootNode);
	}
}
