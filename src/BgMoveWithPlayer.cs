/*
 * Pauses the background's ChangeMaterialOffest scrolling while the player's move vector is zero
 * and resumes it when the player moves.
 */
using UnityEngine;

public class BgMoveWithPlayer : MonoBehaviour
{

	ChangeMaterialOffest changeMaterialOffest;
	/// <summary>
	/// Remembers the last state so enabled is written only when it changes.
	/// </summary>
	bool curIsBgMove = true;


	void Awake ()
	{
		changeMaterialOffest = GetComponent<ChangeMaterialOffest> ();
	}

	void Update ()
	{
		if (Player.self == null) {
			return;
		}
		if (Player.self.curMoveV3 == Vector3.zero) {
			if (curIsBgMove) {
				changeMaterialOffest.enabled = false;
				curIsBgMove = false;
			}
		} else {
			if (!curIsBgMove) {
				changeMaterialOffest.enabled = true;
				curIsBgMove = true;
			}
		}
	}

}
