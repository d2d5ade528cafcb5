/*
 * Drives the player character: it reads saved progress to set up weapon, HP and attack stats, and
 * runs a state machine over StateType that it mirrors into the Animator's "StateI" parameter. Each
 * frame, Update finds wall and ground contact and picks Move, Jump or HoldWall. It then runs
 * SetCheckData for timers, weapon visibility and buffs, and SetCheckAnimState, which moves states
 * on as their clips finish and lands attack hits partway through a clip. Input methods send
 * requests through SetState, which drops transitions the current state forbids, and then through
 * SetAnimParam, which sets per-state fields and writes animator parameters. The static self refers
 * to the last instance that ran Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;
using KV.EditorTool;

/// <summary>
/// Members such as myTF, myAnimator, bodyCenterV3, curAnimatorStateInfo, shadowTF and SetShadow are
/// not declared in this class, so they are inherited from Biont.
/// </summary>
public class Player : Biont
{
		/// <summary>
		/// Entering the Skill state activates skillParent, and the state ends once its myObj
		/// becomes inactive. curControlMoveSpeed and curIsControlMove on it let the skill move the
		/// player.
		/// </summary>
		[Serializable]
		public class Skill
		{
				public SkillParent skillParent;
				public float cd;
		}

		/// <summary>
		/// SetWeapon derives stats from the level inside this weapon, for example attackBase 10,
		/// attackAddWithLevel 2 and level 3 give 10 + 2 * 3 = 16. Crit rate is built the same way,
		/// and TFs are the objects toggled to show the weapon.
		/// </summary>
		[Serializable]
		public class WeaponClass
		{
				public Transform[] TFs;
				public int maxLevel;
				public int attackBase;
				public int attackAddWithLevel;
				[Range (0, 1)]
				public float
				critRateBase;
				[Range (0, 1)]
				public
				float
						critRateAddWithLevel;
		}

		/// <summary>
		/// One step of an attack combo. FireWithAima is the normalized clip time at which the hit
		/// lands. Distance is reach beyond bodyRadius, and a Distance of zero or less skips the hit
		/// check entirely, leaving only the self forces, effects and voice.
		/// </summary>
		[Serializable]
		public class AttackClass
		{
				[Range (0, 1)]
				public
						float
								FireWithAima;

				public float Distance;
				public float attackMultiple = 1;
				/// <summary>
				/// Keeps values that were serialized under the field name "Move" when assets load.
				/// </summary>
				[FormerlySerializedAs ("Move")]
				public
						float
								selfForceForward;

				public float selfForceUp;
				/// <summary>
				/// The knockback on a hit target is ForceY upward plus a z push lerped from
				/// maxForceZ, for a target at the same z, to minForceZ, for one Distance away.
				/// </summary>
				public float ForceY;
				public float minForceZ;
				public float maxForceZ;
				public Transform[] KnifeLightTFs;
				public GameObject[] SelfEffectObjs;
				public AudioClip hitAC;
		}

		/// <summary>
		/// Used in the Attack game mode: impactWaveTF shows while in fly mode, and fireEffectObj
		/// plus bulletObj spawn on each shot.
		/// </summary>
		[Serializable]
		public class FlyMode
		{
				public Transform impactWaveTF;
				public GameObject fireEffectObj;
				public GameObject bulletObj;
		}
		/// <summary>
		/// The integer value of each entry is written to the animator "StateI" parameter, so
		/// reordering or inserting entries changes which animator state each one selects.
		/// </summary>
		public enum StateType
		{
				Move,
				Jump,
				HoldWall,
				Roll,
				Hurt,
				Dead,
				Attack,
				Skill,
				Celebrate,
				Bump,
				RunAttack,
				FlyModePre,
				FlyMode,
				OnRope,
				AttackOnRope,
				Win,
				RollLoop,
				AttackStart,
				GameStart}

		;

		[HideAttribute]
		public StateType
				curStateType;
		/// <summary>
		/// Set in Awake, so with several players it points at the one that ran Awake last.
		/// </summary>
		public static Player self;
		CapsuleCollider
				myCapsuleCollider;

		/// <summary>
		/// Sits two capsule-centre offsets above the transform position, one offset above
		/// bodyCenterV3.
		/// </summary>
		[NonSerialized]
		public
				Vector3
						headV3;

		public Transform spawnParentTF;
		public int id;
		public float moveSpeed;
		[HideAttribute]
		public
				float
						curMoveSpeed;

		public float jumpSpeed;
		public float
				holdWallSpeed;

		/// <summary>
		/// Set by SetWeapon, multiplied by increasePlayerAttack and recomputed by
		/// RecoverBackRunState.
		/// </summary>
		public int curWeaponAttack;
		[NonSerialized]
		public
				float
						curCritRate;

		public int maxHpBase;
		public int
				maxHpAddWithLevel;

		/// <summary>
		/// Rebuilt by SetInitAttribute from level, pet and wing buffs, and curHp is filled to it on
		/// init and revive.
		/// </summary>
		[NonSerialized]
		public
				int
						maxHp;

		public int curHp;
		int curWeaponI;
		public bool isShowWeaponAtRun;
		bool curIsShowWeapen;
		public Skill[] skills;
		public bool isUsuallyShowWeapon;
		public WeaponClass[] weapons;
		public GameObject[] attackEnemyEffectObjs;
		public AudioClip[] attackSpeakACs;
		public AudioClip[] attackMissACs;
		public AttackClass[] normalAttacks;
		public AttackClass[] runAttacks;
		public AttackClass[] onRopeAttacks;
		int curPetI;
		int curNormalWingI;
		int curNormalWingStageI;
		int curNormalWingStageLevel;
		/// <summary>
		/// Counts overlapping scene-layer triggers, so leaving one of two touching ground pieces
		/// does not count as leaving the ground.
		/// </summary>
		int collideGroundNum;
		[HideAttribute]
		public
				bool
						curIsCollideGround;

		public bool curIsCollideWall;

		[HideAttribute]
		public
				bool
						curIsOnRope;

		/// <summary>
		/// isAttackFire means the current combo step's hit has not landed yet. isNextAttack is a
		/// buffered press that continues the combo after the hit.
		/// </summary>
		bool isAttackFire;
		bool isNextAttack;
		int curAttackI;
		int curRunAttackI;
		int curSkillI;
		/// <summary>
		/// The requested skill index. SetAnimParam maps 5 to skills[3] while giving the animator 5.
		/// </summary>
		int willSkillI;
		bool isSkillFire;
		[NonSerialized]
		public
				Rigidbody
						myRigidbody;

		[NonSerialized]
		public
				float
				bodyRadius;

		Vector3 capsuleColliderCenterV3;
		/// <summary>
		/// Seconds without SetAddCombo after which SetCheckData resets the shared combo count to 0.
		/// </summary>
		float comboNumResetCD = 5f;
		float curComboNumResetCD;
		[HideAttribute]
		public
				bool
						curIsDisControl;

		/// <summary>
		/// Set by a wall jump. It blocks SetControlMove until the player is grounded outside Roll
		/// or control is taken away.
		/// </summary>
		bool isJumpWall;
		/// <summary>
		/// Refilled to 2 on first ground contact, which allows one ground jump plus one air jump.
		/// </summary>
		int curJumpNum;
		[NonSerialized]
		public
				bool
						isLookRight = true;

		[NonSerialized]
		public
				bool
						isKeyBoardControl;

		int curRollLoopI;
		int willRollLoopI;
		bool isWaitDead;
		/// <summary>
		/// The level within the current weapon, after SetInit subtracts the max levels of earlier
		/// weapons.
		/// </summary>
		int curWeaponsLevel;
		public Transform runTrailTF;
		bool isRunTrailShowed;
		float curFlyAttackCd;
		bool isAutoAttack;
		public Biont autoAttackTargetBiont;
		[NonSerialized]
		public
				Tween
						moveTween;

		[NonSerialized]
		public
				Transform
						pathTF;

		public Transform wingsParentTF;
		Transform curWingTF;
		int curAttackAttach;
		float curHurtMultiple;
		float curCritDamageMultiple;
		int curRecoverHpNum;
		float curRecoverHpCdTime;
		int curCoinAttach;
		int curDiamondAttach;
		[HideAttribute]
		public
				float
						curTotalMoveDistanceZ;

		public Transform wallRaycastPointTF;
		Vector3 lastPositonV3;
		public Vector3 curMoveV3;
		public GameObject CoinEffectObj;
		public GameObject DiamondEffectObj;
		public FlyMode
				_flyMode;

		/// <summary>
		/// Each buff's remaining time counts down in SetCheckData. The radius sets the sphere
		/// searched for coins around the player.
		/// </summary>
		float convertCoinBuffTime = 10f;
		float convertCoinBuffRadius = 6f;
		float curConvertCoinBuffTime;
		public GameObject PropEffectObj;
		float magnetBuffTime = 10f;
		float magnetBuffRadius = 5f;
		float curMagnetBuffTime;
		public Transform magnetBuffEffectTF;
		public GameObject RecoverHpEffectObj;
		/// <summary>
		/// While curShieldBuffTime is above 0, SetReceiveAttack ignores all hits.
		/// </summary>
		[NonSerialized]
		public
				float shieldBuffTime = 8;

		[NonSerialized]
		public
				float
						curShieldBuffTime;

		/// <summary>
		/// The duration of each character's gain buff, ticked in SetCheckData by the
		/// AfterPlayerNSkill3Released method matching Data.self.curPlayerI.
		/// </summary>
		[NonSerialized]
		public float player0GainBuffTime = 8f;
		[NonSerialized]
		public float player1GainBuffTime = 10f;
		[NonSerialized]
		public float player2GainBuffTime = 12f;
		[NonSerialized]
		public
				float
						curPlayer0GainBuffTime;

		[NonSerialized]
		public
				float
						curPlayer1GainBuffTime;

		/// <summary>
		/// Makes the player 1 gain buff multiply attack only once per activation.
		/// </summary>
		bool isIncreaseOver;

		[NonSerialized]
		public
				float
						curPlayer2GainBuffTime;

		public Transform player0GainBuffEffectTF;
		public Transform player0BottomEffectTF;
		float accelerateAttackValue;
		float accelerateWalkValue;
		public Transform shieldBuffEffectTF;
		public GameObject propOverEffectObj;
		public GameObject ReviveEffectObj;
		public AudioClip reviveAC;
		/// <summary>
		/// The radius and centre are scaled by localScale.x alone, so they assume the transform is
		/// scaled uniformly.
		/// </summary>
		void Awake ()
		{
				self = this;
				myTF = transform;
				myRigidbody = GetComponent<Rigidbody> ();
				myAnimator = GetComponentInChildren<Animator> ();
				myCapsuleCollider = GetComponent<CapsuleCollider> ();
				bodyRadius = myCapsuleCollider.radius * myTF.localScale.x;
				capsuleColliderCenterV3 = myCapsuleCollider.center * myTF.localScale.x;
		}

		void OnEnable ()
		{
				// SetInit runs first because it loads curNormalWingI, which the wing check below
				// reads.
				SetInit ();
				curMoveSpeed = moveSpeed;
				if (curNormalWingI >= 0) {
						SetInstantiateWing (Data.self.normalWings [curNormalWingI]._stages [curNormalWingStageI].wingWithPlayers [id].gameObject);
				}
				// isRunTrailShowed is kept in step with the trail so that SetCheckData toggles it
				// only when the game mode changes.
				runTrailTF.gameObject.SetActive (Data.self.curGameMode == GameMode.Run);
				isRunTrailShowed = Data.self.curGameMode == GameMode.Run;
		}

		/// <summary>
		/// Rebuilds runtime stats from saved data and fills HP. It is also used by SetRevive, and
		/// its SetState(Move) is the only transition the Dead state accepts.
		/// </summary>
		public void SetInit ()
		{
				lastPositonV3 = myTF.position;
				SetState (StateType.Move);
				curWeaponI = (int)Data.self.savePlayers [id].weaponI;

				// The saved level is cumulative across weapons, so each earlier weapon's maxLevel
				// is removed. With weaponI 2, a saved level of 25 and two earlier weapons of
				// maxLevel 10, the local level is 25 - 10 - 10 = 5.
				int curWeaponsLevel = (int)Data.self.savePlayers [id].weaponsLevel;
				for (int i = 0; i < curWeaponI; i++) {
						curWeaponsLevel -= weapons [i].maxLevel;
				}

				// Must be set before SetWeapon, which scales attack and crit by it.
				this.curWeaponsLevel = curWeaponsLevel;
				curNormalWingI = (int)Data.self.savePlayers [id].normalWingI;
				// When no wing is equipped, the stage fields keep whatever values they had before.
				if (curNormalWingI >= 0) {
						curNormalWingStageI = (int)Data.self.saveNormalWings [curNormalWingI].stageI;
						curNormalWingStageLevel = (int)Data.self.saveNormalWings [curNormalWingI].stageLevel;
				}
				curPetI = (int)Data.self.savePetI;
				SetWeapon (curWeaponI);
				// Runs after curPetI and the wing fields are loaded, and before curHp takes maxHp.
				SetInitAttribute ();
				curHp = maxHp;
		}

		void Update ()
		{
				bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
				headV3 = bodyCenterV3 + capsuleColliderCenterV3;

				// Two short forward rays, one from head height and one from wallRaycastPointTF,
				// each reaching 0.3 beyond the body radius. A hit from either marks a wall.
				if (Physics.Raycast (bodyCenterV3 + capsuleColliderCenterV3, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask) || Physics.Raycast (wallRaycastPointTF.position, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask)) {
						curIsCollideWall = true;
				} else {
						curIsCollideWall = false;
				}

				if (curIsDisControl) {
						isJumpWall = false;
				}
				
				// When landing, Jump and HoldWall return to Move. isJumpWall stays set during
				// Roll, because the wall-jump roll can start while the ground trigger is still
				// touched.
				if (curIsCollideGround) {
						if (curStateType == StateType.Jump || curStateType == StateType.HoldWall) {
								SetState (StateType.Move);
						}
						if (curStateType != StateType.Roll) {
								isJumpWall = false;
						}
				} else {
						// Airborne against a wall while not rising, the player holds the wall.
						// Otherwise only a controlled, off-rope Move falls into Jump.
						if (curIsCollideWall && myRigidbody.velocity.y <= 0) {
								if (curStateType != StateType.HoldWall) {
										SetState (StateType.HoldWall);
								}
						} else if (!curIsOnRope && !curIsDisControl && curStateType == StateType.Move) {
								SetState (StateType.Jump);
						}
				}
		// Keyboard input is read only when running inside the Windows editor.
		if (Application.platform == RuntimePlatform.WindowsEditor) {
				SetCheckKeyboard ();
		}
		if (curStateType != StateType.FlyMode) {
				SetShadow ();
		}
				SetCheckData ();
				SetCheckAnimState ();
				// In Attack mode the body follows the pointer and fires every 0.2 seconds. The
				// cooldown starts at 0, so the first shot comes on the first frame.
				if (Data.self.curGameMode == GameMode.Attack) {
						SetFlyModeMove ();
						curFlyAttackCd -= TimeMgr.deltaTime;
						if (curFlyAttackCd <= 0) {
								SetFireFlyAttack ();
								curFlyAttackCd = 0.2f;
						}
				}
		else if (Data.self.curGameMode == GameMode.RunAttack && Data.self.curChapterMode == ChapterMode.AttackEndless) {
				// In endless attack chapters of RunAttack mode, the player is pushed rightward
				// every frame.
				self.SetControlMove (true, true);
		}
				// Auto-attack is cancelled while gamePanel.isDown is set or the player is dead.
				if (UiMgr.self.gamePanel.isDown || curStateType == StateType.Dead) {
						isAutoAttack = false;
						autoAttackTargetBiont = null;
				} else if (isAutoAttack && Data.self.curChapterMode != ChapterMode.AttackEndless) {
						SetCheckAutoAttack ();
				}
				if (Data.self.curChapterMode == ChapterMode.AttackEndless) {
						hideSkill4BuffEffect ();
				}
		}

		void hideSkill4BuffEffect ()
		{
				player0GainBuffEffectTF.gameObject.SetActive (false);
		}
		/// <summary>
		/// Runs after movement, so each frame's displacement is measured. Only positive z steps add
		/// to the total: moving 10 to 10.5 to 10.2 adds 0.5, and the step back subtracts nothing.
		/// </summary>
		void LateUpdate ()
		{
				curMoveV3 = myTF.position - lastPositonV3;
				if (curMoveV3.z > 0) {
						curTotalMoveDistanceZ += curMoveV3.z;
				}
				lastPositonV3 = myTF.position;
		}

		/// <summary>
		/// Every bonus is reset before being added, so repeated calls from SetInit on revive do not
		/// stack. Example: maxHpBase 100, level 5 and maxHpAddWithLevel 10 give 150 before pet and
		/// wing MaxHp buffs.
		/// </summary>
		void SetInitAttribute ()
		{
				maxHp = maxHpBase + (int)Data.self.savePlayers [id].level * maxHpAddWithLevel;
				curAttackAttach = 0;
				curHurtMultiple = 1;
				curCritDamageMultiple = 1.5f;
				curRecoverHpNum = 0;
				curCoinAttach = 0;
				curDiamondAttach = 0;
				if (curPetI >= 0) {
						Pet pet = Data.self.pets [curPetI];
						curAttackAttach += (int)Data.self.GetBuffTotalNum (pet.buffs, Buff.Type.Attack, (int)Data.self.savePetLevels [curPetI]);
						maxHp += (int)Data.self.GetBuffTotalNum (pet.buffs, Buff.Type.MaxHp, (int)Data.self.savePetLevels [curPetI]);
						// The passive value grows with pet level, base plus addNumWithLevel per
						// level.
						SetAttributeWithPetPassiveSkill (pet.passiveSkill.type, pet.passiveSkill.baseNum + pet.passiveSkill.addNumWithLevel * (int)Data.self.savePetLevels [curPetI]);
				}
				if (curNormalWingI >= 0) {
						Buff[] buffs = Data.self.normalWings [curNormalWingI]._stages [curNormalWingStageI]._buffs;
						curAttackAttach += (int)Data.self.GetBuffTotalNum (buffs, Buff.Type.Attack, curNormalWingStageLevel);
						maxHp += (int)Data.self.GetBuffTotalNum (buffs, Buff.Type.MaxHp, curNormalWingStageLevel);
				}
		}

		/// <summary>
		/// HurtMultiple scales damage taken, CritDamageMultiple replaces the 1.5 default, RecoverHp
		/// is HP added once per second, and CoinAttach is added to each coin pickup. The int casts
		/// truncate, so 2.7 becomes 2, and types not listed change nothing.
		/// </summary>
		void SetAttributeWithPetPassiveSkill (Pet.PassiveSkill.Type type, float num)
		{
				switch (type) {
				case Pet.PassiveSkill.Type.HurtMultiple:
						curHurtMultiple *= num;
						break;
				case Pet.PassiveSkill.Type.CritDamageMultiple:
						curCritDamageMultiple = num;
						break;
				case Pet.PassiveSkill.Type.RecoverHp:
						curRecoverHpNum += (int)num;
						break;
				case Pet.PassiveSkill.Type.CoinAttach:
						curCoinAttach += (int)num;
						break;
				}
		}

		void OnTriggerEnter (Collider other)
		{
				if (other.gameObject.layer == Data.self.sceneLayer) {
						// Only the first of several overlapping ground triggers marks landing and
						// refills jumps.
						if (collideGroundNum == 0) {
								curIsCollideGround = true;
								curJumpNum = 2;
						}
						collideGroundNum++;
				}
		}

		void OnTriggerExit (Collider other)
		{
				if (other.gameObject.layer == Data.self.sceneLayer) {
						collideGroundNum--;
						if (collideGroundNum == 0) {
								curIsCollideGround = false;
						}
				}
		}

		/// <summary>
		/// Clip-end checks pair normalizedTime &gt;= 1 with IsName, so a previous clip still
		/// playing during a transition cannot end the new state early. Some branches call
		/// SetAnimParam directly, bypassing SetState's guards, for example to leave Skill.
		/// </summary>
		void SetCheckAnimState ()
		{
				curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo (0);
				switch (curStateType) {
				case StateType.Roll:
						if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("Roll")) {
								if (curIsOnRope) {
										SetAnimParam (StateType.OnRope);
								} else {
										SetAnimParam (StateType.Move);
								}
						}
						break;
				case StateType.HoldWall:
						Vector3 velocityV3 = myRigidbody.velocity;
						// Each frame, vertical speed is forced to holdWallSpeed, which gives the
						// slide down the wall.
						velocityV3.y = holdWallSpeed;
						myRigidbody.velocity = velocityV3;
						if (!curIsCollideWall) {
								SetAnimParam (StateType.Move);
						}
						break;
				case StateType.Attack:
						if (curAnimatorStateInfo.IsName ("Attack" + curAttackI)) {
								if (isAttackFire) {
										// The hit lands once the clip passes FireWithAima, for
										// example 0.4 of the way through. A buffered press then
										// advances to the next step only after that hit, and the
										// last step ends the combo once the clip passes 1.
										if (curAnimatorStateInfo.normalizedTime >= normalAttacks [curAttackI].FireWithAima) {
												isAttackFire = false;
												myRigidbody.velocity = Vector3.zero;
												SetAttackToEnemy (normalAttacks);
										}
								} else if (isNextAttack && curAttackI + 1 < normalAttacks.Length) {
										isAttackFire = true;
										isNextAttack = false;
										curAttackI++;
										myAnimator.SetInteger ("AttackI", curAttackI);
								} else if (curAnimatorStateInfo.normalizedTime > 1) {
										SetAnimParam (StateType.Move);
								}
						}
						break;
				case StateType.RunAttack:
						if (isAttackFire) {
								if (curAnimatorStateInfo.normalizedTime >= runAttacks [curAttackI].FireWithAima && curAnimatorStateInfo.IsName ("RunAttack" + curAttackI)) {
										isAttackFire = false;
										SetAttackToEnemy (runAttacks);
								}
						}
						if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("RunAttack" + curAttackI)) {
								myRigidbody.velocity = Vector3.zero;
								// The index advances at every clip end. A buffered press plays the
								// next step, otherwise the player returns to the rope or to Move,
								// and the next RunAttack entry resets the index to 0.
								curAttackI++;
								if (isNextAttack && curAttackI < runAttacks.Length) {
										isAttackFire = true;
										isNextAttack = false;
										myAnimator.SetInteger ("RunAttackI", curAttackI);
								} else if (curIsOnRope) {
										SetState (StateType.OnRope);
								} else {
										SetAnimParam (StateType.Move);
								}
						}
						break;
				case StateType.AttackOnRope:
						if (isAttackFire) {
								if (curAnimatorStateInfo.normalizedTime >= onRopeAttacks [curAttackI].FireWithAima && curAnimatorStateInfo.IsName ("AttackOnRope")) {
										isAttackFire = false;
										SetAttackToEnemy (onRopeAttacks);
								}
						}
						if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("AttackOnRope")) {
								myRigidbody.velocity = Vector3.zero;
								SetAnimParam (StateType.OnRope);
						}
						break;
				case StateType.Skill:
						// The skill's own object switching itself off is what ends the Skill
						// state.
						if (skills [curSkillI].skillParent.myObj.activeSelf == false) {
								SetAnimParam (StateType.Move);
						}
						break;
				case StateType.Hurt:
						if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("Hurt")) {
								SetAnimParam (StateType.Move);
						}
						break;
				case StateType.Bump:
						if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("Bump")) {
								SetAnimParam (StateType.Move);
								curIsDisControl = false;
						}
						break;
				case StateType.RollLoop:
						// RollLoop lasts as long as control is disabled, then drops to Jump.
						if (!curIsDisControl) {
								SetState (StateType.Jump);
						}
						break;
				case StateType.OnRope:
						if (!curIsOnRope) {
								SetState (StateType.Jump);
						}
						break;
				case StateType.Dead:
						// Clearing isWaitDead makes this run once per death. VIP revives are used
						// first, then the gift box while showTimes remains, then the dead panel.
						if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("Dead")) {
								isWaitDead = false;
								if (Data.self.curVipReviveNum > 0) {
										Data.self.isGiftAlreadyBuy = true;
										Data.self.curVipReviveNum--;
										UiMgr.self.gamePanel.SetVipRelive ();
										SetRevive ();
								} else if (DeadGiftBoxDataManager.showTimes > 0) 
								{
										DeadGiftBoxDataManager.Instances.deadGiftBoxUI.SetActive(true);
										DeadGiftBoxDataManager.showTimes--;
								} else {
										
										UiMgr.self.DeadPanelTF.gameObject.SetActive (true);
								}
						}
						break;
				case StateType.AttackStart:
						if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("AttackStart")) {
								curIsDisControl = false;
								// Undoes the 90 degree yaw that SetAnimParam applied when
								// AttackStart began.
								myTF.eulerAngles = Vector3.zero;
								SetState (StateType.Move);
						}
						break;
				case StateType.GameStart:
						if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("GameStart")) {
								curIsDisControl = false;
								SetState (StateType.Move);
						}
						break;
						
				case StateType.Win:
						if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName ("Win")) {
								SetState (StateType.Move);
						}
						break;
				}
		}

		/// <summary>
		/// Applies the side effects of entering a state, then writes "StateI" and curStateType.
		/// Re-entering the current state is allowed and is how repeated attack presses get
		/// buffered.
		/// </summary>
		void SetAnimParam (StateType stateType)
		{
				switch (stateType) {
				case StateType.Attack:
						// A new combo starts at step 0. A press while the current step's clip
						// plays only buffers the next step.
						if (curStateType != StateType.Attack) {
								isAttackFire = true;
								isNextAttack = false;
								curAttackI = 0;
								myAnimator.SetInteger ("AttackI", 0);
						} else if (curAnimatorStateInfo.IsName ("Attack" + curAttackI)) {
								isNextAttack = true;
						}
						break;
				case StateType.RunAttack:
						if (curStateType != StateType.RunAttack) {
								isAttackFire = true;
								isNextAttack = false;
								curAttackI = 0;
								myAnimator.SetInteger ("RunAttackI", 0);
						} else if (curIsCollideGround) {
								isNextAttack = true;
						}
						break;
				case StateType.AttackOnRope:
						if (curStateType != StateType.AttackOnRope) {
								isAttackFire = true;
								curAttackI = 0;
						}
						break;
				case StateType.HoldWall:
						myRigidbody.velocity = Vector3.zero;
						break;
				case StateType.Skill:
						isSkillFire = true;
						// Skill request 5 plays skills[3] but sends 5 to the animator: curSkillI 3
						// plus 2.
						if (willSkillI == 5) {
								curSkillI = willSkillI - 2;
								myAnimator.SetInteger ("SkillI", curSkillI + 2);
						} else {
								curSkillI = willSkillI;
								myAnimator.SetInteger ("SkillI", curSkillI);
						}
						skills [curSkillI].skillParent.gameObject.SetActive (true);
						break;
				case StateType.RollLoop:
						curRollLoopI = willRollLoopI;
						myAnimator.SetInteger ("RollLoopI", curRollLoopI);
						break;
				case StateType.Win:
						break;
				case StateType.AttackStart:
						myTF.eulerAngles = new Vector3 (0, 90, 0);
						break;
				}
				myAnimator.SetInteger ("StateI", (int)stateType);
				curStateType = stateType;
		}

		/// <summary>
		/// The transition guard. Skill yields only to Dead, since its normal end bypasses this
		/// method. HoldWall refuses attacks, Hurt refuses Attack, RollLoop refuses HoldWall,
		/// FlyMode refuses Jump, and Dead accepts only Move. Every other current state accepts any
		/// request.
		/// </summary>
		public void SetState (StateType stateType)
		{
				switch (curStateType) {
				case StateType.Skill:
						if (stateType != StateType.Dead) {
								return;
						}
						break;
				case StateType.HoldWall:
						if (stateType == StateType.Attack || stateType == StateType.RunAttack) {
								return;
						}
						break;
				case StateType.Hurt:
						if (stateType == StateType.Attack) {
								return;
						}
						break;
				case StateType.RollLoop:
						if (stateType == StateType.HoldWall) {
								return;
						}
						break;
				case StateType.FlyMode:
						if (stateType == StateType.Jump) {
								return;
						}
						break;
				case StateType.Dead:
						if (stateType != StateType.Move) {
								return;
						}
						break;
				}
				SetAnimParam (stateType);
		}

		void SetCheckData ()
		{
				// The countdown restarts on each SetAddCombo, and the combo resets only when it
				// crosses 0.
				if (curComboNumResetCD > 0) {
						curComboNumResetCD -= TimeMgr.deltaTime;
						if (curComboNumResetCD <= 0) {
								Data.self.curComboNum = 0;
						}
				}
		// The checks run in priority order: modes that always show the weapon, then attack states,
		// then the usual-show setting, which hides the weapon while rolling, holding a wall or on
		// a rope. curIsShowWeapen keeps objects from being toggled every frame.
		if (Data.self.curGameMode == GameMode.RunAttack || Data.self.isGameWin || Data.self.curChapterMode == ChapterMode.AttackEndless || Data.self.isCoinGain) {
				if (!curIsShowWeapen) {
						SetShowCurWeapon (true);
				}
		} else if (curStateType == StateType.RunAttack || curStateType == StateType.AttackOnRope || Data.self.curChapterMode == ChapterMode.AttackEndless) {
						if (!curIsShowWeapen) {
								SetShowCurWeapon (true);
						}
				} else if (isUsuallyShowWeapon) {
						if (curStateType == StateType.RollLoop || curStateType == StateType.HoldWall || curStateType == StateType.OnRope) {
								if (curIsShowWeapen) {
										SetShowCurWeapon (false);
								}
						} else if (!curIsShowWeapen) {
								SetShowCurWeapon (true);
						}
				} else if (curIsShowWeapen) {
						SetShowCurWeapon (false);
				}
				if (curConvertCoinBuffTime > 0) {
						curConvertCoinBuffTime -= TimeMgr.deltaTime;
						// While active, silver coins in range are swapped for pooled gold coins
						// that inherit the ability to move toward the player. Once the time
						// crosses 0, the end effect spawns once, because the outer check then
						// fails.
						if (curConvertCoinBuffTime > 0) {
								Collider[] curCoins = Physics.OverlapSphere (myTF.position, convertCoinBuffRadius, Data.self.triggerLayerMask);
								for (int i = 0; i < curCoins.Length; i++) {
										if (curCoins [i].CompareTag ("Coin") && curCoins [i].GetComponent<Coin> ()._coinEnum == Coin.CoinEnum.SilverCoin) {
												Data.self.objectPool.SetSpawn (CoinEffectObj, curCoins [i].transform.position, Quaternion.identity, null, true);
												Coin coin = Data.self.objectPool.SetSpawn (Data.self.goldCoinObj, curCoins [i].transform.position, Quaternion.identity, null, true).GetComponent<Coin> ();
												Coin originCoin = curCoins [i].GetComponent<Coin> ();
												if (originCoin.IsCanCoinMove || originCoin.stayForMove) {
														coin.IsCanCoinMove = true;
												}
												curCoins [i].gameObject.SetActive (false);
										}
								}
						} else {
								Data.self.objectPool.SetSpawn (propOverEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
						}
				}
				if (curMagnetBuffTime > 0) {
						curMagnetBuffTime -= TimeMgr.deltaTime;
						// Every coin in the radius is told to move toward the player each frame
						// while the magnet lasts.
						if (curMagnetBuffTime > 0) {
								Collider[] curCoins = Physics.OverlapSphere (myTF.position, magnetBuffRadius, Data.self.triggerLayerMask);
								for (int i = 0; i < curCoins.Length; i++) {
										if (curCoins [i].CompareTag ("Coin")) {
												curCoins [i].GetComponent<Coin> ().SetCoinMove ();

										}
								}
						} else {
								magnetBuffEffectTF.gameObject.SetActive (false);
								Data.self.objectPool.SetSpawn (propOverEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
						}
				}
				if (curShieldBuffTime > 0) {
						curShieldBuffTime -= TimeMgr.deltaTime;
						if (curShieldBuffTime <= 0) {
								shieldBuffEffectTF.gameObject.SetActive (false);
								Data.self.objectPool.SetSpawn (propOverEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
						}
				}
				// Only the current character's gain buff is ticked, with its attack multiplier of
				// 1.5 or animator speed of 3.
				if (Data.self.curPlayerI == 0) {
						AfterPlayer0Skill3Released ();
				} else if (Data.self.curPlayerI == 1) {
						AfterPlayer1Skill3Released (1.5f);
				} else if (Data.self.curPlayerI == 2) {
						AfterPlayer2Skill3Released (3f);
				}
				if (Data.self.curGameMode == GameMode.Run) {
						if (!isRunTrailShowed) {
								runTrailTF.gameObject.SetActive (true);
								isRunTrailShowed = true;
						}
				} else {
						if (isRunTrailShowed) {
								runTrailTF.gameObject.SetActive (false);
								isRunTrailShowed = false;
						}
				}
				if (curRecoverHpNum > 0) {
						// curRecoverHpCdTime starts at 0, so the first regen is immediate, and
						// each one after that is a second of TimeMgr time later.
						if (curRecoverHpCdTime <= TimeMgr.time) {
								SetRecoverHp (curRecoverHpNum);
								curRecoverHpCdTime = TimeMgr.time + 1;
						}
				}
		}

		void SetCheckKeyboard ()
		{
				if (Data.self.curGameMode == GameMode.RunAttack) {
						if (Input.GetKey (KeyCode.D)) {
								isKeyBoardControl = true;
								SetControlMove (true, true);
						} else if (Input.GetKey (KeyCode.A)) {
								isKeyBoardControl = true;
								SetControlMove (true, false);
						} else {
								isKeyBoardControl = false;
						}
				}
				// The number keys 1 to 3 request skills 0 to 2, and key 4 requests skill 5.
				if (Input.GetKeyDown (KeyCode.Space)) {
						SetControlJump ();
				}
				if (Input.GetKeyDown (KeyCode.J)) {
						SetControlRunAttack ();
				}
				if (Input.GetKeyDown (KeyCode.Alpha1)) {
						SetControlSkill (0);
				} else if (Input.GetKeyDown (KeyCode.Alpha2)) {
						SetControlSkill (1);
				} else if (Input.GetKeyDown (KeyCode.Alpha3)) {
						SetControlSkill (2);
				} else if (Input.GetKeyDown (KeyCode.Alpha4)) {
						SetControlSkill (5);
				}
		}

		/// <summary>
		/// Does nothing while wall-jumping, on a rope, hurt, attacking, flying or dead. Movement is
		/// along local forward, which the 0 or 180 degree yaw turns into world +z or -z.
		/// </summary>
		public void SetControlMove (bool isMove, bool isRight)
		{
				if (isJumpWall || curIsOnRope || curStateType == StateType.Hurt || curStateType == StateType.Attack || curStateType == StateType.FlyMode || curStateType == StateType.Dead) {
						return;
				}
				if (isMove && curIsDisControl == false) {
						if (curStateType != StateType.Skill) {
								// Facing only turns on the ground, so airborne input keeps the
								// current direction.
								if (curIsCollideGround) {
										SetSelfRotation (isRight);
								}
								if (!curIsCollideWall) {
										myTF.Translate (Vector3.forward * curMoveSpeed * TimeMgr.deltaTime);
										myAnimator.SetFloat ("Forward", 1);
								} else {
										myAnimator.SetFloat ("Forward", 0);
								}
						} else {
								// During a skill, the player moves only at the skill's own speed
								// and only when the skill allows it.
								if (skills [curSkillI].skillParent.curControlMoveSpeed > 0 && skills [curSkillI].skillParent.curIsControlMove) {
										if (!curIsCollideWall) {
												myTF.Translate (Vector3.forward * skills [curSkillI].skillParent.curControlMoveSpeed * TimeMgr.deltaTime);
										}
								}
						}
				} else {
						// Auto-attack and endless chapters keep the walk animation running when
						// there is no input.
						if (isAutoAttack == false && Data.self.curChapterMode != ChapterMode.AttackEndless) {
								myAnimator.SetFloat ("Forward", 0);
						}
				}
		}

		/// <summary>
		/// Yaw 0 faces right and 180 faces left. The rotation is written only when facing changes.
		/// </summary>
		void SetSelfRotation (bool isRight)
		{
				if (isRight) {
						if (!isLookRight) {
								myTF.eulerAngles = Vector3.zero;
								isLookRight = true;
						}
				} else {
						if (isLookRight) {
								myTF.eulerAngles = new Vector3 (0, 180, 0);
								isLookRight = false;
						}
				}
		}

		public void SetControlJump ()
		{
				if (curIsDisControl || curStateType == StateType.Bump || curStateType == StateType.Skill || curStateType == StateType.Dead) {
						return;
				}

				// A ground jump sets vertical speed and uses one of the two jumps, so one air jump
				// remains.
				if (curIsCollideGround) {
						curJumpNum--;
						Vector3 velocityV3 = myRigidbody.velocity;
						velocityV3.y = jumpSpeed;
						myRigidbody.velocity = velocityV3;
						SetState (StateType.Jump);
				} else if (curIsCollideWall) {
						// A wall jump clears all remaining jumps, turns away from the wall and
						// adds an instant velocity change. The new forward times 0.5, plus 1 up,
						// all times 20, gives 10 horizontal and 20 vertical.
						curJumpNum = 0;
						if (isLookRight) {
								isLookRight = false;
								myTF.rotation = Quaternion.Euler (new Vector3 (0, 180, 0));
						} else {
								myTF.rotation = Quaternion.Euler (Vector3.zero);
								isLookRight = true;
						}
						Vector3 forceV3 = myTF.forward * 0.5f;
						forceV3.y += 1;
						myRigidbody.AddForce (forceV3 * 20, ForceMode.VelocityChange);
						SetState (StateType.Roll);
						isJumpWall = true;
				} else if (curJumpNum > 0) {
						curJumpNum--;
						Vector3 velocityV3 = myRigidbody.velocity;
						velocityV3.y = jumpSpeed;
						myRigidbody.velocity = velocityV3;
						if (curStateType != StateType.FlyMode) {
								SetState (StateType.Roll);
						}
				}
		}
		public void SetControlAttack ()
		{
				if (Data.self.curChapterMode == ChapterMode.AttackEndless) {
						if (curIsDisControl || curStateType == StateType.Dead || curStateType == StateType.Skill) {
								return;
						}
						SetState (StateType.Attack);
				} else {
						if (curIsDisControl || curStateType == StateType.Dead || curStateType == StateType.Skill) {
								return;
						}
						// A plain attack is used when gamePanel.isDown is set, there are no
						// enemies or coin gain is active. Otherwise the nearest enemy in x/y reach
						// becomes the auto-attack target.
						if (UiMgr.self.gamePanel.isDown || Data.self.curAttackModeEnemyBionts.Count <= 0 || Data.self.isCoinGain) {
								SetState (StateType.Attack);
						} else {
								autoAttackTargetBiont = GetAttackModeMinDistanceWithEnemyInAttackDistance ();
								if (autoAttackTargetBiont == null) {
										SetState (StateType.Attack);
								} else {
										// The reach check uses the current combo step, or step 0
										// when the current one is the last.
										int attackI = 0;
										if (curAttackI + 1 < normalAttacks.Length) {
												attackI = curAttackI;
										}
										// A target within reach in full 3D distance is faced by
										// the sign of its z offset and attacked. Otherwise
										// isAutoAttack makes Update walk toward it.
										if (Vector3.Distance (autoAttackTargetBiont.myTF.position, myTF.position) <= bodyRadius + normalAttacks [attackI].Distance) {
												if (autoAttackTargetBiont.myTF.position.z - myTF.position.z > 0) {
														if (isLookRight == false) {
																SetSelfRotation (true);
														}
												} else {
														if (isLookRight) {
																SetSelfRotation (false);
														}
												}
												SetState (StateType.Attack);
												isAutoAttack = false;
										} else {
												isAutoAttack = true;
										}
								}
						}
				}
		}

		void SetCheckAutoAttack ()
		{
				// Target range is measured ignoring the z gap, so it compares only x and y
				// offsets. Without a target (an attack that found none in range leaves none) the
				// search runs again, and finding none ends auto-attack.
				if (autoAttackTargetBiont == null || autoAttackTargetBiont.isDead || (Vector3.Distance (autoAttackTargetBiont.myTF.position, new Vector3 (myTF.position.x, myTF.position.y, autoAttackTargetBiont.myTF.position.z)) > bodyRadius + normalAttacks [0].Distance)) {
						autoAttackTargetBiont = GetAttackModeMinDistanceWithEnemyInAttackDistance ();
				}
				
				// The player steps toward the target by the sign of the z gap, and
				// SetControlAttack then attacks once it is in reach.
				if (autoAttackTargetBiont == null) {
						isAutoAttack = false;
				} else {
						if (autoAttackTargetBiont.myTF.position.z - myTF.position.z > 0) {
								SetControlMove (true, true);
						} else {
								SetControlMove (true, false);
						}
						SetControlAttack ();
				}
		}

		public void SetControlRunAttack ()
		{
				if (curIsDisControl || curStateType == StateType.Bump || curStateType == StateType.Dead) {
						return;
				}
				// A rope attack needs the player on a rope with gravity turned off. Otherwise the
				// run-attack combo is used.
				if (curIsOnRope && myRigidbody.useGravity == false) {
						SetState (StateType.AttackOnRope);
				} else {
						SetState (StateType.RunAttack);
				}
		}

		public void SetFireFlyAttack ()
		{
				// The shot spawns one unit in front of the body centre along the facing direction.
				Data.self.objectPool.SetSpawn (_flyMode.fireEffectObj, bodyCenterV3 + myTF.forward, Quaternion.identity, null, true);
				Data.self.objectPool.SetSpawn (_flyMode.bulletObj, bodyCenterV3 + myTF.forward, Quaternion.identity, null, true);
		}

		public void SetControlSkill (int skillI)
		{
				if (curIsDisControl || curStateType == StateType.Skill || curStateType == StateType.Dead) {
						return;
				}
				willSkillI = skillI;
				SetState (StateType.Skill);
		}

		public bool GetIsCrit ()
		{
				// A rate of 0.25 crits about a quarter of the time, and a rate of 0 never crits.
				return curCritRate > UnityEngine.Random.Range (0f, 1f);
		}

		public override void SetReceiveAttack (int attack, Vector3 force)
		{
				// Hits are ignored after winning, during a skill or shield, once already dead, or
				// when the attack is zero or less.
				if (Data.self.isGameWin || curStateType == StateType.Skill || curShieldBuffTime > 0 || curHp <= 0 || attack <= 0) {
						return;
				}
				myRigidbody.AddForce (force, ForceMode.Impulse);
				// Knockback always applies, but HP drops only when savePassChapterI is 0 or more.
				// Damage is attack times curHurtMultiple, truncated, so 10 times 0.8 gives 8.
				if (Data.self.savePassChapterI >= 0) {
						curHp -= (int)(attack * curHurtMultiple);
				}
		
				// The Hurt reaction plays only in RunAttack mode. Death sets isWaitDead so that
				// SetCheckAnimState acts once the Dead clip ends.
				if (curHp > 0) {
						if (Data.self.curGameMode == GameMode.RunAttack) {
								SetState (StateType.Hurt);
						}
				} else {
						isWaitDead = true;
						SetState (StateType.Dead);
				}
				UiMgr.self.gamePanel.setBeAttack ();
		}

		public void SetReceiveForce (Vector3 force)
		{
				myRigidbody.AddForce (force, ForceMode.Impulse);
		}

		public void SetWeapon (int weaponI)
		{
				// Objects are swapped only while a weapon is shown. When hidden, SetShowCurWeapon
				// later shows curWeaponI, so that field must already hold weaponI.
				if (curIsShowWeapen) {
						for (int i = 0; i < weapons.Length; i++) {
								for (int j = 0; j < weapons [i].TFs.Length; j++) {
										weapons [i].TFs [j].gameObject.SetActive (false);
								}
						}
						for (int i = 0; i < weapons [weaponI].TFs.Length; i++) {
								weapons [weaponI].TFs [i].gameObject.SetActive (true);
						}
				}
				// Example crit: critRateBase 0.1 plus 0.02 per level at level 5 gives 0.2.
				curWeaponAttack = weapons [weaponI].attackBase + weapons [weaponI].attackAddWithLevel * curWeaponsLevel;
				curCritRate = weapons [weaponI].critRateBase + weapons [weaponI].critRateAddWithLevel * curWeaponsLevel;
		}

		void SetShowCurWeapon (bool isShow)
		{
				for (int i = 0; i < weapons [curWeaponI].TFs.Length; i++) {
						weapons [curWeaponI].TFs [i].gameObject.SetActive (isShow);
				}
				// SetCheckData compares against this flag to decide whether visibility must
				// change.
				curIsShowWeapen = isShow;
		}

		public void SetAddCombo ()
		{
				// The max combo is raised whenever the running count passes it, and the reset
				// timer restarts at 5 seconds.
				Data.self.curComboNum++;
				if (Data.self.curMaxComboNum < Data.self.curComboNum) {
						Data.self.curMaxComboNum = Data.self.curComboNum;
				}
				curComboNumResetCD = comboNumResetCD;
		}

		public void SetAddCoin (int num)
		{
				// The pet coin bonus is added to each pickup, so 1 coin with a bonus of 2 adds 3
				// to both totals.
				Data.self.saveCoin += num + curCoinAttach;
				Data.self.curCoinGetNum += num + curCoinAttach;
				Data.self.objectPool.SetSpawn (CoinEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
		}

		public void SetAddDiamond (int num)
		{
				Data.self.saveDiamond += num;
				Data.self.curDiamondGetNum += num + curDiamondAttach;
				Data.self.objectPool.SetSpawn (DiamondEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
				Data.self.tempDiamondNum = 0;
		}

		public void SetJumpNum (int jumpNum)
		{
				curJumpNum = jumpNum;
		}

		/// <summary>
		/// Uses curAttackI as the index into attacks, so the caller's array and index must match.
		/// Enemy-layer colliders must carry a Biont, and attackSpeakACs must not be empty.
		/// </summary>
		void SetAttackToEnemy (AttackClass[] attacks)
		{
				myRigidbody.AddForce (myTF.forward * attacks [curAttackI].selfForceForward, ForceMode.VelocityChange);
				myRigidbody.AddForce (myTF.up * attacks [curAttackI].selfForceUp, ForceMode.VelocityChange);
				for (int i = 0; i < attacks [curAttackI].KnifeLightTFs.Length; i++) {
						attacks [curAttackI].KnifeLightTFs [i].gameObject.SetActive (true);
				}
				for (int i = 0; i < attacks [curAttackI].SelfEffectObjs.Length; i++) {
						Data.self.objectPool.SetSpawn (attacks [curAttackI].SelfEffectObjs [i], myTF.position, myTF.rotation, null, true);
				}
				if (attacks [curAttackI].Distance > 0) {
						Collider[] curEnemiesColliders = Physics.OverlapSphere (myTF.position, bodyRadius + attacks [curAttackI].Distance, Data.self.enemyLayerMask);
						bool isAttack = false;
						for (int i = 0; i < curEnemiesColliders.Length; i++) {
								Biont biont = curEnemiesColliders [i].GetComponent<Biont> ();
								// Only enemies in the front half are hit: the angle between their
								// offset and forward must be under 90 degrees.
								if (Vector3.Angle (biont.myTF.position - myTF.position, myTF.forward) < 90) {
										float forceZ = biont.myTF.position.z - myTF.position.z;
										// The z push points toward the target, and Lerp clamps, so
										// targets beyond Distance get minForceZ. Example: max 10,
										// min 2, Distance 2 and a gap of 1 give 6. Distance is
										// above 0 here, so the division is defined.
										Vector3 force = new Vector3 (0, attacks [curAttackI].ForceY, Mathf.Sign (forceZ) * Mathf.Lerp (attacks [curAttackI].maxForceZ, attacks [curAttackI].minForceZ, Mathf.Abs (forceZ) / attacks [curAttackI].Distance));
										if (Data.self.curGameMode == GameMode.RunAttack || Data.self.isCoinGain) {
												bool isCrit = GetIsCrit ();
												// Damage is weapon plus attach, times the step
												// multiplier, times the crit multiplier on a crit,
												// truncated, then passed through Tool.GetAddRandom.
												// Other game modes deal a flat 1.
												biont.SetReceiveAttack (Tool.GetAddRandom ((int)((curWeaponAttack + curAttackAttach) * attacks [curAttackI].attackMultiple * (isCrit ? curCritDamageMultiple : 1))), force, isCrit);
										} else {
												biont.SetReceiveAttack (1, force);
										}
										for (int j = 0; j < attackEnemyEffectObjs.Length; j++) {
												Data.self.objectPool.SetSpawn (attackEnemyEffectObjs [j], biont.bodyCenterV3, Quaternion.identity, null, true);
										}
										isAttack = true;
										if (attacks [curAttackI].hitAC != null) {
												Data.self.SetPlayEffectAC (attacks [curAttackI].hitAC);
										}
								}
						}
						// The miss sound plays only when nothing was hit and miss clips exist.
						if (!isAttack && attackMissACs.Length > 0) {
								Data.self.SetPlayEffectAC (attackMissACs [UnityEngine.Random.Range (0, attackMissACs.Length)]);
						}
				}
				// The voice line plays with a chance of one in attacks.Length, so 3 steps give 1
				// in 3.
				int atkI = UnityEngine.Random.Range (0, attacks.Length);
				if (atkI == 0) {
						Data.self.SetPlayEffectAC (attackSpeakACs [UnityEngine.Random.Range (0, attackSpeakACs.Length)]);
				}
		}

		public void SetFlyModeState (bool isToFlyMode)
		{
				if (isToFlyMode) {
						SetState (StateType.FlyMode);
						// Without an equipped wing, the first wing's first stage is attached for
						// flight and destroyed on leaving.
						if (curNormalWingI < 0) {
								SetInstantiateWing (Data.self.normalWings [0]._stages [0].wingWithPlayers [id].gameObject);
						}
				} else {
						SetState (StateType.Move);
						if (curNormalWingI < 0) {
								Destroy (curWingTF.gameObject);
						}
				}
				// The shadow object is turned off and Update skips SetShadow while in FlyMode.
				_flyMode.impactWaveTF.gameObject.SetActive (isToFlyMode);
				shadowTF.gameObject.SetActive (!isToFlyMode);
		}

		void SetInstantiateWing (GameObject wingObj)
		{
				curWingTF = Instantiate (wingObj).transform;
				// Passing false keeps the prefab's local transform under wingsParentTF.
				curWingTF.SetParent (wingsParentTF, false);
				// Switches the animator, material scroll and particles to scaled game time by
				// removing the components that ignore time scale.
				curWingTF.GetComponentInChildren<Animator> ().updateMode = AnimatorUpdateMode.Normal;
				ChangeMaterialOffest changeMAT = curWingTF.GetComponentInChildren<ChangeMaterialOffest> ();
				if (changeMAT != null) {
						changeMAT.isIgnoreTimeScale = false;
				}
				foreach (var item in curWingTF.GetComponentsInChildren<ParticleIgnoreTimeScale>()) {
						Destroy (item);
				}
		}

		public void SetFlyModeMove ()
		{
				Vector3 inputPositionV3 = CameraMgr.self.mainCameraTF.GetComponent<Camera> ().ScreenToViewportPoint (Input.mousePosition);
				// Pointer positions in the top or bottom tenth of the viewport are ignored.
				if (inputPositionV3.y < 0.1f || inputPositionV3.y > 0.9f) {
						return;
				}
				Vector3 inputDirectionV3 = CameraMgr.self.mainCameraTF.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition).direction;
				inputDirectionV3.z = 0;
				inputPositionV3 = myTF.position;
				// x and z are kept and only height is set. The tangent of the angle between camera
				// forward and the flattened pointer ray, times the x gap to the camera, gives the
				// offset from camera height. A 10 unit gap at 45 degrees puts it 10 away, and the
				// capsule centre offset then aligns the body centre.
				inputPositionV3.y = CameraMgr.self.mainCameraTF.position.y - capsuleColliderCenterV3.y + (CameraMgr.self.mainCameraTF.position.x - myTF.position.x) * Mathf.Sign (inputDirectionV3.y) * Mathf.Tan (Tool.GetAngleToRadian (Vector3.Angle (CameraMgr.self.mainCameraTF.forward, inputDirectionV3)));
				myTF.position = inputPositionV3;
		}

		public void SetMoveState ()
		{
				SetState (StateType.Move);
				myAnimator.SetFloat ("Forward", 1);
		}

		public void SetOnRopeState (bool isToOnRope)
		{
				// Repeated calls with the same value are ignored. Entering a rope stops all
				// motion, and leaving it drops into Jump.
				if (isToOnRope == curIsOnRope) {
						return;
				}
				curIsOnRope = isToOnRope;
				if (isToOnRope) {
						SetState (StateType.OnRope);
						myRigidbody.velocity = Vector3.zero;
				} else {
						SetState (StateType.Jump);
				}
		}

		public void SetWinState ()
		{
				// Endless chapters never play the win sequence.
				if (Data.self.curChapterMode == ChapterMode.AttackEndless) {
						return;
				}
				StartCoroutine (StartWinState ());
		}

		IEnumerator StartWinState ()
		{
				WaitForSeconds tempWFS = new WaitForSeconds (0.1f);
				// Polls every 0.1 seconds because SetState cannot leave Skill until the skill ends
				// itself.
				while (curStateType == StateType.Skill) {
						yield return tempWFS;
				}
				yield return UiMgr.self.gamePanel.setPlayerDialogue (UiMgr.DialogueEnum.EndDia);
				// Control is taken away before the Win clip. Returning to Move afterwards does not
				// restore it.
				curIsDisControl = true;
				SetState (StateType.Win);
				yield return new WaitForSeconds (2);
				UiMgr.self.GameWinPanelTF.gameObject.SetActive (true);
		}

		public void SetAttackStartState ()
		{
				SetState (StateType.AttackStart);
				// Control is re-enabled by SetCheckAnimState once the clip ends.
				curIsDisControl = true;
		}

		public void SetGameStartState ()
		{
				SetState (StateType.GameStart);
				curIsDisControl = true;
		}

		public void SetRollLoopState (int rollLoopI)
		{
				// Asking for the loop already playing does nothing, so the clip is not restarted.
				if (curRollLoopI == rollLoopI && curStateType == StateType.RollLoop) {
						return;
				}
				willRollLoopI = rollLoopI;
				SetState (StateType.RollLoop);
		}

		public void SetBumpState ()
		{
				SetState (StateType.Bump);
		}

		public void SetConvertCoinBuff ()
		{
				Data.self.objectPool.SetSpawn (PropEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
				// Each pickup restarts the full duration instead of adding to it.
				curConvertCoinBuffTime = convertCoinBuffTime;
		}

		public void SetMagnetBuff ()
		{
				magnetBuffEffectTF.gameObject.SetActive (true);
				curMagnetBuffTime = magnetBuffTime;
		}

		public void SetRecoverHp (float multiple)
		{
				Data.self.objectPool.SetSpawn (RecoverHpEffectObj, myTF.position, Quaternion.identity, spawnParentTF, true);
				// Heals a fraction of maxHp, truncated and capped. With curHp 50, maxHp 105 and
				// 0.3 the result is 81.
				curHp = (int)(curHp + maxHp * multiple);
				if (curHp > maxHp) {
						curHp = maxHp;
				}
		}

		/// <summary>
		/// Flat heal used by the once-per-second pet regen, capped at maxHp.
		/// </summary>
		public void SetRecoverHp (int num)
		{
				curHp += num;
				if (curHp > maxHp) {
						curHp = maxHp;
				}
		}

		public void SetShieldBuff ()
		{
				// SetCheckData hides the effect when the time runs out.
				curShieldBuffTime = shieldBuffTime;
				shieldBuffEffectTF.gameObject.SetActive (true);
		}

		public void SetPlayer0GainBuff ()
		{
				curPlayer0GainBuffTime = player0GainBuffTime;
				player0GainBuffEffectTF.gameObject.SetActive (true);
				// Outside endless chapters speed is doubled. It multiplies the current speed, so a
				// second activation before expiry gives four times, until RecoverBackRunState
				// restores moveSpeed.
				if (Data.self.curChapterMode == ChapterMode.AttackEndless) {
						player0BottomEffectTF.gameObject.SetActive (false);
				} else {
						acceleratePlayeWalkSpeed (true, 2f);
				}
		}

		public void SetPlayer1GainBuff ()
		{
				// The next tick multiplies attack once by 1.5.
				isIncreaseOver = false;
				curPlayer1GainBuffTime = player1GainBuffTime;
				player0GainBuffEffectTF.gameObject.SetActive (true);
		}

		public void SetPlayer2GainBuff ()
		{
				curPlayer2GainBuffTime = player2GainBuffTime;
				// Only the timer starts here. SetCheckData raises animator speed during attack
				// clips.
				player0GainBuffEffectTF.gameObject.SetActive (true);
		}

		public void SetRevive ()
		{
		
		
				Data.self.objectPool.SetSpawn (ReviveEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
				Data.self.SetPlayEffectAC (reviveAC);
				// SetInit restores full HP and Move state, and the shield then protects the
				// revived player for shieldBuffTime.
				SetInit ();
				SetShieldBuff ();
				UiMgr.self.gamePanel.reSetSkillCd ();
		}



		/// <summary>
		/// Picks the closest enemy by 3D distance among those whose x/y distance is within step 0's
		/// reach. Returns null when the list is empty or none is in reach.
		/// </summary>
		Biont GetAttackModeMinDistanceWithEnemyInAttackDistance ()
		{
				float distance = int.MaxValue;
				Biont targetBiont = null;
				for (int i = 0; i < Data.self.curAttackModeEnemyBionts.Count; i++) {
						Biont curBiont = Data.self.curAttackModeEnemyBionts [i];
						float curDistance = Vector3.Distance (myTF.position, curBiont.myTF.position);
						if (curDistance < distance) {
								if (Vector3.Distance (curBiont.myTF.position, new Vector3 (myTF.position.x, myTF.position.y, curBiont.myTF.position.z)) <= normalAttacks [0].Distance + bodyRadius) {
										distance = curDistance;
										targetBiont = curBiont;
								}
						}
				}
		
				return targetBiont;
		}

		public void acceleratePlayeWalkSpeed (bool isSpeedWalk, float accelerateWalkTimes)
		{
				// Passing false changes nothing. The value stacks onto curMoveSpeed and is undone
				// only by a reset to moveSpeed.
				if (isSpeedWalk) {
						accelerateWalkValue = accelerateWalkTimes;
						curMoveSpeed *= accelerateWalkTimes;
				}
		}

		public void increasePlayerAttack (float increaseTimes)
		{
				// Truncates, so 15 times 1.5 gives 22.
				curWeaponAttack = (int)(curWeaponAttack * increaseTimes);
				isIncreaseOver = true;
		}
	
		void AfterPlayer0Skill3Released ()
		{
				// Leaving RunAttack mode ends the effect at once, and RecoverBackRunState then
				// repeats each frame until the timer runs out.
				if (curPlayer0GainBuffTime > 0) {
						curPlayer0GainBuffTime -= TimeMgr.deltaTime;
		
						if (Data.self.curGameMode != GameMode.RunAttack) {
								RecoverBackRunState ();
								return;
						}

						if (curPlayer0GainBuffTime <= 0) {
								RecoverBackRunState ();
						}
				
				}
		}
	
		void AfterPlayer1Skill3Released (float increaseAttackTimes)
		{
				if (curPlayer1GainBuffTime > 0) {
						curPlayer1GainBuffTime -= TimeMgr.deltaTime;
				
						if (Data.self.curGameMode != GameMode.RunAttack) {
								RecoverBackRunState ();
								return;
						}

						if (curPlayer1GainBuffTime <= 0) {
								RecoverBackRunState ();
						} else {
								// The multiplier is applied once, on the first active tick after
								// SetPlayer1GainBuff clears isIncreaseOver.
								if (!isIncreaseOver) {
										increasePlayerAttack (increaseAttackTimes);
								}
						}
				
				}
		}

		void AfterPlayer2Skill3Released (float accelerateAttackTimes)
		{
				if (curPlayer2GainBuffTime > 0) {
						curPlayer2GainBuffTime -= TimeMgr.deltaTime;
				
						if (Data.self.curGameMode != GameMode.RunAttack) {
								RecoverBackRunState ();
								return;
						}
				
						if (curPlayer2GainBuffTime <= 0) {
								RecoverBackRunState ();
						} else {
								curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo (0);
								// The speed-up starts only when an attack clip is playing and
								// stays until the buff ends.
								if (curAnimatorStateInfo.IsName ("RunAttack0")
					            || curAnimatorStateInfo.IsName ("RunAttack1")
					            || curAnimatorStateInfo.IsName ("RunAttack2")
					            || curAnimatorStateInfo.IsName ("RunAttack3")
					            || curAnimatorStateInfo.IsName ("RunAttack4")
					            || curAnimatorStateInfo.IsName ("Attack0")
					            || curAnimatorStateInfo.IsName ("Attack1")
					            || curAnimatorStateInfo.IsName ("Attack2")
					            || curAnimatorStateInfo.IsName ("Attack3")
					            || curAnimatorStateInfo.IsName ("Attack4")
					            || curAnimatorStateInfo.IsName ("Attack5")) {

										accelerateAttackValue = accelerateAttackTimes;
										myAnimator.speed = accelerateAttackTimes;
								}
						}
				
				}
		}

		/// <summary>
		/// Which stat is restored depends on curPlayerI, not on which buff ran. Player 1's attack
		/// is rebuilt from the saved weapon and curWeaponsLevel, which leaves out curAttackAttach,
		/// kept separately.
		/// </summary>
		void RecoverBackRunState ()
		{
				player0GainBuffEffectTF.gameObject.SetActive (false);
		
				if (Data.self.curPlayerI == 0) {
						curMoveSpeed = moveSpeed;
						return;
				} else if (Data.self.curPlayerI == 1) {
						curWeaponAttack = weapons [(int)Data.self.savePlayers [id].weaponI].attackBase + weapons [(int)Data.self.savePlayers [id].weaponI].attackAddWithLevel * curWeaponsLevel;
				} else if (Data.self.curPlayerI == 2) {
						myAnimator.speed = 1;
				}
		}
}
