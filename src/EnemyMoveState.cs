/*
 * Moves an object through a timed list of stages, each giving a z speed and a y speed in the
 * object's own axes. A stage can hold a set z distance from the player.
 */
using UnityEngine;

public class EnemyMoveState : MonoBehaviour
{
	Transform myTF;
	public MoveStage[] moveStages;
	int curMoveStageI;
	float nextMoveStageTime;

	void Awake ()
	{
		myTF = transform;
	}

	void OnEnable ()
	{
		curMoveStageI = 0;
		// At least one stage is needed, because stage 0 is read on every enable.
		nextMoveStageTime = moveStages [curMoveStageI].duration + TimeMgr.time;
	}

	void Update ()
	{
		if (curMoveStageI >= moveStages.Length) {
			return;
		} else {
			// The index never passes the last stage, so the final stage runs indefinitely.
			if (nextMoveStageTime <= TimeMgr.time && curMoveStageI + 1 < moveStages.Length) {
				curMoveStageI ++;
				nextMoveStageTime = moveStages [curMoveStageI].duration + TimeMgr.time;
			}
			if (moveStages [curMoveStageI].isKeepPlayerDistanceZ) {
				// A positive speed moves only while the z gap is above keepPlayerDistanceZ, and a
				// negative one only while the gap is below it. Otherwise z snaps to the player's z
				// plus that distance.
				if (myTF.position.z - Player.self.myTF.position.z > moveStages [curMoveStageI].keepPlayerDistanceZ && moveStages [curMoveStageI].speedZ > 0) {
					myTF.Translate (Vector3.forward * moveStages [curMoveStageI].speedZ * TimeMgr.deltaTime);
				} else if (myTF.position.z - Player.self.myTF.position.z < moveStages [curMoveStageI].keepPlayerDistanceZ && moveStages [curMoveStageI].speedZ < 0) {
					myTF.Translate (Vector3.forward * moveStages [curMoveStageI].speedZ * TimeMgr.deltaTime);
				} else {
					myTF.position = new Vector3 (myTF.position.x, myTF.position.y, Player.self.myTF.position.z + moveStages [curMoveStageI].keepPlayerDistanceZ);
				}
			} else {
				myTF.Translate (Vector3.forward * moveStages [curMoveStageI].speedZ * TimeMgr.deltaTime);
			}
			myTF.Translate (Vector3.up * moveStages [curMoveStageI].speedY * TimeMgr.deltaTime);
		}
	}

	[System.Serializable]
	public class MoveStage
	{
		public bool isKeepPlayerDistanceZ;
		public float keepPlayerDistanceZ;
		public float speedZ;
		public float speedY;
		public float duration;
	}
}
