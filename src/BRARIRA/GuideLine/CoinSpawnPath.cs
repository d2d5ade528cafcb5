/*
 * Lays a coin trail. Once the first path point is within 50 units ahead of the player in z, a
 * child MovePoint travels the path and drops a pooled coin at its position every CoinSpawnCd
 * seconds; when the move completes, the mover is destroyed and this object is deactivated.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine{
public class CoinSpawnPath : Path
{

	Transform thisTF;
	public GameObject CoinObj;
	public float CoinSpawnCd;
	float curCoinSpawnTime;

	bool isCoinSpawning;

	Transform movePointTF;

	void Awake ()
	{
		thisTF = transform;
	}

	void Update ()
	{
		if (pathPointTFs.Length > 1 && Player.self != null) {
			Vector3 tempEndPointV3 = pathPointTFs [0].position;
			if (tempEndPointV3.z <= Player.self.myTF.position.z + 50) {
				if (movePointTF == null) {
					movePointTF = new GameObject ("MovePoint").transform;
					movePointTF.SetParent (thisTF);

					SetPathMove (movePointTF).OnComplete (() => {
						Destroy (movePointTF.gameObject);
						movePointTF = null;
						gameObject.SetActive (false);
					});
				} else {
					// curCoinSpawnTime starts at 0, so the first coin drops on the frame after the
					// mover is created.
					if (curCoinSpawnTime <= TimeMgr.time) {
						Data.self.objectPool.SetSpawn ( CoinObj, movePointTF.position, Quaternion.identity);
						curCoinSpawnTime = TimeMgr.time + CoinSpawnCd;
					}
					
					
				}
			}
		}
	}
}
}
