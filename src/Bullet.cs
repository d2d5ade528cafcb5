/*
 * Base for projectiles that picks which layer mask to hit from the shooter's side.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	protected Transform thisTF;
	public SelfType selfType;
	public enum SelfType
	{
		Player,
		Enemy,
		Pet,
	}
	protected LayerMask attackTargetLayer;

	protected void SetCheckTargetLayerMask()
	{
		// Player and pet shots hit enemies, and enemy shots hit the player. attackTargetLayer
		// stays unset until this method runs.
		if (selfType == SelfType.Player || selfType == SelfType.Pet)
		{
			attackTargetLayer = Data.self.enemyLayerMask;
		}
		else if (selfType == SelfType.Enemy)
		{
			attackTargetLayer = Data.self.playerLayerMask;
		}
	}
}
