using UnityEngine;

/// <summary>
/// Wave progress of the attack modes on the game panel; levelUpRemindObj is the enemy level-up
/// notice.
/// </summary>
public class AttackModeProgress : MonoBehaviour
{
	public GameObject levelUpRemindObj;
}
