/*
 * Damages the player on contact, with a strength chosen by enemy level. It removes itself on
 * contact or once the player has passed it.
 */
using UnityEngine;

public class SceneProp : MonoBehaviour
{
	Transform myTF;
	public int[] attackWithLevels = new int[5];
	int curAttack;
	public bool isTriggerDead;
	public bool isAutoDead;
	public float autoDeadDistance;

	public Dead dead;

	bool isStarted;
	void Awake()
	{
		myTF = transform;
	}

	void OnEnable()
	{
		// isStarted skips the first OnEnable, which runs before Start; later re-enables refresh
		// the damage for the current level.
		if (isStarted)
		{
			SetInit();
		}
	}

	void Start()
	{
		isStarted = true;
		SetInit();
	}

	void SetInit()
	{
		// With the default five-entry array, level indices 0 to 4 are valid.
		curAttack = attackWithLevels[Data.self.curEnemyLevelI];
	}

	void Update()
	{
		if (isAutoDead && Player.self != null)
		{
			// Removal requires the player to be more than autoDeadDistance past on z and at most
			// 100 above, so a player lifted 1000 up for a flight does not trigger it.
			if (Player.self.myTF.position.z - myTF.position.z > autoDeadDistance && Player.self.myTF.position.y - myTF.position.y <= 100)
			{
				SetDead();
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			other.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
			if (isTriggerDead)
			{
				SetDead();
			}
		}
	}

	public void SetDead()
	{
		if (dead.EffectObj != null)
		{
			Data.self.objectPool.SetSpawn(dead.EffectObj, myTF.position, Quaternion.identity, null, true);
		}
		if (dead.AC != null)
		{
			Data.self.SetPlayEffectAC(dead.AC);
		}

		// Objects under a PoolSpawnSign are recycled and others are destroyed. When dead.TF is
		// set, it names the object to remove instead of this one.
		if(gameObject.GetComponentInParent<PoolSpawnSign>() == null)
		{
			Destroy(dead.TF == null ? gameObject : dead.TF.gameObject);
		}
		else
		{
			Pool.SetRecycleOrDestroy(dead.TF == null ? gameObject : dead.TF.gameObject);
		}
	}

	[System.Serializable]
	public class Dead
	{
		public GameObject EffectObj;
		public AudioClip AC;
		public Transform TF;
	}
}
