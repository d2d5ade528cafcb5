using UnityEngine;

/// <summary>
/// Base of every living thing in a chapter: the player, enemies, pets and boss parts.
/// </summary>
public class Biont : MonoBehaviour
{
	[System.NonSerialized]
	public Transform myTF;
	[System.NonSerialized]
	public Animator myAnimator;
	[System.NonSerialized]
	public AnimatorStateInfo curAnimatorStateInfo;
	[System.NonSerialized]
	public Vector3 bodyCenterV3;
	[System.NonSerialized]
	public bool isDead;
	public Transform shadowTF;

	/// <summary>
	/// Puts the shadow on the scenery straight below; with no ground within 100 it stays where it
	/// was.
	/// </summary>
	protected void SetShadow ()
	{
		if (shadowTF == null) {
			return;
		}
		RaycastHit hit;
		if (Physics.Raycast (myTF.position + Vector3.up * 0.5f, -Vector3.up, out hit, 100, Data.self.sceneLayerMask)) {
			shadowTF.position = hit.point;
		}
	}

	// A two-argument hit is a hit without a crit, so enemies that override only the crit form
	// still take it.
	public virtual void SetReceiveAttack (int attack, Vector3 force)
	{
		SetReceiveAttack (attack, force, false);
	}

	// A biont that overrides neither form (a pet, Boss0A) takes no damage.
	public virtual void SetReceiveAttack (int attack, Vector3 force, bool isCrit)
	{
	}
}
