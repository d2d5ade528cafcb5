/*
 * A pit trap. When the player falls in, it deals level-based damage, freezes the player and
 * detaches the camera, which glides for one second to the revive point. A coroutine then shows a
 * revive effect, places the player there, restores control and the camera target, and hides the
 * effect two seconds later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Hole : MonoBehaviour
{

    public Transform[] points;

    public int[] attackWithLevels;


    private Vector3 reviveV3;
    private Player player;

    public GameObject reviveEffectObj;


    void OnTriggerEnter (Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer) {
            player = other.GetComponent<Player> ();
            // attackWithLevels needs an entry for every value of curEnemyLevelI.
            player.SetReceiveAttack (attackWithLevels [Data.self.curEnemyLevelI], Vector3.zero);

            player.curIsDisControl = true;
            player.myRigidbody.useGravity = false;
			player.myRigidbody.velocity = Vector3.zero;
            reviveV3 = GetReviveV3 (player.myTF.position);

            CameraMove tempCameraMove = Camera.main.GetComponent<CameraMove> ();
            tempCameraMove.lookTarget = null;

            // The camera's target is the revive point plus CameraMove's deepth, heigh and wide
            // offsets, reached linearly in 1 s to match the coroutine's first wait.
            Camera.main.transform.DOMove (reviveV3 + new Vector3 (tempCameraMove.deepth, tempCameraMove.heigh, tempCameraMove.wide), 1).SetEase (Ease.Linear);

            StartCoroutine (StartCameraMove ());
        }
    }

    IEnumerator StartCameraMove ()
    {
        GameObject effectObj = Data.self.objectPool.SetSpawn (reviveEffectObj, reviveV3, Quaternion.identity);
        yield return new WaitForSeconds (1);
        player.myTF.position = reviveV3;

        Camera.main.GetComponent<CameraMove> ().lookTarget = player.myTF;

        player.curIsDisControl = false;
        player.myRigidbody.useGravity = true;
        player.myTF.eulerAngles = Vector3.zero;

        yield return new WaitForSeconds (2);
        effectObj.gameObject.SetActive (false);
    }


    /// <summary>
    /// Returns the first point further along z than the player, or the last point if there is none;
    /// with z values 10, 20 and 30, a player at 15 gets 20 and one at 35 gets 30. An empty array
    /// gives Vector3.zero.
    /// </summary>
    Vector3 GetReviveV3 (Vector3 playerV3)
    {
        for (int i = 0; i < points.Length; i++) {
            if (i == points.Length - 1) {
                return points [i].position; 
            } else {
                if (points [i].position.z > playerV3.z) {
                    return points [i].position;
                }
            }
        }

        return Vector3.zero;
    }
}
