/*
 * Holds the game's shared state in one scene object reached through the static self: per-run
 * counters, audio sources, prefabs, physics layer masks and the values kept across sessions. Awake
 * creates the save entries, sets self, derives the layer masks, then loads saved values from
 * PlayerPrefs with SetLoadData and adjusts them (skills and tutorial step from chapter progress,
 * VIP wings). SetSaveData writes the same fields back under the same keys, so the two methods must
 * change together. The ObscuredInt and ObscuredBool save fields are converted to and from int and
 * bool at each PlayerPrefs call. SetInitData resets the per-run counters before a run, the Use
 * methods spend currencies only when the whole cost is covered, and the log methods fill records
 * and pass them to Logment.self.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using LitJson;
using KV.EditorTool;

public class Data : MonoBehaviour
{
    public const string STATE_I_STR = "StateI";
    public const int CONVERT_WAVE_DIVISOR = 3;

    /// <summary>
    /// Assigned in Awake; SetLoadData, SetInitData, SetDeathLog and GetMaxUnlockChapterI read
    /// fields through it, so they only work once Awake has run.
    /// </summary>
    public static Data self;

    /// <summary>
    /// These per-offer show counters restart at zero in every session, because Awake resets them
    /// and none of them is saved.
    /// </summary>
    [NonSerialized] public int heroBagShowTimesRole;
    [NonSerialized] public int heroBagShowTimesChapter;
    [NonSerialized] public int heroBagShowTimesWing;
    [NonSerialized] public int heroBagShowTimesPet;

    [NonSerialized] public int greenBagShowTimesRole;
    [NonSerialized] public int greenBagShowTimesChapter;
    [NonSerialized] public int greenBagShowTimesWing;
    [NonSerialized] public int greenBagShowTimesPet;

    [NonSerialized] public int saleBagShowTimesRole;
    [NonSerialized] public int saleBagShowTimesChapter;
    [NonSerialized] public int saleBagShowTimesWing;
    [NonSerialized] public int saleBagShowTimesPet;

    [NonSerialized] public int heroBagShowMaxTimesRole;
    [NonSerialized] public int heroBagShowMaxTimesChapter;
    [NonSerialized] public int heroBagShowMaxTimesWing;
    [NonSerialized] public int heroBagShowMaxTimesPet;

    [NonSerialized] public int greenBagShowMaxTimesRole;
    [NonSerialized] public int greenBagShowMaxTimesChapter;
    [NonSerialized] public int greenBagShowMaxTimesWing;
    [NonSerialized] public int greenBagShowMaxTimesPet;

    [NonSerialized] public int saleBagShowMaxTimesRole;
    [NonSerialized] public int saleBagShowMaxTimesChapter;
    [NonSerialized] public int saleBagShowMaxTimesWing;
    [NonSerialized] public int saleBagShowMaxTimesPet;

    [NonSerialized] public int heroBagRoleProbability;
    [NonSerialized] public int heroBagChapterProbability;
    [NonSerialized] public int heroBagWingProbability;
    [NonSerialized] public int heroBagPetProbability;

    [NonSerialized] public int greenBagRoleProbability;
    [NonSerialized] public int greenBagChapterProbability;
    [NonSerialized] public int greenBagWingProbability;
    [NonSerialized] public int greenBagPetProbability;

    [NonSerialized] public int saleBagRoleProbability;
    [NonSerialized] public int saleBagChapterProbability;
    [NonSerialized] public int saleBagWingProbability;
    [NonSerialized] public int saleBagPetProbability;

    /// <summary>
    /// The setter is private, so CurEnemyLevelI below is the only way to change this value, and its
    /// cap always applies.
    /// </summary>
    public int curEnemyLevelI { get; private set; }

    /// <summary>
    /// Caps the stored level at 4: a value of 7 or 5 is stored as 4, while 3 is stored as 3. Values
    /// below 5, negatives included, are kept unchanged.
    /// </summary>
    public void CurEnemyLevelI(int value)
    {
        if(value >= 5)
        {
            curEnemyLevelI = 4;
        }
        else
        {
            curEnemyLevelI = value;
        }
    }

    public AudioSource bgAS;
    public AudioSource effectAS;
    public AudioSource speakAS;

    /// <summary>
    /// Not set in the Inspector; Awake looks it up by scene object name.
    /// </summary>
    [NonSerialized]
    public Pool objectPool;
    public Pool uiPool;
    public UpdateGame updateGame;
    public CameraMgr cameraMgr;

    public Player[] players;
    public Pet[] pets;
    public GameObject silverCoinObj;
    public GameObject goldCoinObj;
    public GameObject diamondObj;
    public GameObject uiCritHurtNumObj;
    public GameObject uiHurtNumObj;

    /// <summary>
    /// Layer indices and masks are derived once in Awake from the project's layer names, so
    /// renaming a layer in the project settings changes them.
    /// </summary>
    [NonSerialized]
    public int playerLayer;
    [NonSerialized]
    public int enemyLayer;
    [NonSerialized]
    public int sceneLayer;
    [NonSerialized]
    public LayerMask playerBullentLayerMask;
    [NonSerialized]
    public LayerMask enemyLayerMask;
    [NonSerialized]
    public LayerMask sceneLayerMask;
    [NonSerialized]
    public LayerMask playerLayerMask;
    [NonSerialized]
    public LayerMask triggerLayerMask;

    /// <summary>
    /// Cleared, together with the enemy count below, by SetInitData at the start of each run.
    /// </summary>
    public List<Biont> curAttackModeEnemyBionts = new List<Biont>();
    public int curAttackModeEnemyNum;

    [NonSerialized]
    public bool isGameWin;
    [NonSerialized]
    public bool isGameOver;
    [NonSerialized]
    public int curPlayerI;
    [NonSerialized]
    public int curKillEnemyNum;

    [NonSerialized]
    public bool isBossChapter;
    [NonSerialized]
    public int curChapterI;

    [Hide]
    public GameMode curGameMode;

    [Hide]
    public ChapterMode curChapterMode;

    [NonSerialized]
    public int curComboNum;
    [NonSerialized]
    public int curMaxComboNum;

    [NonSerialized]
    public int curVipReviveNum;
    [NonSerialized]
    public int curCoinGetNum;
    [NonSerialized]
    public int curDiamondGetNum;
    [NonSerialized]
    public int curPayReviveNum;
    [NonSerialized]
    public int curUseShieldNum;
    [NonSerialized]
    public RunAttackModeBegin curRunAttackModeBegin;
    [NonSerialized]
    public AttackEndless curAttackEndless;
    [NonSerialized]
    public PureAttackSceneData curPureAttackEndless;

    [NonSerialized]
    public int curPetI;

    /// <summary>
    /// Designer-set wing data: each wing has stages, and each stage has its visuals per player, a
    /// maximum level and buffs. Saved progress for a wing is stored separately in SaveNormalWing as
    /// a stage index and a level within that stage.
    /// </summary>
    [Serializable]
    public class NormalWing
    {
        [Serializable]
        public class Stage
        {
            public Transform[] wingWithPlayers;
            public int maxLevel;
            public Buff[] _buffs;
        }

        public Stage[] _stages;
    }

    public NormalWing[] normalWings;

    /// <summary>
    /// Saved progress for one role. SetLoadData fills it with defaults of level 0, weapons level 1,
    /// weapon 0 and wing -1, where -1 means no wing is equipped.
    /// </summary>
    [Serializable]
    public class SavePlayer
    {
        public ObscuredInt level;

        public ObscuredInt weaponsLevel;

        public ObscuredInt weaponI;

        public ObscuredInt normalWingI;
    }
    [Serializable]
    public class SaveNormalWing
    {
        public ObscuredInt stageI;
        public ObscuredInt stageLevel;
    }

    [NonSerialized]
    public ObscuredInt saveCoin;
    [NonSerialized]
    public ObscuredInt saveDiamond;

    [NonSerialized]
    public ObscuredInt savePetI;
    [NonSerialized]
    public ObscuredInt savePetFood;

    /// <summary>
    /// These three flags are visible in the Inspector, but SetLoadData overwrites them in Awake, so
    /// values set there have no effect at runtime.
    /// </summary>
    public ObscuredBool isHeroBagBuyed;        // 是否购买超值礼包，后面不再出现
    public ObscuredBool isGreenBagBuyed;
    public ObscuredBool isSaleBagBuyed;
    [NonSerialized]
    public ObscuredBool isPlayer0Skill4Buyed;
    [NonSerialized]
    public ObscuredBool isPlayer1Skill4Buyed;
    [NonSerialized]
    public ObscuredBool isPlayer2Skill4Buyed;
    [NonSerialized]
    public ObscuredBool saveIsVip0;
    [NonSerialized]
    public ObscuredBool saveIsVip1;
    [NonSerialized]
    public ObscuredBool saveIsVip2;
    [NonSerialized]
    public ObscuredBool saveIsVip3;
    /// <summary>
    /// The array starts with three null slots, and Awake fills them before SetLoadData writes their
    /// fields. The index is the role, and curPlayerI selects the current role from it.
    /// </summary>
    [NonSerialized]
    public SavePlayer[] savePlayers = new SavePlayer[3];
    /// <summary>
    /// Five wing progress slots, indexed by a player's normalWingI when it is 0 or more.
    /// </summary>
    [NonSerialized]
    public SaveNormalWing[] saveNormalWings = new SaveNormalWing[5];

    [NonSerialized]
    public ObscuredInt saveGameTeachI;
    [NonSerialized]
    public ObscuredInt saveShieldNum;
    [NonSerialized]
    public ObscuredBool saveIsMusic;
    [NonSerialized]
    public ObscuredBool saveIsLeftHand;
    [NonSerialized]
    public ObscuredInt saveEquipPetI;
    [NonSerialized]
    public ObscuredInt saveUpdateVersion;
    [NonSerialized]
    public ObscuredInt saveLastPayDayOfYear;
    [NonSerialized]
    public ObscuredInt saveDayPayRmbNum;
    [NonSerialized]
    public ObscuredInt saveAllPayRmbNum;
    [NonSerialized]
    public ObscuredInt savePassChapterI;
    [NonSerialized]
    public ObscuredInt saveCoinPassChapterI;
    /// <summary>
    /// Indexed by the type argument of SetUseWingDeb, so valid types are 0 to 2.
    /// </summary>
    [NonSerialized]
    public ObscuredInt[] saveOrderWingDebs = new ObscuredInt[3];
    [NonSerialized]
    public ObscuredInt[] savePetLevels = new ObscuredInt[5];
    /// <summary>
    /// Holds one entry per chapter, and its length of 30 sets the highest chapter index that
    /// GetMaxUnlockChapterI can return.
    /// </summary>
    [NonSerialized]
    public ObscuredInt[] saveMissions = new ObscuredInt[30];
    /// <summary>
    /// This field is serialized, unlike its neighbours, but SetLoadData replaces every element with
    /// the saved value or 0.
    /// </summary>
    public ObscuredInt[] saveCoinMissions = new ObscuredInt[10];
    [NonSerialized]
    public ObscuredBool saveIsShowNewChapter;
    [NonSerialized]
    public ObscuredInt savePayNum;
    [NonSerialized]
    public ObscuredInt saveAttackEndlessConvertWaveNum;
    [NonSerialized]
    public ObscuredInt saveAttackEndlessPlayerI;
    /// <summary>
    /// Stays null until Awake sizes it to the number of AI entries in attackEndlessRank, so
    /// SetLoadData and SetSaveData must not run before Awake.
    /// </summary>
    [NonSerialized]
    public ObscuredInt[] saveAIAttackEndlessConvertWaveNums;
    [NonSerialized]
    public ObscuredBool saveIsSecondLogin;
    [NonSerialized]
    public bool saveIsOnlinePack;
    [NonSerialized]
    public ObscuredBool[] saveIsSkills = new ObscuredBool[3];
    public AttackEndlessRank attackEndlessRank;

    public int minNeedUpdateChapterI;
    public int willUpdateVersion;

    [TextArea]
    public string UpdateAddress;

    public AudioClip springAC;

    [Serializable]
    public class Build
    {
        public bool isClearData;
        public bool isAllChapterPass;
        public bool isDirectStart;
        public bool isWWW;
    }
    /// <summary>
    /// Build-time switches: Awake reads isClearData to wipe every saved key before loading, and
    /// isAllChapterPass to mark all chapters as passed after loading.
    /// </summary>
    public Build build;

    public ChannelType channelType;

    [NonSerialized]
    public ObscuredBool isGiftAlreadyBuy;

    /// <summary>
    /// Visible in the Inspector, but loaded in Awake and saved under the key
    /// "savePureAttackProgress", so the saved value replaces any Inspector value.
    /// </summary>
    public int savePureAttackProgress;

    [NonSerialized]
    public CoinGainChapter curCoinGainChapter;

    public bool isCoinGain;
    public bool isInVipCoin;
    public bool isInMainAttack;
    public int tempDiamondNum;

    public enum otherGiftType
    {
        OneVipGift,
        PetPack,
        Player1PackGift,
        Player2PackGift,
        NONE,
    }

    public int infiniteCount;

    void Awake()
    {
        // The array must exist before SetLoadData runs, because the load loop walks its length and
        // reads the matching aiDatas entry for its default.
        saveAIAttackEndlessConvertWaveNums = new ObscuredInt[attackEndlessRank.aiDatas.Length];

        // The save entries are created here, before self is set and before loading, because
        // SetLoadData assigns fields on each element and would throw on null slots.
        for(int i=0; i<savePlayers.Length; i++)
        {
            savePlayers[i] = new SavePlayer();
        }
        
        for(int i=0; i<saveNormalWings.Length; i++)
        {
            saveNormalWings[i] = new SaveNormalWing();
        }

        // Must come before SetLoadData, which compares self.saveLastPayDayOfYear.
        self = this;

        // GameObject.Find returns null when no object has this name, and GetComponent would then
        // throw, so the scene needs an active object with exactly this name.
        objectPool = GameObject.Find("ObjectPool").GetComponent<Pool>();

        playerLayer = LayerMask.NameToLayer("Player");
        enemyLayer = LayerMask.NameToLayer("Enemy");
        sceneLayer = LayerMask.NameToLayer("Scene");
        // Adding the two single-bit masks equals OR-ing them when the layers differ; with enemy
        // layer 9 and scene layer 10, for example, the mask is 512 + 1024 = 1536.
        playerBullentLayerMask = (1 << enemyLayer) + (1 << sceneLayer);
        sceneLayerMask = 1 << sceneLayer;
        enemyLayerMask = 1 << enemyLayer;
        playerLayerMask = 1 << playerLayer;
        triggerLayerMask = 1 << LayerMask.NameToLayer("Trigger");

        // Deleting every key before SetLoadData makes all the loads below return their defaults,
        // as on a fresh install.
        if(build.isClearData)
        {
            PlayerPrefs.DeleteAll();

            print("存档已删除");
        }

        SetLoadData();

        if (build.isAllChapterPass)
        {
            // 29 is the last index of the 30-entry saveMissions array. It is set after loading so
            // it overrides the saved value, and before the adjustment below so all skills are
            // unlocked too.
            savePassChapterI = 29;
        }

        // Runs after loading, so the saved tutorial step and skill flags are replaced by values
        // derived from chapter progress.
        SetCorrectDataWithChapterPass();

        // A VIP level grants its wing: wing 0, 1 or 2 moves to level 1 while still at stage 0 and
        // not owned (level 0 or less), so upgrades already made stay.
        if(saveIsVip1 && saveNormalWings[0].stageI == 0 && saveNormalWings[0].stageLevel <= 0)
        {
            saveNormalWings[0].stageLevel = 1;
        }

        if(saveIsVip2 && saveNormalWings[1].stageI == 0 && saveNormalWings[1].stageLevel <= 0)
        {
            saveNormalWings[1].stageLevel = 1;
        }

        if(saveIsVip3 && saveNormalWings[2].stageI == 0 && saveNormalWings[2].stageLevel <= 0)
        {
            saveNormalWings[2].stageLevel = 1;
        }

        // These counters are already 0 on a new component; resetting them here keeps them at zero
        // for each new session.
        heroBagShowTimesRole = 0;
        heroBagShowTimesChapter = 0;
        heroBagShowTimesWing = 0;
        heroBagShowTimesPet = 0;

        greenBagShowTimesRole = 0;
        greenBagShowTimesChapter = 0;
        greenBagShowTimesWing = 0;
        greenBagShowTimesPet = 0;

        saleBagShowTimesRole = 0;
        saleBagShowTimesChapter = 0;
        saleBagShowTimesWing = 0;
        saleBagShowTimesPet = 0;
    }

    /// <summary>
    /// Unlocks skill i once chapter index i has been passed, and never locks a skill. With
    /// savePassChapterI = 1, for example, skills 0 and 1 become true and skill 2 keeps its loaded
    /// value. With -1 (nothing passed), no skill changes.
    /// </summary>
    public void SetCorrectDataWithChapterPass()
    {
        for (int i = 0; i < saveIsSkills.Length; i++)
        {
            if (savePassChapterI >= i)
            {
                saveIsSkills[i] = true;
            }
        }

        // Any passed chapter moves the tutorial step to 2, and no progress resets it to -1,
        // whatever value was loaded.
        if (savePassChapterI >= 0)
        {
            saveGameTeachI = 2;
        }
        else
        {
            saveGameTeachI = -1;
        }
    }

    /// <summary>
    /// Writes every persistent field under the same key that SetLoadData reads. Renaming a key here
    /// or there makes the next load fall back to its default, and bools are stored as 1 or 0.
    /// </summary>
    public void SetSaveData()
    {
        for(int i=0; i<savePlayers.Length; i++)
        {
            PlayerPrefs.SetInt("Player" + i.ToString() + "Level", savePlayers[i].level);
            PlayerPrefs.SetInt("Player" + i.ToString() + "WeaponsLevel", savePlayers[i].weaponsLevel);
            PlayerPrefs.SetInt("Player" + i.ToString() + "WeaponI", savePlayers[i].weaponI);
            PlayerPrefs.SetInt("Player" + i.ToString() + "NormalWingI", savePlayers[i].normalWingI);
        }

        for(int i=0; i<saveNormalWings.Length; i++)
        {
            PlayerPrefs.SetInt("NormalWing" + i.ToString() + "StageI", saveNormalWings[i].stageI);
            PlayerPrefs.SetInt("NormalWing" + i.ToString() + "StageLevel", saveNormalWings[i].stageLevel);

        }

        PlayerPrefs.SetInt("Coin", saveCoin);
        PlayerPrefs.SetInt("Diamond", saveDiamond);

        for(int i=0; i<savePetLevels.Length; i++)
        {
            PlayerPrefs.SetInt("PetLevels" + i.ToString(), savePetLevels[i]);
        }

        PlayerPrefs.SetInt("IsVip0", saveIsVip0 ? 1 : 0);
        PlayerPrefs.SetInt("IsVip1", saveIsVip1 ? 1 : 0);
        PlayerPrefs.SetInt("IsVip2", saveIsVip2 ? 1 : 0);
        PlayerPrefs.SetInt("IsVip3", saveIsVip3 ? 1 : 0);

        PlayerPrefs.SetInt("isGiftAlreadyBuy", isGiftAlreadyBuy ? 1 : 0);
        PlayerPrefs.SetInt("isSaleBagBuyed", isSaleBagBuyed ? 1 : 0);
        PlayerPrefs.SetInt("isGreenBagBuyed", isGreenBagBuyed ? 1 : 0);
        PlayerPrefs.SetInt("isHeroBagBuyed", isHeroBagBuyed ? 1 : 0);
        PlayerPrefs.SetInt("isPlayer0Skill4Buyed", isPlayer0Skill4Buyed ? 1 : 0);
        PlayerPrefs.SetInt("isPlayer1Skill4Buyed", isPlayer1Skill4Buyed ? 1 : 0);
        PlayerPrefs.SetInt("isPlayer2Skill4Buyed", isPlayer2Skill4Buyed ? 1 : 0);
        for (int i=0; i<saveMissions.Length; i++)
        {
            PlayerPrefs.SetInt("Missions" + i.ToString(), saveMissions[i]);
        }
        for (int i = 0; i < saveCoinMissions.Length; i++)
        {
            PlayerPrefs.SetInt("CoinMissions" + i.ToString(), saveCoinMissions[i]);
        }
        PlayerPrefs.SetInt("GameTeachI", saveGameTeachI);
        PlayerPrefs.SetInt("ShieldNum", saveShieldNum);
        PlayerPrefs.SetInt("IsMusic", saveIsMusic ? 1 : 0);
        PlayerPrefs.SetInt("IsLeftHand", saveIsLeftHand ? 1 : 0);
        PlayerPrefs.SetInt("EquipPetI", saveEquipPetI);

        for(int i=0; i<saveIsSkills.Length; i++)
        {
            PlayerPrefs.SetInt("IsSkill" + i.ToString(), saveIsSkills[i] ? 1 : 0);
        }

        PlayerPrefs.SetInt("UpdateVersion", saveUpdateVersion);
        PlayerPrefs.SetInt("LastPayDayOfYear", saveLastPayDayOfYear);
        PlayerPrefs.SetInt("DayPayRmbNum", saveDayPayRmbNum);
        PlayerPrefs.SetInt("AllPayRmbNum", saveAllPayRmbNum);
        PlayerPrefs.SetInt("PassChapterI", savePassChapterI);
        PlayerPrefs.SetInt("CoinPassChapterI", saveCoinPassChapterI);
        PlayerPrefs.SetInt("PetI", savePetI);
        PlayerPrefs.SetInt("PetFood", savePetFood);

        for(int i=0; i<saveOrderWingDebs.Length; i++)
        {
            PlayerPrefs.SetInt("OrderWingDeb" + i.ToString(), saveOrderWingDebs[i]);
        }

        PlayerPrefs.SetInt("IsShowNewChapter", saveIsShowNewChapter ? 1 : 0);
        PlayerPrefs.SetInt("PayNum", savePayNum);
        PlayerPrefs.SetInt("AttackEndlessConvertWaveNum", saveAttackEndlessConvertWaveNum);

        // The number of keys written follows the current AI count; if that count drops, older
        // higher-numbered keys stay in PlayerPrefs and are no longer read.
        for(int i=0; i<saveAIAttackEndlessConvertWaveNums.Length; i++)
        {
            PlayerPrefs.SetInt("AIAttackEndlessConvertWaveNum" + i.ToString(), saveAIAttackEndlessConvertWaveNums[i]);
        }

        PlayerPrefs.SetInt("AttackEndlessPlayerI", saveAttackEndlessPlayerI);
        PlayerPrefs.SetInt("IsOnlinePack", saveIsOnlinePack ? 1 : 0);
        PlayerPrefs.SetInt("saveIsSecondLogin", saveIsSecondLogin ? 1 : 0);
        PlayerPrefs.SetInt("savePureAttackProgress", savePureAttackProgress);
    }

    /// <summary>
    /// Reads every persistent field, using the defaults given here for keys that have never been
    /// written. Awake calls it after creating the save entries and sizing the AI array, and these
    /// defaults define what a new player starts with.
    /// </summary>
    public void SetLoadData()
    {
        for(int i=0; i<savePlayers.Length; i++)
        {
            savePlayers[i].level = PlayerPrefs.GetInt("Player" + i.ToString() + "Level");
            savePlayers[i].weaponsLevel = PlayerPrefs.GetInt("Player" + i.ToString() + "WeaponsLevel", 1);
            savePlayers[i].weaponI = PlayerPrefs.GetInt("Player" + i.ToString() + "WeaponI");
            // -1 means no wing is equipped, which SetDeathLog checks before it indexes
            // saveNormalWings.
            savePlayers[i].normalWingI = PlayerPrefs.GetInt("Player" + i.ToString() + "NormalWingI", -1);
        }

        // The first role always starts at level 1 even with no save, while the other roles stay at
        // 0.
        if(savePlayers[0].level == 0)
        {
            savePlayers[0].level = 1;
        }

        for(int i=0; i<saveNormalWings.Length; i++)
        {
            saveNormalWings[i].stageI = PlayerPrefs.GetInt("NormalWing" + i.ToString() + "StageI");
            saveNormalWings[i].stageLevel = PlayerPrefs.GetInt("NormalWing" + i.ToString() + "StageLevel");
        }

        saveCoin = PlayerPrefs.GetInt("Coin");
        saveDiamond = PlayerPrefs.GetInt("Diamond");

        for(int i=0; i<savePetLevels.Length; i++)
        {
            savePetLevels[i] = PlayerPrefs.GetInt("PetLevels" + i.ToString());
        }

        // Only a stored 1 reads as true; a missing key or any other number reads as false.
        saveIsVip0 = PlayerPrefs.GetInt("IsVip0") == 1 ? true : false;
        saveIsVip1 = PlayerPrefs.GetInt("IsVip1") == 1 ? true : false;
        saveIsVip2 = PlayerPrefs.GetInt("IsVip2") == 1 ? true : false;
        saveIsVip3 = PlayerPrefs.GetInt("IsVip3") == 1 ? true : false;

        isGiftAlreadyBuy = PlayerPrefs.GetInt("isGiftAlreadyBuy") == 1 ? true : false;
        isSaleBagBuyed = PlayerPrefs.GetInt("isSaleBagBuyed") == 1 ? true : false;
        isGreenBagBuyed = PlayerPrefs.GetInt("isGreenBagBuyed") == 1 ? true : false;
        isHeroBagBuyed = PlayerPrefs.GetInt("isHeroBagBuyed") == 1 ? true : false;
        isPlayer0Skill4Buyed = PlayerPrefs.GetInt("isPlayer0Skill4Buyed") == 1 ? true : false;
        isPlayer1Skill4Buyed = PlayerPrefs.GetInt("isPlayer1Skill4Buyed") == 1 ? true : false;
        isPlayer2Skill4Buyed = PlayerPrefs.GetInt("isPlayer2Skill4Buyed") == 1 ? true : false;
        for (int i=0; i<saveMissions.Length; i++)
        {
            saveMissions[i] = PlayerPrefs.GetInt("Missions" + i.ToString());
        }
        for(int i=0; i<saveCoinMissions.Length; i++)
        {
            saveCoinMissions[i] = PlayerPrefs.GetInt("CoinMissions" + i.ToString());
        }

        // -1 is the value for no tutorial progress, but SetCorrectDataWithChapterPass replaces it
        // in Awake in every case.
        saveGameTeachI = PlayerPrefs.GetInt("GameTeachI", -1);
        saveShieldNum = PlayerPrefs.GetInt("ShieldNum");
        // Music defaults to on, since the missing-key default of 1 reads as true.
        saveIsMusic = PlayerPrefs.GetInt("IsMusic", 1) == 1 ? true : false;
        saveIsLeftHand = PlayerPrefs.GetInt("IsLeftHand") == 1 ? true : false;
        saveEquipPetI = PlayerPrefs.GetInt("EquipPetI", -1);

        for(int i=0; i<saveIsSkills.Length; i++)
        {
            saveIsSkills[i] = (PlayerPrefs.GetInt("IsSkill" + i.ToString()) == 1) ? true : false;
        }

        saveUpdateVersion = PlayerPrefs.GetInt("UpdateVersion");
        saveLastPayDayOfYear = PlayerPrefs.GetInt("LastPayDayOfYear");

		// Today's pay total is kept only when the last payment fell on the same day of the year.
		// If the last payment was on day 45 and today is day 46, for example, the total restarts
		// at 0, while the overall total below is always kept.
		if (self.saveLastPayDayOfYear == System.DateTime.Now.DayOfYear)
        {
			saveDayPayRmbNum = PlayerPrefs.GetInt("DayPayRmbNum");
        }
        else
        {
			saveDayPayRmbNum = 0;
        }

        saveAllPayRmbNum = PlayerPrefs.GetInt("AllPayRmbNum");
        // -1 means no chapter has been passed, so GetMaxUnlockChapterI returns chapter 0 and no
        // skills are unlocked.
        savePassChapterI = PlayerPrefs.GetInt("PassChapterI", -1);
        saveCoinPassChapterI = PlayerPrefs.GetInt("CoinPassChapterI", -1);
        savePetI = PlayerPrefs.GetInt("PetI", -1);
        savePetFood = PlayerPrefs.GetInt("PetFood");

        for(int i=0; i<saveOrderWingDebs.Length; i++)
        {
            saveOrderWingDebs[i] = PlayerPrefs.GetInt("OrderWingDeb" + i.ToString());
        }

        saveIsShowNewChapter = PlayerPrefs.GetInt("IsShowNewChapter") == 1 ? true : false;
        savePayNum = PlayerPrefs.GetInt("PayNum");
        saveAttackEndlessConvertWaveNum = PlayerPrefs.GetInt("AttackEndlessConvertWaveNum");
        for(int i=0; i<saveAIAttackEndlessConvertWaveNums.Length; i++)
        {
            // A missing key falls back to the matching AI entry's initial wave count, so each AI
            // can start at its own value rather than 0.
            saveAIAttackEndlessConvertWaveNums[i] = PlayerPrefs.GetInt("AIAttackEndlessConvertWaveNum" + i.ToString(), attackEndlessRank.aiDatas[i].initConvetWaveNum);
        }
        saveAttackEndlessPlayerI = PlayerPrefs.GetInt("AttackEndlessPlayerI", -1);
        saveIsOnlinePack = (PlayerPrefs.GetInt("IsOnlinePack") == 1) ? true : false;
        saveIsSecondLogin = PlayerPrefs.GetInt("saveIsSecondLogin") == 1 ? true : false;
        savePureAttackProgress = PlayerPrefs.GetInt("savePureAttackProgress");
    }

    /// <summary>
    /// Resets the per-run counters and recomputes the free revives before a run. Saved currencies
    /// and progress are not touched.
    /// </summary>
    public void SetInitData()
    {
        isGameOver = false;
        isGameWin = false;
        curAttackModeEnemyBionts.Clear();
        curAttackModeEnemyNum = 0;
        curMaxComboNum = 0; 
        curComboNum = 0;
        curKillEnemyNum = 0;
        curCoinGetNum = 0;
        curPayReviveNum = 0;
        curUseShieldNum = 0;
        curVipReviveNum = 0;

        // VIP 2 and VIP 3 together still grant only one revive.
        if(saveIsVip2 || saveIsVip3)
        {
            curVipReviveNum++;
        }

        // The equipped pet's Revive passive adds base plus per-level times the pet's level,
        // truncated to an int. With base 1, per-level 0.5 and level 3, the pet adds 2 (from 2.5),
        // giving 3 revives with VIP.
        if(savePetI >= 0 && pets[savePetI].passiveSkill.type == Pet.PassiveSkill.Type.Revive)
        {
            curVipReviveNum += (int)(pets[savePetI].passiveSkill.baseNum + 
                pets[savePetI].passiveSkill.addNumWithLevel * savePetLevels[self.savePetI]);
        }
    }

    #region 音频
    public void SetPlayEffectAC(AudioClip audioClip)
    {
        // PlayOneShot plays over any effect already sounding and leaves the source's clip
        // unchanged, so effects can overlap.
        effectAS.PlayOneShot(audioClip);
    }

    /// <summary>
    /// 设置播放音效
    /// </summary>
    /// <param name="audioClip"></param>
    /// <param name="volume">0-1区间</param>
    public void SetPlayEffectAC(AudioClip audioClip, float volume)
    {
        effectAS.PlayOneShot(audioClip, volume);
    }

    public void SetPlaySpeakAC(AudioClip audioClip)
    {
        // Replacing the clip and calling Play cuts off any line already playing on this source.
        speakAS.clip = audioClip;
        speakAS.Play();
    }

    public void SetPlayBgAC(AudioClip audioClip)
    {
        bgAS.clip = audioClip;
        bgAS.Play();
    }

    public void SetPlayBgAC(bool isPlay)
    {
        if (isPlay)
        {
            bgAS.Play();
        }
        else
        {
            // Stop rather than Pause, so playing again starts the clip from the beginning.
            bgAS.Stop();
        }
    }

    /// <summary>
    /// set bg audio volume
    /// </summary>
    /// <param name="volume">0,1</param>
    public void SetBgAudioVolume(float volume)
    {
        bgAS.volume = volume;
    }

    /// <summary>
    /// set speak audio volume
    /// </summary>
    /// <param name="volume">0,1</param>
    public void SetSpeakAudioVolume(float volume)
    {
        speakAS.volume = volume;
    }

    /// <summary>
    /// set effect audio volume
    /// </summary>
    /// <param name="volume">0,1</param>
    public void SetEffectAudioVolume(float volume)
    {
        effectAS.volume = volume;
    }

    #endregion
    #region use
    /// <summary>
    /// 使用钱币
    /// </summary>
    /// <param name="num"></param>
    /// <returns>是否有足够钱币</returns>
    public bool SetUseCoin(int num)
    {
        // Spends only when the whole amount is there. With 100 coins, spending 30 leaves 70 and
        // returns true, while spending 150 returns false and leaves 100. The change is kept in
        // memory until SetSaveData runs.
        if (saveCoin >= num)
        {
            saveCoin -= num;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 使用钻石
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool SetUseDiamond(int num)
    {
        if (saveDiamond >= num)
        {
            saveDiamond -= num;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns 0 when both costs were paid, 1 when coins are short and 2 when food is short, with
    /// nothing spent on 1 or 2. Coins are checked first, so being short of both returns 1: with 50
    /// coins and 3 food, a cost of 80 coins and 5 food gives 1.
    /// </summary>
    public int SetUsePetFood(int CoinNum, int PetFoodNum)
    {
        if (savePetFood >= PetFoodNum && saveCoin >= CoinNum)
        {
            savePetFood -= PetFoodNum;
            saveCoin -= CoinNum;
            return 0;
        }
        else if (saveCoin < CoinNum)
        {
            return 1;
        }
        else if (savePetFood < PetFoodNum)
        {
            return 2;
        }
        else
        {
            return 2;
        }
    }

    /// <summary>
    /// Works like SetUsePetFood with the feather stock chosen by type: 0 on success, 1 for too few
    /// coins (checked first) and 2 for too few feathers.
    /// </summary>
    public int SetUseWingDeb(int CoinNum, int FeatherNum, int type)
    {
        if (saveOrderWingDebs[type] >= FeatherNum && saveCoin >= CoinNum)
        {
            saveOrderWingDebs[type] -= FeatherNum;
            saveCoin -= CoinNum;
            return 0;
        }
        else if (saveCoin < CoinNum)
        {
            return 1;
        }
        else if (saveOrderWingDebs[type] < FeatherNum)
        {
            return 2;
        }
        else
        {
            return 2;
        }
    }
    #endregion

    /// <summary>
    /// 设置死亡日志
    /// </summary>
    public void SetDeathLog()
    {
        // Nothing is logged while isInVipCoin is set.
        if (!self.isInVipCoin)
        {
            DeathLog deathLog = new DeathLog();
            // The score is the endless mode's converted wave count, or 0 when no endless run is
            // active.
            deathLog.score = self.curAttackEndless != null ? self.curAttackEndless.curConvertWaveNum : 0;
            // Player.self must exist here, and the travelled distance is truncated to whole units.
            deathLog.distance = (int)Player.self.curTotalMoveDistanceZ;
            // curChapterI counts from 0, so the log reports it counted from 1.
            deathLog.capterLevel = curChapterI + 1;
            deathLog.reviveCnt = curPayReviveNum;
            deathLog.itemConsume = "3_" + curUseShieldNum;
            deathLog.diamond = saveDiamond;
            deathLog.result = isGameWin ? 1 : 0;
            // Both item fields use the same fixed "3_" prefix with a count: shields used in this
            // run above, and shields owned here.
            deathLog.itemHave = "3_" + saveShieldNum;
            // Mission stars are read only in chapter mode Main; other modes log 0 so curChapterI is
            // not used as a mission index.
            deathLog.achieveStar = curChapterMode != ChapterMode.Main ? 0 : saveMissions[curChapterI];
            deathLog.coinGet = curCoinGetNum;
            // Seconds since the current scene loaded, truncated, so time spent in earlier scenes
            // is not counted.
            deathLog.capterTime = (int)Time.timeSinceLevelLoad;
            deathLog.hard = self.curEnemyLevelI;
            // Underscore-joined build: role item id, level, pet item id and level (0 with no pet),
            // weapon item id and level, wing index and stage level (0 with no wing), then 1 for
            // chapter mode Main or -1 otherwise.
            deathLog.heroProperty =
                UiMgr.self.selectRolePanel.PlayerItemId[curPlayerI] + "_" + savePlayers[curPlayerI].level + "_" +
                (savePetI < 0 ? 0 : UiMgr.self.PetPanelTF.petSdk[savePetI].ItemId) + "_" +
                (savePetI < 0 ? 0 : savePetLevels[savePetI]) + "_" +
                UiMgr.self.WeaponUpPanelTF.weaponItemId[curPlayerI] + "_" +
                savePlayers[curPlayerI].weaponsLevel + "_" +
                savePlayers[curPlayerI].normalWingI + "_" +
                (savePlayers[curPlayerI].normalWingI < 0 ? 0 :
                saveNormalWings[(int)savePlayers[curPlayerI].normalWingI].stageLevel) + "_" +
                (curChapterMode != ChapterMode.Main ? -1 : 1);
            Logment.self.setDeathLog(deathLog);
        }
    }

    /// <summary>
    /// 设置消耗日志
    /// </summary>
    public void SetConsumeLog()
    {
        ConsumeLog consumeLog = new ConsumeLog();
        consumeLog.itemID = 0;
        consumeLog.capterLevel = 0;
        consumeLog.ConsumeCardNum = 0;
        consumeLog.consumeDiamond = 0;
        consumeLog.consumeItem = string.Empty;
        consumeLog.uiPos = 0;
        Logment.self.setConsumeLog(consumeLog);
    }

    /// <summary>
    /// 设置充值日志
    /// </summary>
    public void SetChargeLog()
    {
        ChargeLog chargeLog = new ChargeLog();
        chargeLog.chargeCnt = 0;
        chargeLog.sdkId = 0;
        chargeLog.capterLevel = 0;
        chargeLog.consumeItem = string.Empty;
        chargeLog.uiPos = 0;
        Logment.self.setCharge(chargeLog);
    }

    /// <summary>
    /// Returns the chapter after the last one passed, capped at the last index of saveMissions.
    /// With -1 it returns 0, with 10 it returns 11, and with 29 it returns 29, because 30 reaches
    /// the length.
    /// </summary>
    public int GetMaxUnlockChapterI()
    {
        if(self.savePassChapterI + 1 >= self.saveMissions.Length)
        {
            return self.saveMissions.Length - 1;
        }
        else
        {
            return self.savePassChapterI + 1;
        }
    }

    /// <summary>
    /// Uses only the first buff of the given type and returns base plus per-level times level. Base
    /// 10, step 2 and level 5 give 20; an empty array or no match gives 0.
    /// </summary>
    public float GetBuffTotalNum(Buff[] buffs, Buff.Type type, int level)
    {
        for(int i=0; i<buffs.Length; i++)
        {
            if (buffs[i].type == type)
                return buffs[i].numBase + buffs[i].numAddWithLevel * level;
        }
        return 0;
    }

    /// <summary>
    /// Returns the per-level step of the first buff of the given type, or 0 when there is none;
    /// later buffs of the same type are ignored.
    /// </summary>
    public float GetBuffNumAddWithLevel(Buff[] buffs, Buff.Type type)
    {
        for(int i=0; i<buffs.Length; i++)
        {
            if (buffs[i].type == type)
                return buffs[i].numAddWithLevel;
        }

        return 0;
    }

    /// <summary>
    /// These static flags belong to the class rather than to the scene object, so they keep their
    /// values when scenes are reloaded within the same run.
    /// </summary>
    public static bool isStrictUI = true;

    public static bool isSpecialUser;

    [NonSerialized]
    public static bool isSpecialStrict;

    public bool isPlayer2Skill4Release;
}
