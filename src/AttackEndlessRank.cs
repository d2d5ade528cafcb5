using UnityEngine;

/// <summary>
/// The AI rivals of the endless ranking; each starts at its own converted wave count.
/// </summary>
public class AttackEndlessRank : MonoBehaviour
{
	[System.Serializable]
	public class AIData
	{
		public int initConvetWaveNum;
	}

	public AIData[] aiDatas;
}
