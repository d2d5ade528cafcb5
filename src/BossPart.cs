/*
 * Turns hits on one body part into damage to its Boss0B. The part scales the damage by the boss's
 * hurtMultiple, shows a number and hit effects, and flashes a hurt skin. Once the boss is dead,
 * the part marks itself dead and leaves the attack-mode target list.
 */
using UnityEngine;

public class BossPart : Biont
{
	public Boss0B boss0B;
	public GameObject[] HurtEffectObjs;
	public Transform hurtSkinEffectTF;

	float curChangeMaterialTime;



	void Awake ()
	{
		myTF = transform;
	}

	void Start ()
	{
		// The part registers as an attack-mode target when it starts.
		Data.self.curAttackModeEnemyBionts.Add (this);
	}

	void Update ()
	{
		SetCheckData ();
	}

	void SetCheckData ()
	{
		if (curChangeMaterialTime > 0) {
			curChangeMaterialTime -= TimeMgr.deltaTime;
			if (curChangeMaterialTime <= 0) {
				hurtSkinEffectTF.gameObject.SetActive (false);
			}
		}
	}

	public override void SetReceiveAttack (int attack, Vector3 force, bool isCrit = false)
	{
		if (boss0B.curStateType == Boss0B.StateType.Dead) {
			return;
		}
		// The scaled damage is held within the int range (kill hits send int.MaxValue).
		attack = (int)System.Math.Min ((double)(attack * boss0B.hurtMultiple), int.MaxValue);
		// Numbers of 9999 and above, such as the int.MaxValue used for kill hits, are not shown.
		// For example, 100 with a hurtMultiple of 1.5 shows 150.
		if (attack < 9999) {
			if (isCrit) {
				Data.self.uiPool.SetSpawn (Data.self.uiCritHurtNumObj, myTF.position, Quaternion.identity, null, true).GetComponent<UINumber> ().SetImaNum (attack);
			} else {
				Data.self.uiPool.SetSpawn (Data.self.uiHurtNumObj, myTF.position, Quaternion.identity, null, true).GetComponent<UINumber> ().SetImaNum (attack);
			}
		}
		for (int i = 0; i < HurtEffectObjs.Length; i++) {
			Data.self.objectPool.SetSpawn (HurtEffectObjs [i], myTF.position, Quaternion.identity, null, true);
		}
		SetChangeMaterial ();
		boss0B.SetReceiveAttack (attack, force, isCrit);
		// The boss state is checked after forwarding, so the hit that kills the boss also retires
		// the part.
		if (boss0B.curStateType == Boss0B.StateType.Dead) {
			isDead = true;
			Data.self.curAttackModeEnemyBionts.Remove (this);
		}
	}

	void SetChangeMaterial ()
	{
		// A hit during the flash only restarts the 0.15 second timer without switching the skin on
		// again.
		if (curChangeMaterialTime <= 0) {
			hurtSkinEffectTF.gameObject.SetActive (true);
			curChangeMaterialTime = 0.15f;
		} else {
			curChangeMaterialTime = 0.15f;
		}
	}
}
