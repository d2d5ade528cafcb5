/*
 * Runs the final boss. It uses the same Move, Attack, Skill and Dead cycle as a paced z-axis
 * fighter, and it also tracks its own hit points. OnEnable resets the level-scaled damage, the hit
 * points, the cooldowns and the health bar each time the object is turned on. Damage reaches
 * SetReceiveAttack, which updates the UI and the combo. A killing hit switches to Dead, sinks the
 * boss, flags the win and kills normal enemies nearby. When the Dead clip ends, the boss drops
 * coins and plays deadEffect, then calls Player.self.SetWinState and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class Boss0B : Enemy
{
	public LevelClass[] levels;
	/// <summary>
	/// Public so the value can be read from outside. At zero or below, further damage is ignored.
	/// </summary>
	public int curHp;
	[System.NonSerialized]
	public StateType curStateType;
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
	public float hurtMultiple = 1;

	int totalAttackWeight;
	int totalSkillWeight;
	int curAttackI;
	bool isWaitDead;
	float bodyRadius;
	bool isAttackFire;
	int curSkillI;
	bool isSkillFire;
	float curMoveSelectCD;
	int curMoveNum; //1:往Player点移动 -1:远离Player点
	int willMoveNum;

	void Awake ()
	{
		myTF = transform;
		myAnimator = GetComponentInChildren<Animator> ();
		for (int i = 0; i < attacks.Length; i++) {
			totalAttackWeight += attacks [i].weight;
		}
		for (int i = 0; i < skills.Length; i++) {
			totalSkillWeight += skills [i].weight;
		}
	}

	void OnEnable ()
	{
		SetState (StateType.Move);
		curMoveNum = 0;
		myAnimator.SetFloat ("Forward", curMoveNum);
		Data.self.curAttackModeEnemyNum++;
		isWaitDead = false;
		curLevelI = Data.self.curEnemyLevelI;
		for (int i = 0; i < attacks.Length; i++) {
			attacks [i].curAttack = attacks [i].attackBase + attacks [i].attackAddWithLevel * curLevelI;
		}
		// Hit points refill from the level's maxHp on every enable.
		curHp = levels [curLevelI].maxHp;
		for (int i = 0; i < skills.Length; i++) {
			for (int j = 0; j < skills [i].skill.showEffects.Length; j++) {
				skills [i].skill.showEffects [j].targetTF.gameObject.SetActive (false);
			}
		}
		SetUiBossHP ();
		// The first move choice comes 3 seconds after enabling and the first skill after a random
		// skill cooldown.
		curSkillCD = Random.Range (skillMinCd, skillMaxCd);
		curMoveSelectCD = 3;
	}

	/// <summary>
	/// A boss turned off before it dies leaves the attack-mode enemy count, which OnEnable adds it
	/// to again.
	/// </summary>
	void OnDisable ()
	{
		if (curHp > 0) {
			Data.self.curAttackModeEnemyNum--;
		}
	}

	void Update ()
	{
		// The animation check runs before the cooldowns tick, and both run in every state,
		// including Dead.
		SetCheckAnimState ();
		SetCheckData ();
	}

	void SetCheckData ()
	{
		// A new move is chosen only on the frame the cooldown crosses zero. SetSelectMove sets it
		// positive again, which keeps the cycle going.
		if (curMoveSelectCD > 0) {
			curMoveSelectCD -= TimeMgr.deltaTime;
			if (curMoveSelectCD <= 0) {
				SetSelectMove ();
			}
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
				// A ready skill wins over an attack. An attack starts only when a player collider
				// is within half the attack distance and in the front half.
				if (skills.Length > 0 && curSkillCD <= 0) {
					SetState (StateType.Skill);
				} else if (attacks.Length > 0 && curAttackCD <= 0) {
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
			// The hit fires once, when the Attack clip passes FireWithAima. It uses the full
			// attack distance and pushes each player hit away along the direction from the boss.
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
			// isWaitDead is set in SetReceiveAttack, because SetState has no Dead case in this
			// class.
			if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("Dead")) {
				isWaitDead = false;
				SetSpawnRandomCoin (levels [curLevelI].coinNum);
				// Win state and destruction come only after every deadEffect spawn has finished.
				StartCoroutine (StartSpawnEffect (deadEffect, () => {
					Player.self.SetWinState ();
					Destroy (gameObject);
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
			curSkillCD = Random.Range (skillMinCd, skillMaxCd);
			SetSelectSkill ();
			myAnimator.SetInteger ("SkillI", curSkillI);
			for (int i = 0; i < skills [curSkillI].skill.showEffects.Length; i++) {
				skills [curSkillI].skill.SetEffectsFollow ();
				skills [curSkillI].skill.showEffects [i].targetTF.gameObject.SetActive (true);
			}
			break;
		}
		myAnimator.SetInteger ("StateI", (int)stateType);
		curStateType = stateType;
	}

	void SetSelectAttack(){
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
			// Integer Random.Range excludes the top value, so at the end marker the boss can only
			// back off or stand still.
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

	public override void SetReceiveAttack (int attack, Vector3 force, bool isCrit = false)
	{
		// Hits after death are dropped, so the death sequence runs once.
		if (curHp <= 0) {
			return;
		}
		curHp -= attack;
		SetUiBossHP ();
		Player.self.SetAddCombo ();
		if (curHp <= 0) {
			isWaitDead = true;
			UiMgr.self.gamePanel.SetShowKillBoss ();
			SetState (StateType.Dead);
			// The boss sinks 20 units over 4 seconds while the Dead clip plays.
			myTF.DOLocalMoveY (myTF.localPosition.y - 20, 4);
			Data.self.isGameWin = true;
			// Every collider within 50 units tagged NormalEnemy receives int.MaxValue damage.
			Collider[] colliders = Physics.OverlapSphere (myTF.position, 50, Data.self.enemyLayerMask);
			for (int i = 0; i < colliders.Length; i++) {
				if (colliders [i].CompareTag ("NormalEnemy")) {
					colliders [i].GetComponent<Enemy> ().SetReceiveAttack (int.MaxValue, Vector3.zero);
				}
			}
			// The attack-mode enemy count goes back down here, on the killing hit, or in OnDisable.
			Data.self.curAttackModeEnemyNum--;
		}
	}

	void SetUiBossHP ()
	{
		// The bar gets a fraction of full health: 250 of 1000 hit points gives 0.25.
		UiMgr.self.gamePanel.setShowBossHp ((float)curHp / levels [curLevelI].maxHp);
	}

	[System.Serializable]
	public class LevelClass
	{
		public int maxHp;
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

	public enum StateType
	{
		Move   = 0,
		Dead   = 1,
		Attack = 2,
		Skill  = 4,
	}
}
