/*
 * Inspector data for enemy waves: for each wave, the prefabs with their counts and spawn position
 * types plus a delay to the next wave, and a boss wave index.
 */
using UnityEngine;
using KV.EditorTool;

public class EnemyWaveData : MonoBehaviour
{

	public Wave[] waves;

	public bool isBoss;
	/// <summary>
	/// Shown in the inspector only while isBoss is true.
	/// </summary>
	[VisibilityWithBool("isBoss", true)]
	public int bossWaveI;


	[System.Serializable]
	public class Wave
	{
		public Enemy[] enemys;
		
		public float nextWaveTime;

		public enum PositionType
		{

			RightDown,
			RightMiddle,
			RightUp,
			TopRight,
			/// <summary>
			/// The values 4 and 5 have no name.
			/// </summary>
			LeftUp = 6
		}

		[System.Serializable]
		public class Enemy
		{
			public GameObject prefab;
			public int num;
			public PositionType positionType;
		}
	}

}
