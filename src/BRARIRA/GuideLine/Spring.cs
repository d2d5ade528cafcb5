/*
 * A spring node on a SpringPath. When the player touches it, it spawns an optional effect and
 * sound and pops its scale. Unless the player is already riding this path, it then takes control
 * and tweens the player along the path from this spring's own index, restoring control and gravity
 * on completion.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine{
public class Spring : MonoBehaviour {
	Transform thisTF;

	Transform movePointTF;

	Tween moveTween;

	public SpringPath springPath;

	Vector3 initScale;

	public GameObject colliderEffectObj;

	public AudioClip colliderAC;

	void Awake(){
		thisTF=transform;
		initScale=thisTF.localScale;
		if(springPath==null){
			// Falls back to a SpringPath on the parent when none is assigned.
			springPath=thisTF.parent.GetComponent<SpringPath>();
		}
	}

	void OnTriggerEnter(Collider other){

		if (other.gameObject.layer==Data.self.playerLayer) {
			if(colliderEffectObj!=null){
				Data.self.objectPool.SetSpawn(colliderEffectObj,thisTF.position,Quaternion.identity);
			}

			if(colliderAC!=null){
				Data.self.SetPlayEffectAC(colliderAC);
			}

			// Doubles the scale in 0.1 s, then eases back over 5 s.
			thisTF.DOScale (initScale*2,0.1f).OnComplete(()=>{
				thisTF.DOScale (initScale,5);
			});
	
			// Comparing against the path's transform stops other springs on the same path from
			// restarting the ride.
			if ( other.GetComponent<Player>().pathTF != springPath.thisTF) {
					Player tempPlayer=other.GetComponent<Player>();
					tempPlayer.pathTF = springPath.thisTF;
					tempPlayer.curIsDisControl = true;
					tempPlayer.myRigidbody.useGravity = false;
					tempPlayer.myRigidbody.velocity = Vector3.zero;
					tempPlayer.SetRollLoopState(springPath.rollLoopI);
					
					// Stays 0 if this spring is not among the path points, so the ride then starts
					// at the path's beginning.
					int reachI = 0;
					
					for (int i = 0; i < springPath.pathPointTFs.Length; i++) {
						if (thisTF == springPath.pathPointTFs [i]) {
							reachI = i;
							break;
						}
					}
					if (tempPlayer.moveTween != null) {
						// Kill(false) stops the old tween without completing it, so its OnComplete
						// cleanup does not run.
						tempPlayer.moveTween.Kill (false);
					}
					tempPlayer.moveTween = springPath.SetPathMove (tempPlayer.myTF, reachI).OnComplete (()=>{
						tempPlayer.pathTF = null;
						tempPlayer.moveTween = null;
						tempPlayer.curIsDisControl = false;
						tempPlayer.myRigidbody.useGravity = true;
						tempPlayer.myTF.eulerAngles = Vector3.zero;
					});
					
				}
			}
		}
	}
}
