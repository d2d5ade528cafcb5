/*
 * A rope the player can ride. While idle, it linecasts along each segment against the player
 * layer; on the first hit it creates a MovePoint at the contact, parents the player to it and
 * tweens it along the rest of the path. On completion the player is released with gravity and the
 * mover destroyed. While riding, the player is held up when falling back onto the rope.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine{
public class RopePath : Path
{

	Transform thisTF;
	Transform movePointTF;

 	void Awake ()
	{
		thisTF = transform;
	}

	void Start ()
	{

	}

	void Update ()
	{
		

		if (movePointTF == null) {
			for (int i = 0; i < pathPointTFs.Length - 1; i++) {

				RaycastHit hitInfo;
				if (Physics.Linecast (pathPointTFs [i].position, pathPointTFs [i + 1].position, out hitInfo, Data.self.playerLayerMask)) {
					movePointTF = new GameObject ("MovePoint").transform;
					movePointTF.position = hitInfo.point;
					movePointTF.SetParent (thisTF);

					// The ride starts at the hit and continues with the segment's far points: with
					// four points and a hit between points 1 and 2, i is 1 and the path is hit,
					// point 2, point 3.
					Vector3[] tempPathPointV3s = new Vector3[pathPointTFs.Length - i];
					tempPathPointV3s [0] = movePointTF.position;
					for (int j = 1; j < tempPathPointV3s.Length; j++) {
						tempPathPointV3s [j] = pathPointTFs [i + j].position;
					}
					SetPathMove (movePointTF, tempPathPointV3s).OnComplete (() => {
						Player.self.myTF.SetParent (null);
						Player.self.SetOnRopeState (false);
						Player.self.myRigidbody.useGravity = true;

						Destroy (movePointTF.gameObject);
						movePointTF = null;
					});
					Player.self.myTF.SetParent (movePointTF);
					Player.self.SetOnRopeState (true);

					break;
				}
			}
		} else {

			// When the head drops to the mover's height while falling, the player hangs: gravity
			// off, velocity zeroed and one jump granted; moving upward turns gravity back on.
			if (Player.self.headV3.y <= movePointTF.position.y) {
				if (Player.self.myRigidbody.velocity.y < 0) {
					Player.self.myRigidbody.useGravity = false;
					Player.self.myRigidbody.velocity = Vector3.zero;
					Player.self.SetJumpNum (1);
				} else {
					if (Player.self.myRigidbody.velocity.y > 0) {
						Player.self.myRigidbody.useGravity = true;
					}
				}
			}
		}
	}
}
}
