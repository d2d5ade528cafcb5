/*
 * Shared enemy base holding the level index, the coin and diamond drops, and a timed effect
 * spawner that the bosses use for their death sequence.
 */
using UnityEngine;
using System.Collections;

public class Enemy : Biont
{
	protected int curLevelI;

	#region 掉落

	protected void SetSpawnRandomCoin (int coinNum)
	{
		// Adds 0 to 3 extra coins: a coinNum of 5 drops 5 to 8 coins.
		int num = coinNum + Random.Range (0, 4);
		for (int i = 0; i < num; i++) {
			int ran = Random.Range (0, 10);
			// Only draws of 8 or 9 out of 0 to 9 give gold, so about one coin in five is gold.
			if (ran > 7) {
				Data.self.objectPool.SetSpawn (Data.self.goldCoinObj, myTF.position + Vector3.up, myTF.rotation, null, true).GetComponent<Coin> ().CoinExplode ();
			} else {
				Data.self.objectPool.SetSpawn (Data.self.silverCoinObj, myTF.position + Vector3.up, myTF.rotation, null, true).GetComponent<Coin> ().CoinExplode ();

			}
		}
	}

	/// <summary>
	/// Sets the spawn random diamond.
	/// </summary>
	/// <param name="diamondNum">Number.</param>
	protected void SetSpawnRandomDiamond (int diamondNum)
	{
		int num = 0;
		// Infinite fights drop the exact count. Other modes add 0 to 2, and the result is stored
		// in tempDiamondNum.
		if (Data.self.curChapterMode == ChapterMode.InfiniteFight) {
			num = diamondNum;

		} else {
			num = diamondNum + Random.Range (0, 3);
		}
	
		Debug.Log ("掉落的钻石数量" + num);
		Data.self.tempDiamondNum = num;
		if (num != 0) {
			for (int i = 0; i < num; i++) {
				Data.self.objectPool.SetSpawn (Data.self.diamondObj, myTF.position + Vector3.up, myTF.rotation, null, true).GetComponent<Diamond> ().CoinExplode ();
			}
		}
	}

	#endregion

	#region Effect

	[System.Serializable]
	public class Effect
	{
		public GameObject Obj;
		public AudioClip AC;
		public int Num;
		public float Cd;
		public Transform spawnPointTF;
		public float spawnRange;
	}

	/// <summary>
	/// Spawns effect.Num objects with effect.Cd seconds between them but none before the first,
	/// then runs endAction. Num 3 with Cd 0.2 spawns at 0, 0.2 and 0.4 seconds. With a Num of 0,
	/// endAction runs on the first step.
	/// </summary>
	protected IEnumerator StartSpawnEffect (Effect effect, System.Action endAction = null)
	{
		for (int i = 0; i < effect.Num; i++) {
			if (i > 0) {
				yield return new WaitForSeconds (effect.Cd);
			}
			if (effect.spawnRange > 0) {
				// The random offset moves only along y and z, within plus or minus spawnRange.
				Data.self.objectPool.SetSpawn (effect.Obj, (effect.spawnPointTF != null ? effect.spawnPointTF.position : myTF.position) + new Vector3 (0, Random.Range (-effect.spawnRange, effect.spawnRange), Random.Range (-effect.spawnRange, effect.spawnRange)), Quaternion.identity, null, true);
			} else {
				Data.self.objectPool.SetSpawn (effect.Obj, (effect.spawnPointTF != null ? effect.spawnPointTF.position : myTF.position), Quaternion.identity, null, true);
			}
			if (effect.AC != null) {
				Data.self.SetPlayEffectAC (effect.AC);
			}
		}
		if (endAction != null) {
			endAction ();
		}
	}

	#endregion
}
