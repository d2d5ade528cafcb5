/*
 * Each LateUpdate adds the player's current z movement to its Biont, or to itself when it has
 * none, except in the main chapter mode.
 */
using UnityEngine;

public class FollowMove : MonoBehaviour
{
	Transform parentTF;

	void Awake()
	{
		if (GetComponentInParent<Biont> () == null) {
			parentTF = transform;
		} else {
			parentTF = GetComponentInParent<Biont>().transform;
		}

	}

	void LateUpdate()
	{
		if (Player.self == null || Data.self.curChapterMode == ChapterMode.Main) 
		{
			return;
		}

		parentTF.position += new Vector3 (0, 0, Player.self.curMoveV3.z);
	}
}
