/*
 * Runs a boss that paces along world z between two markers, uses weighted attacks and skills on
 * cooldowns, and is brought down by a scheduled SetDead. Each frame SetCheckData ticks the
 * cooldowns and SetCheckAnimState acts on the animator's current clip for the current state.
 * curStateType changes only in SetState, which arms the fire flag, resets the cooldown, picks an
 * index and writes it to the animator. When the Dead clip ends, the boss drops coins, plays
 * deadEffect and moves under intoPartTF.
 */
using UnityEngine;
using DG.Tweening;

public class Boss0A : Enemy
{
	public LevelClass[] levels;
	StateType curStateType;
	public AttackClass[] attacks;
	public float attackCD;
	float curAttackCD;
	public float attackDistance;
	public SkillClass[] skills;
	public float skillMinCd;
	public float skillMaxCd;
	float curSkillCD;
	public Effect deadEffect;
	public float moveSpeed;
	public Transform moveRangeStartTF;
	public Transform moveRangeEndTF;

	int totalAttackWeight;
	int totalSkillWeight;
	int curAttackI;
	Transform targetTF;
	bool isWaitDead;
	float bodyRadius;
	bool isAttackFire;
	int curSkillI;
	bool isSkillFire;
	bool isBurnOver;
	float curMoveSelectCD;
	int curMoveNum; //1:往Player点移动 -1:远离Player点
	int willMoveNum;
	public Transform nextPartTF;
	public Transform intoPartTF;
	public float deadTime;
	public float hurtMultiple = 1;


	void Awake ()
	{
		myTF = transform;
		myAnimator = GetComponentInChildren<Animator> ();
		// The weight totals are summed once and bound the random draws in SetSelectAttack and
		// SetSelectSkill.
		for (int i = 0; i < attacks.Length; i++) {
			totalAttackWeight += attacks [i].weight;
		}
		for (int i = 0; i < skills.Length; i++) {
			totalSkillWeight += skills [i].weight;
		}
	}

	void Start ()
	{
		SetState (StateType.Move);
		// Zero means standing still: the Move state translates only for 1 or -1.
		curMoveNum = 0;
		myAnimator.SetFloat ("Forward", curMoveNum);
		Data.self.curAttackModeEnemyNum++;
		isWaitDead = false;
		curLevelI = Data.self.curEnemyLevelI;
		// Damage grows linearly with the level: attackBase 20, attackAddWithLevel 5 and level 3
		// give 35.
		for (int i = 0; i < attacks.Length; i++) {
			attacks [i].curAttack = attacks [i].attackBase + attacks [i].attackAddWithLevel * curLevelI;
		}
		// The first skill is due 6 seconds after start; later gaps come from SetState.
		curSkillCD = 6;
		for (int i = 0; i < skills.Length; i++) {
			for (int j = 0; j < skills[i].skill.showEffects.Length; j++) {
				skills[i].skill.showEffects [j].targetTF.gameObject.SetActive (false);
			}
		}
		// SetDead is handed to Tool.SetCoroutine together with deadTime.
		Tool.SetCoroutine (this, () => {
			SetDead ();
		}, deadTime, false);
	}

	void Update ()
	{
		if (targetTF == null) {
			if (Player.self.myTF == null) {
				return;
			}
			targetTF = Player.self.myTF;
		}
		// Once dead, the cooldowns stop ticking, but the animation check still runs so the Dead
		// clip can finish.
		if (curStateType != StateType.Dead) {
			SetCheckData ();
		}
		SetCheckAnimState ();
	}

	void SetCheckData ()
	{
		// Any value of zero or less picks a new move, so the first Update chooses one at once.
		if (curMoveSelectCD > 0) {
			curMoveSelectCD -= TimeMgr.deltaTime;
		} else if (curMoveSelectCD <= 0) {
			SetSelectMove ();
		}
		if (curAttackCD > 0) {
			curAttackCD -= TimeMgr.deltaTime;
		}
		if (skills.Length > 0 && curSkillCD > 0) {
			curSkillCD -= TimeMgr.deltaTime;
		}
	}

	void SetCheckAnimState ()
	{
		curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo (0);
		switch (curStateType) {
		case StateType.Move:
			if (curAnimatorStateInfo.IsName ("Move")) {
				if (curMoveNum == 1) {
					if (myTF.position.z < moveRangeEndTF.position.z) {
						myTF.Translate (Vector3.forward * moveSpeed * TimeMgr.deltaTime, Space.World);
					}
				} else if (curMoveNum == -1) {
					if (myTF.position.z > moveRangeStartTF.position.z) {
						myTF.Translate (-Vector3.forward * moveSpeed * TimeMgr.deltaTime, Space.World);
					}
				}
				// A ready skill takes priority over an attack.
				if (skills.Length > 0 && curSkillCD <= 0) {
					SetState (StateType.Skill);
				} else if (attacks.Length > 0 && curAttackCD <= 0) {
					// Detection uses half the attack distance and the hit uses the full distance.
					// Only colliders within 90 degrees of forward count.
					Collider[] colliders = Physics.OverlapSphere (myTF.position, bodyRadius + attackDistance / 2, Data.self.playerLayerMask);
					foreach (Collider collider in colliders) {
						if (Vector3.Angle (collider.transform.position - myTF.position, myTF.forward) < 90) {
							SetState (StateType.Attack);
						}
					}
				}
			}
			break;
		case StateType.Attack:
			// Damage lands once per swing: SetState arms isAttackFire, and it is cleared here when
			// the clip passes FireWithAima, a fraction from 0 to 1.
			if (isAttackFire && curAnimatorStateInfo.normalizedTime >= attacks [curAttackI].FireWithAima && curAnimatorStateInfo.IsName ("Attack" + curAttackI)) {
				isAttackFire = false;
				for (int i = 0; i < attacks [curAttackI].KnifeLightTFs.Length; i++) {
					attacks [curAttackI].KnifeLightTFs [i].gameObject.SetActive (true);
				}
				Collider[] colliders = Physics.OverlapSphere (myTF.position, bodyRadius + attackDistance, Data.self.playerLayerMask);
				for (int i = 0; i < colliders.Length; i++) {
					Vector3 forcePos = colliders [i].transform.position - myTF.position;
					if (Vector3.Angle (forcePos, myTF.forward) < 90) {
						colliders [i].GetComponent<Player> ().SetReceiveAttack (attacks [curAttackI].curAttack, forcePos.normalized * attacks [curAttackI].Force);
					}
				}

			} else if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("Attack" + curAttackI)) {
				SetState (StateType.Move);
			}
			break;
		case StateType.Skill:
			if (curAnimatorStateInfo.IsName ("Skill" + curSkillI)) {
				skills [curSkillI].skill.SetEffectsFollow ();
				if (isSkillFire) {
					if (curAnimatorStateInfo.normalizedTime >= skills [curSkillI].skill.FireWithAnim) {
						isSkillFire = false;
						skills [curSkillI].skill.gameObject.SetActive (true);
					}
				} else if (skills [curSkillI].skill.FireTime == 0) {
					if (curAnimatorStateInfo.normalizedTime >= 1) {
						SetState (StateType.Move);
						for (int i = 0; i < skills [curSkillI].skill.showEffects.Length; i++) {
							skills [curSkillI].skill.showEffects [i].targetTF.gameObject.SetActive (false);
						}
					}
				} else if (!skills [curSkillI].skill.gameObject.activeSelf) {
					SetState (StateType.Move);
					for (int i = 0; i < skills [curSkillI].skill.showEffects.Length; i++) {
						skills [curSkillI].skill.showEffects [i].targetTF.gameObject.SetActive (false);
					}
				} else if (skills [curSkillI].skill._rangeLoopAnim.isRangeLoop && curAnimatorStateInfo.normalizedTime >= skills [curSkillI].skill._rangeLoopAnim.end) {
					myAnimator.Play ("Skill" + curSkillI, 0, skills [curSkillI].skill._rangeLoopAnim.start);
				}
			}
			break;
		case StateType.Dead:
			// isWaitDead makes this branch run only once.
			if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("Dead")) {
				isWaitDead = false;
				SetSpawnRandomCoin (levels [curLevelI].coinNum);
				StartCoroutine (StartSpawnEffect (deadEffect, () => {
					myTF.SetParent (intoPartTF);
					enabled = false;
				}));
			}
			break;
		}
	}

	void SetState( StateType stateType){
		switch (stateType) {
		case StateType.Attack:
			isAttackFire = true;
			curAttackCD = attackCD;
			SetSelectAttack ();
			myAnimator.SetInteger ("AttackI", curAttackI);
			break;
		case StateType.Skill:
			isSkillFire = true;
			// The cooldown restarts when the skill begins, so a long cast uses up part of it.
			curSkillCD = Random.Range (skillMinCd, skillMaxCd);
			SetSelectSkill ();
			myAnimator.SetInteger ("SkillI", curSkillI);
			for (int i = 0; i < skills [curSkillI].skill.showEffects.Length; i++) {
				skills [curSkillI].skill.SetEffectsFollow ();
				skills [curSkillI].skill.showEffects [i].targetTF.gameObject.SetActive (true);
			}
			break;
		case StateType.Dead:
			isWaitDead = true;
			break;
		}
		myAnimator.SetInteger ("StateI", (int)stateType);
		curStateType = stateType;
	}

	void SetSelectAttack(){
		// Example: weights 3 and 1 give a total of 4. A draw of 2 picks index 0, and a draw of 3
		// fails index 0, drops to 0 and picks index 1.
		int ran = Random.Range (0,totalAttackWeight);
		for (int i = 0; i < attacks.Length; i++) {
			if (attacks [i].weight > ran) {
				curAttackI = i;
				break;
			} else {
				ran -= attacks [i].weight;
			}
		}
	}

	void SetSelectSkill(){
		int ran = Random.Range (0,totalSkillWeight);
		for (int i = 0; i < skills.Length; i++) {
			if (skills [i].weight > ran) {
				curSkillI = i;
				break;
			} else {
				ran -= skills [i].weight;
			}
		}
	}

	void SetSelectMove(){
		if (myTF.position.z >= moveRangeEndTF.position.z) {
			// Integer Random.Range excludes its upper bound. At the far end the result is -1 or 0,
			// at the near end 0 or 1, and in between -1, 0 or 1.
			willMoveNum = Random.Range (-1,1);
		} else if (myTF.position.z <= moveRangeStartTF.position.z) {
			willMoveNum = Random.Range (0, 2);
		} else {
			willMoveNum = Random.Range (-1,2);
		}
		curMoveSelectCD = Random.Range (0.5f,3);
		if (curMoveNum != willMoveNum) {
			curMoveNum = willMoveNum;
			myAnimator.SetFloat ("Forward", curMoveNum);
		}
	}

	void SetDead ()
	{
		SetState (StateType.Dead);
		myTF.DORotate (new Vector3 (0, 90, 0), 0.5f);
		// nextPartTF takes the boss's z and keeps its own x and y before it is shown.
		nextPartTF.position = new Vector3 (nextPartTF.position.x, nextPartTF.position.y, myTF.position.z);
		nextPartTF.gameObject.SetActive (true);
	}

	[System.Serializable]
	public class LevelClass
	{
		public int coinNum;
	}

	[System.Serializable]
	public class AttackClass
	{
		public int weight; // 攻击权重只是针对于招式数组
		public int attackBase;
		public int attackAddWithLevel;
		[System.NonSerialized]
		public int curAttack;
		[Range (0, 1)]
		public float FireWithAima;
		public float Force;
		public Transform[] KnifeLightTFs;
	}

	[System.Serializable]
	public class SkillClass
	{
		public int weight;
		public PlayerSkill skill;
	}

	/// <summary>
	/// The numeric values are what the animator receives as StateI.
	/// </summary>
	public enum StateType
	{
		Move   = 0,
		Dead   = 1,
		Attack = 2,
		Skill  = 4,
	}
}
