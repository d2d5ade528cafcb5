/*
 * When the player's layer enters the trigger, applies the pickup's effect and then destroys the
 * object.
 */
using UnityEngine;

public class Prop : MonoBehaviour {

	public PropEnum propEnum;

	public float effectRadius;

	public GameObject effectObj;

	public AudioClip effectAC;

	void Start () {
	
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.layer == Data.self.playerLayer) {
			SetEffect ();
			Destroy (gameObject);
		}
	}

	void SetEffect(){
		switch (propEnum) {
		case PropEnum.Shield:
			Player.self.SetShieldBuff ();
			break;
		case PropEnum.Bomb:
			// Deals int.MaxValue damage to every enemy within effectRadius and spawns the effect
			// at each one. Trigger-layer objects tagged DangerProp in the same radius are also
			// destroyed.
			Collider[] colliders = Physics.OverlapSphere (transform.position, effectRadius, Data.self.enemyLayerMask);
			for (int i = 0; i < colliders.Length; i++) {
                Data.self.objectPool.SetSpawn(effectObj, colliders[i].transform.position, Quaternion.identity, null, true);
				colliders[i].GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
			}

			colliders = Physics.OverlapSphere (transform.position, effectRadius, Data.self.triggerLayerMask);
			for (int i = 0; i < colliders.Length; i++) {
				if (colliders [i].CompareTag ("DangerProp")) {
                    Data.self.objectPool.SetSpawn(effectObj, colliders[i].transform.position, Quaternion.identity, null, true);
					colliders [i].GetComponent<SceneProp> ().SetDead ();
				} 
			}

			break;
		case PropEnum.ChangeCoin:
			Player.self.SetConvertCoinBuff ();
			break;
		case PropEnum.Hp:
			Player.self.SetRecoverHp (0.35f);
			break;
		case PropEnum.Magnet:
			Player.self.SetMagnetBuff ();
			break;
		}

		// The sound plays for any prop type that has a clip assigned.
		if (effectAC != null) {
			Data.self.SetPlayEffectAC (effectAC);
		}
	}

	public enum PropEnum{
		Shield ,
		Bomb ,
		ChangeCoin ,
		Hp ,
		Magnet 

	}
}
