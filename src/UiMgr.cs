/*
 * Holds one persistent UI manager reached through the static self, with references to panels,
 * prefabs and sounds. It derives each hero's combat stats and fighting power from the tables and
 * saved levels in Data.self, draws numbers with digit sprites, grants the contents of bought
 * packs, and builds hero previews from role, weapon and wing prefabs. PanelAction holds back
 * handlers, and Update runs the last one on Escape; UiPos holds screen positions, and ShowGift
 * reads the last one. Awake already computes stats, so Data.self must be ready by then.
 */
using UnityEngine;

using UnityEngine.UI;
using System.Collections.Generic;
using System;

using KV.EditorTool;
using CodeStage.AntiCheat.ObscuredTypes;
using PetPanel;
using WeaponUpPanel;
using WingUpPanel;
using WingUpgrade;
using RoleUpgrade;
using SelectRolePanel;
using CapterPanel;
using VipCoinChapterPanel;
using Start;
public class UiMgr : MonoBehaviour {



    #region Num Image Sprite
    /// <summary>
    /// Screen positions in visit order; ShowGift treats the last entry as the current screen.
    /// </summary>
    [HideInInspector] public List<LogUiPos> UiPos = new List<LogUiPos>();
    public upPetNeedCost[] upPetCost;
    public playerProperty[] PlayerProperty;

    public upCost[] weaponUpCost;
    public normalWingICost[] wingUpCost;
    public string DoubleGiftStr = string.Empty;
    public enum NumSpriteEnum
    { Yellow, Red, White, Green }
    #endregion
    public static UiMgr self;
    public Camera UICamera;

    public Sprite[] YellowNumSprites, RedNumSprites, WhiteNumSprites, GreenNumSprites;
    [System.NonSerialized]
    public bool isShowSecond = true;
    #region UI
    public GamePanel gamePanel;
    public Transform GameWinPanelTF;
    public Transform DeadPanelTF;
    public CapterPanel.CapterPanel capterPanel;
    public VipCoinChapterPanel.VipCoinChapterPanel vipCoinChapterPanel;
    public GameObject attackEndlessPanelObj;
	public TeachPanel teachPanel;
    public SelectRolePanel.SelectRolePanel selectRolePanel;
    public WeaponUpPanel.WeaponUpPanel WeaponUpPanelTF;
    public PetPanel.PetPanel PetPanelTF;
    public GiftPanel giftPanel;
    public ShopPanel.ShopPanel shopPanel;
    public Player2PackPanel player2ShopPanel;
	public Start.StartPanel startPanel;
	public LoadPanel loadPanel;
    public UpPanel upSuccessPanel;
    public AchievePanel achievePanel;
    public SecondSure secondSurePanel;
    public TipPanel tipPanel;
    public WingUpPanel.WingUpPanel wingUpPanel;
    public TipMessage tipMessage;
    public BeStrong beStrongPanel;
    public RecommdItem recommdItemPanel;
    public Skill4BuyItem skill4BuyItemPanel;

    public Player1PackPanel player1PackPanel;
    public Player2PackPanel player2PackPanel;
    public RoleUpgrade.RoleUpgrade roleUpgrade;
    public WingUpgrade.WingUpgrade wingUpgrade;
    public WinPanel.WinPanel winPanel;
    public OneVipPanel oneVipPanel;

    public DoubleGiftBoxUI doubleGiftBoxUI;
    public HeroBag heroBag;
    public GreenBag greenBag;
    public SaleBag saleBag;
    public PetPackPanel petPackPanel;

    [HideAttribute]
    public bool isShowBannerPlayer1, isShowBannerPlayer2, isShowBannerPet, isShowBannerVIP0;
    public bool isShowHeroBag, isShowGreenBag , isShowSaleBag;
    //英雄礼包    新英雄           解锁特色       能量翅膀          伙伴 
    public bool isShowHeroBagRole, isShowHeroBagChapter, isShowHeroBagWing, isShowHeroBagPet;
    public bool isShowGreenBagRole, isShowGreenBagChapter, isShowGreenBagWing, isShowGreenBagPet;
    public bool isShowSaleBagRole, isShowSaleBagChapter, isShowSaleBagWing, isShowSaleBagPet;
    #endregion
    #region GameObject 

    public Transform[] RolesPre;
    public Weapon[] WeaponsPre;
    public Transform[] WingsPre;
    [Serializable]
    public class Weapon {
        public Transform[] Weapons;
    }
    #endregion
    #region Audio
    public AudioClip uiBgAudioClip;
    public AudioClip gameBgAudioClip;
    public AudioClip[] uiBtnAudioClip;
    public AudioClip uiBackBtnAudioClip;
    public AudioClip upGradeAudioClip;
    public AudioClip gameWinAudioClip;
    public AudioClip[] petAudioClip;
    #endregion


    #region bool
    [System.NonSerialized]
    public bool isShowSecondMoney;
    [NonSerialized] public bool isMobile;
    [NonSerialized] public bool isFromStrong, isFromWinPanel;
    public bool isFromSelectRole, isFromShop, isFromChapterSelect,isFromWingSelect;
    public bool isFromDead, isFromWeaponUp;
    #endregion
    #region Panel
	/// <summary>
	/// Back handlers; on Escape, Update invokes the last entry and does not remove it from the
	/// list.
	/// </summary>
	public List<Action> PanelAction = new List<Action>();
    #endregion
    #region PauseGame
    [NonSerialized]
    public bool isGamePause;
    [NonSerialized]
    public float[] playerOldPower;
    [NonSerialized]
    public string uId;
    int PauseNum;
    #endregion
    #region PetData
    public GameObject[] petPrefs;
	[TextArea]
	public string[] petSkills;
    public int[] goalAward;
    #endregion
    /// <summary>
    /// Awake fills playerStats first and then computes power, so playerOldPower starts equal to
    /// each hero's current power and later changes can be measured against it.
    /// </summary>
    void Awake()
    {
        // The manager is kept across scene loads, and self is set in Awake, so it is available to
        // any Start method that runs after it.
        DontDestroyOnLoad(gameObject);
        self = this;
        // The field initializer only makes an array of three nulls; each entry must exist before
        // setFightingPower writes into it.
        for (int i = 0; i < playerStats.Length; i++)
        {
            playerStats[i] = new savaData();
        }

        setFightingPower();
        playerOldPower = new float[playerStats.Length];
        for (int i = 0; i < playerStats.Length; i++)
        {
            playerOldPower[i] = playerStats[i].FightingPower;
        }
    }
    void Start() {
        hideGiftPanel();

    }
    #region NumInt2Images
    /// <summary>
    /// Recomputes playerStats for each of the three heroes from saved level and weapon, plus the
    /// summed bonuses of all pets and all wings, which are the same for every hero. Power is (hp *
    /// 0.5 + damage + defense + arp) * powerCoeffi, truncated: hp 200, damage 50, defense 20, arp
    /// 10 and coefficient 1.5 give (100 + 50 + 20 + 10) * 1.5 = 270. Critical and skill hurt are
    /// stored but do not enter power.
    /// </summary>
    public void setFightingPower()
    {
        for (int i = 0; i < playerStats.Length; i++)
        {
            int level = (int)Data.self.savePlayers[i].level;
            int chgHp = Data.self.players[i].maxHpAddWithLevel;
            playerStats[i].curHp = Data.self.players[i].maxHpBase + level * chgHp;
            // isShowUI false keeps critical as a raw rate instead of the value scaled by 1000 for
            // display.
            float[] temp = getWeaponProperty(i, (int)Data.self.savePlayers[i].weaponI, (int)Data.self.savePlayers[i].weaponsLevel, false);
            float[] wingProp = getAllWingProperty(false);
            float[] petProp = getAllPetPrperty(false);
            // Pet hp and wing hp are each truncated to int before being added.
            playerStats[i].curHp += (int)petProp[0] + (int)wingProp[0];
            playerStats[i].damage = temp[0] + petProp[1] + wingProp[1];
            playerStats[i].critical = temp[1] + petProp[2] + wingProp[2];
            playerStats[i].defense = PlayerProperty[i].maxDefenseBase + level * PlayerProperty[i].DefenseAddWithLevel + petProp[3] + wingProp[3];
            playerStats[i].curSkillHurt = PlayerProperty[i].maxSkillHurtBase + level * PlayerProperty[i].SkillHurtAddWithLevel;
            playerStats[i].arp = temp[2];
            playerStats[i].FightingPower = (int)((playerStats[i].curHp * .5f + playerStats[i].damage + playerStats[i].defense + playerStats[i].arp) * PlayerProperty[i].powerCoeffi);
        }
    }

    /// <summary>
    /// Returns attack, critical and arp in that order, each base plus step times per-level gain.
    /// The step is (level - 1) % 5, so it restarts every five levels: level 1 gives 0, level 5
    /// gives 4, level 6 gives 0 again, and level 0 gives -1.
    /// </summary>
    public float[] getWeaponProperty(int playerI, int selectWeaponNum, int tempLvl, bool isShowUI)
    {
        float temp_Weapon_attack=0, temp_Weapon_critical = 0, temp_Weapon_Arp = 0;
        tempLvl = (tempLvl - 1) % 5;
        int attackBase = Data.self.players[playerI].weapons[selectWeaponNum].attackBase;
        int attackAddWithLevel = Data.self.players[playerI].weapons[selectWeaponNum].attackAddWithLevel;
        temp_Weapon_attack = attackBase + attackAddWithLevel * tempLvl;
        float critRateBase = Data.self.players[playerI].weapons[selectWeaponNum].critRateBase;
        float critRateAddWithLevel = Data.self.players[playerI].weapons[selectWeaponNum].critRateAddWithLevel;
        temp_Weapon_critical = critRateBase + critRateAddWithLevel * tempLvl;
        // Display callers get critical multiplied by 1000.
        if (isShowUI)
        {
            temp_Weapon_critical *= 1000;
        }
        // arp comes from PlayerProperty rather than the weapon table in Data.self, indexed by the
        // same weapon number.
        temp_Weapon_Arp = PlayerProperty[playerI].WeaponProperty[selectWeaponNum].arpBase + tempLvl * PlayerProperty[playerI].WeaponProperty[selectWeaponNum].arpAddWithLevel;
        return new float[] { temp_Weapon_attack, temp_Weapon_critical, temp_Weapon_Arp };
    }

    /// <summary>
    /// Sums hp, attack, critical and defense over every pet at its saved level, in the same order
    /// that getPetProperty returns them.
    /// </summary>
    public float[] getAllPetPrperty(bool isShowUI)
    {
        float[] petProp = new float[4];
        for (int i = 0; i < Data.self.pets.Length; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                petProp[j] += getPetProperty(i, (int)Data.self.savePetLevels[i], isShowUI)[j];
            }
        }
        return petProp;
    }
    public float[] getPetProperty(int petI, int tlevel, bool isShowUI)
    {
        // A level of 0 or below contributes nothing.
        if (tlevel <= 0)
        {
            return new float[]{0,0,0,0};
        }
        float p_Hp = 0, p_Attack = 0, p_Crit = 0, p_Def = 0;
        int count = Data.self.pets[petI].buffs.Length;
        // Each buff gives base + level * per-level gain; for example, base 5, gain 2 and level 3
        // give 11. Values are assigned, not added, so if two buffs share a type the later one
        // wins, and types other than these four are ignored.
        for (int i = 0; i < count; i++)
        {
            float numBase = Data.self.pets[petI].buffs[i].numBase;
            float numAddWithLevel = Data.self.pets[petI].buffs[i].numAddWithLevel;
            switch (Data.self.pets[petI].buffs[i].type)
            {
                case Buff.Type.MaxHp:
                    p_Hp = numBase + tlevel * numAddWithLevel;
                    break;
                case Buff.Type.Attack:
                    p_Attack = numBase + tlevel * numAddWithLevel;
                    break;
                case Buff.Type.Critical:
                    p_Crit = numBase + tlevel * numAddWithLevel;
                    if(isShowUI)
                    {
                        p_Crit *= 1000;
                    }
                    break;
                case Buff.Type.Defense:
                    p_Def = numBase + tlevel * numAddWithLevel;
                    break;
            }
        }
        return new float[]{p_Hp,p_Attack,p_Crit, p_Def};
    }

    public float[] getAllWingProperty(bool isShowUI)
    {
        float[] wingProp = new float[4];
        for (int i = 0; i < Data.self.normalWings.Length;i++)
        {
            for(int j=0;j<4;j++)
            {
                wingProp[j] += getWingProperty(i, (int)Data.self.saveNormalWings[i].stageLevel, isShowUI)[j];
            }
        }
        return wingProp;
    }

    /// <summary>
    /// Only stage 0 buffs are read, scaled by stage level. As for pets, a wing at stage level 0 or
    /// below is not owned and gives zero.
    /// </summary>
    public float[] getWingProperty(int normalWingI,int wingStageLevel,bool isShowUI)
    {
        if (wingStageLevel <= 0)
        {
            return new float[]{0,0,0,0};
        }
        float wing_Hp = 0, wing_Attack = 0, wing_Crit = 0, wing_Def = 0;
        int count= Data.self.normalWings[normalWingI]._stages[0]._buffs.Length;
        for (int i = 0; i < count;i++)
        {
            float numBase = Data.self.normalWings[normalWingI]._stages[0]._buffs[i].numBase;
            float numAddWithLevel = Data.self.normalWings[normalWingI]._stages[0]._buffs[i].numAddWithLevel;
            // As with pets, a repeated buff type overwrites the earlier value instead of adding to
            // it.
            switch (Data.self.normalWings[normalWingI]._stages[0]._buffs[i].type)
            {
                case Buff.Type.MaxHp:
                    wing_Hp = numBase + wingStageLevel * numAddWithLevel;
                    break;
                case Buff.Type.Attack:
                    wing_Attack = numBase + wingStageLevel * numAddWithLevel;
                    break;
                case Buff.Type.Critical:
                    wing_Crit = numBase + wingStageLevel * numAddWithLevel;
                    if(isShowUI)
                    {
                        wing_Crit *= 1000;
                    }
                    break;
                case Buff.Type.Defense:
                    wing_Def = numBase + wingStageLevel * numAddWithLevel;
                    break;
            }
        }
        return new float[] { wing_Hp, wing_Attack, wing_Crit, wing_Def };
    }

    /// <summary>
    /// Writes number right-aligned across images, one digit per image, with the last image holding
    /// the ones. Leading zero digits stay hidden until the first nonzero digit, after which every
    /// digit shows, so 42 on four images hides two and shows 4 and 2. Digits beyond the image count
    /// are dropped. isCell toggles each image's parent instead of the image, and isShowZero keeps
    /// leading zeros visible.
    /// </summary>
    public void SetImageNumber(int number, Image[] images, NumSpriteEnum numSpriteEnum, bool isCell = false, bool isShowZero = false)
    {
        int[] ns = new int[images.Length];
        bool isZero = number == 0;
        // Zero forces isShowZero; without it no digit would start the number, and the last image
        // would never get the 0 sprite or be shown.
        isShowZero = isZero ? true : isShowZero;
        // The number must be non-negative, since each digit indexes a sprite array.
        for (int i = ns.Length - 1; i >= 0; i--)
        {
            ns[i] = number % 10;
            number /= 10;
        }
        bool isBegin = false;
        for (int i = 0; i < ns.Length; i++)
        {
            if (ns[i] > 0 || isShowZero || isBegin)
            {
                isBegin = true;
                images[i].sprite = GetnumberSprite(numSpriteEnum, ns[i]);
                if (isCell)
                {
                    images[i].transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    images[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (isCell)
                {
                    images[i].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    images[i].gameObject.SetActive(false);
                }
            }
        }
        // For zero, all images but the last are hidden again, so a single 0 remains.
        if (isZero)
        {
            for (int i = 0; i < images.Length - 1; i++)
            {
                if (isCell)
                {
                    images[i].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    images[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each sprite array needs ten entries, indexed by digit; an unknown type falls back to the
    /// yellow set.
    /// </summary>
    Sprite GetnumberSprite(NumSpriteEnum numSpriteType, int i)
    {
        switch (numSpriteType)
        {
            case NumSpriteEnum.Yellow:
                return YellowNumSprites[i];
            case NumSpriteEnum.Red:
                return RedNumSprites[i];
            case NumSpriteEnum.White:
                return WhiteNumSprites[i];
            case NumSpriteEnum.Green:
                return GreenNumSprites[i];
            default:
                return YellowNumSprites[i];

        }
    }
    #endregion
    #region GiftPanel
    /// <summary>
    /// Hides the VIP panels on three screens once saveIsVip2 and saveIsVip3 are both set; if either
    /// is missing, the panels are left as they are.
    /// </summary>
    public void hideGiftPanel()
    {
        if (Data.self.saveIsVip2 && Data.self.saveIsVip3)
        {
            self.selectRolePanel.vipPanel.gameObject.SetActive(false);
            self.WeaponUpPanelTF.vipPanel.gameObject.SetActive(false);
            self.wingUpPanel.vipPanel.gameObject.SetActive(false);
        }
    }
    #endregion

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored during teaching, during a payment, or when no back handler is
            // registered.
            if (!self.teachPanel.isTeaching && !Payment.self.isPaying && PanelAction.Count > 0)
            {
                PanelAction[PanelAction.Count - 1]();
            }
        }
        // Every fifth frame, multi-touch is turned off while the game panel is hidden or time is
        // paused, and back on otherwise. curIsMultiTouch records the last setting, so Input is
        // written only on a change.
        if (Time.frameCount % 5 == 0)
        {
            if (!gamePanel.gameObject.activeSelf || TimeScaleTool.GetCurIsPause())
            {
                if (curIsMultiTouch)
                {
                    Input.multiTouchEnabled = false;
                    curIsMultiTouch = false;
                }
            }
            else
            {
                if (!curIsMultiTouch)
                {
                    Input.multiTouchEnabled = true;
                    curIsMultiTouch = true;
                }
            }
        }
    }
    /// <summary>
    /// Starts true, matching Unity's default for Input.multiTouchEnabled.
    /// </summary>
    bool curIsMultiTouch = true;


    #region PayCode
    //土豪礼包
    public void achiveHeroBag()
    {
        // Adds the pack contents each time it is called; hero 2's level is raised only when it is
        // below 1, so a hero that already has levels keeps them.
        Data.self.isHeroBagBuyed = true;
        Data.self.saveCoin += 2000;
        Data.self.saveDiamond += 10;
        Data.self.saveShieldNum += 3;
        Data.self.savePetFood += 10;
        if (Data.self.savePlayers[2].level < 1)
        {
            Data.self.savePlayers[2].level = 1;
        }
    }

    public void achiveGreenBag()
    {
        Data.self.isGreenBagBuyed = true;
        Data.self.saveCoin += 2000;
        Data.self.saveDiamond += 10;
    }
    public void achiveVip1()
    {
        Data.self.saveCoin += 2000;
        Data.self.saveDiamond += 20;
        Data.self.saveShieldNum += 3;
        // Equips wing 0 on hero 0 and raises that wing's stage level from 0 to 1, which makes
        // getWingProperty count it.
        Data.self.savePlayers[0].normalWingI = 0;
        if (Data.self.saveNormalWings[0].stageLevel <= 0)
        {
            Data.self.saveNormalWings[0].stageLevel += 1;
        }
        Data.self.saveIsVip1 = true;
    }
    //土豪礼包
    public void achiveVip2()
    {
        // Amounts come from the first vipItem entry of giftPanel; the pack also equips wing 1 on
        // hero 0.
        Data.self.saveCoin += giftPanel.vipItem[0].CoinNum;
        Data.self.saveDiamond += giftPanel.vipItem[0].DiamondNum;
        Data.self.saveIsVip2 = true;
        Data.self.savePlayers[0].normalWingI = 1;
        if (Data.self.saveNormalWings[1].stageLevel <= 0)
        {
            Data.self.saveNormalWings[1].stageLevel += 1;
        }
    }
    //土豪礼包
    public void achiveVip3()
    {
        // Uses the second vipItem entry, equips wing 2 on hero 1, and raises hero 1 to level 1 if
        // lower.
        Data.self.saveCoin += giftPanel.vipItem[1].CoinNum;
        Data.self.saveDiamond += giftPanel.vipItem[1].DiamondNum;
        Data.self.saveIsVip3 = true;
        Data.self.savePlayers[1].normalWingI = 2;
        if (Data.self.saveNormalWings[2].stageLevel <= 0)
        {
            Data.self.saveNormalWings[2].stageLevel += 1;
        }
        if (Data.self.savePlayers[1].level < 1)
        {
            Data.self.savePlayers[1].level = 1;
        }
    }
    #endregion PayCode
    #region HeroPanel
    /// <summary>
    /// Maps a hero index and that hero's wing index to an index into WingsPre. Hero 0: 0 to 3 map
    /// to themselves and 4 maps to 6. Hero 1: 0 to 2 are unchanged, 3 maps to 4, and 4 and above
    /// add 3 (4 gives 7). Any other hero: 0 to 2 are unchanged, 3 maps to 5, and 4 and above add 4
    /// (4 gives 8). Hero 0 with a wing above 4 returns -1.
    /// </summary>
    public int GetWingPre(int PlayerI, int tempWingI)
    {
        int WingPreI = -1;

        if (PlayerI == 0)
        {
            if (tempWingI <= 3)
            {
                WingPreI = tempWingI;
            }
            else if (tempWingI == 4)
            {
                WingPreI = tempWingI + 2;
            }
        }
        else if (PlayerI == 1)
        {
            if (tempWingI <= 2)
            {
                WingPreI = tempWingI;
            }
            else if (tempWingI == 3)
            {
                WingPreI = tempWingI + 1;
            }
            else
            {
                WingPreI = tempWingI + 3;
            }
        }
        else
        {
            if (tempWingI <= 2)
            {
                WingPreI = tempWingI;
            }
            else if (tempWingI == 3)
            {
                WingPreI = tempWingI + 2;
            }
            else
            {
                WingPreI = tempWingI + 4;
            }
        }
        return WingPreI;
    }
    [Serializable]
    public class upNeedCost
    {
        public int CoinBase;
        public int CoinAddWithLevel;
        public int advanceNeedJewel, oneKeyAdvanceNeedJewel;
    }
    #endregion HeroPanel
    #region RolePanel
    /// <summary>
    /// weaponUpCost holds these, each wrapping an array of upNeedCost.
    /// </summary>
    [Serializable]
    public class upCost
    {
        public upNeedCost[] Cost;
    }
    #endregion RolePanel
    #region WingPanel
    /// <summary>
    /// wingUpCost holds normalWingICost entries, each an array of upWingCost, one per stage.
    /// </summary>
    [Serializable]
    public class upWingCost
    {
        public int CoinBase;
        public int CoinAddWithLevel;
        public int diamondBase;
        public int diamondAddWithLevel;
        public int WingDebsCost;
        public int WingDebsAddWithLevel;
    }
    [Serializable]
    public class normalWingICost
    {
        public upWingCost[] wingStageCost;
    }
    #endregion WingPanel
    #region WeaponPanel
    #endregion

    /// <summary>
    /// Holds the last role clone made by CloneRole; CloneWeapon and CloneWing take the role as a
    /// parameter instead.
    /// </summary>
    Transform RoleTF;
    /// <summary>
    /// Instantiates the role prefab under RolePos, keeping its local position, rotation and scale
    /// (worldPositionStays false), then passes TF's object and the clone to
    /// UIDepthMgr.SetRendersDepth.
    /// </summary>
    public Transform CloneRole(int RoleI, Transform RolePos, Transform TF)
    {
        RoleTF = Instantiate(RolesPre[RoleI]);
        RoleTF.SetParent(RolePos, false);
        BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(TF.gameObject, RoleTF.gameObject);
        return RoleTF;
    }
    public Transform[] CloneWeapon(int RoleI, int WeaponI, Transform RoleTF, Transform TF)
    {
        // Hero 0 gets two weapon copies, at WeaponPos 0 and 1, and the other heroes get one; the
        // array always has length two, so for the other heroes its second entry is null.
        int WeaponNum = RoleI != 0 ? 1 : 2;
        Transform[] newWeaponTF = new Transform[2];
        for (int i = 0; i < WeaponNum; i++)
        {
            newWeaponTF[i] = Instantiate(WeaponsPre[RoleI].Weapons[WeaponI]);
            newWeaponTF[i].SetParent(RoleTF.GetComponent<FindPos>().WeaponPos[i], false);
            BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(TF.gameObject, newWeaponTF[i].gameObject);
        }
        return newWeaponTF;
    }
    public Transform CloneWing(int RoleI, int WingI, Transform RoleTF, Transform TF)
    {
        // A negative wing index means no wing, and null is returned.
        if (WingI >= 0)
        {
            int selectWingPreI = GetWingPre(RoleI, WingI);
            Transform WingTF = Instantiate(WingsPre[selectWingPreI]);
            WingTF.SetParent(RoleTF.GetComponent<FindPos>().WingPos, false);
            BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(TF.gameObject, WingTF.gameObject);
            return WingTF;
        }
        return null;
    }
    #region BUY_SHARE

    #region SavaData
    /// <summary>
    /// Three entries, one per hero, rebuilt by setFightingPower and not serialized.
    /// </summary>
    [NonSerialized]
    public savaData[] playerStats = new savaData[3];

    [Serializable]
    public class savaData
    {
        public int curHp;
        public float damage;
        public float defense;
        public float arp;
        public float critical;
        public float curSkillHurt;
        public int FightingPower;
    }
    #endregion SavaData
    #region RoleProperty
    /// <summary>
    /// Per-hero tuning read by setFightingPower; WeaponProperty is indexed by weapon number.
    /// </summary>
    [Serializable]
    public class playerProperty
    {
        public float maxDefenseBase;
        public float DefenseAddWithLevel;
        public float maxSkillHurtBase;
        public float SkillHurtAddWithLevel;
        public weaponProperty[] WeaponProperty;
        public float powerCoeffi;
        public int RoleMaxlevel;
    }
    [Serializable]
    public class weaponProperty
    {
        public float arpBase;
        public float arpAddWithLevel;
    }

    [Serializable]
    public class dialogue
    {
        [TextArea(1, 2)]
        public string[] start;
        [TextArea(1, 2)]
        public string[] end;
        [TextArea(1, 2)]
        public string[] boss;
    }
    public enum DialogueEnum
    {
        StartDia, EndDia, BossDia
    }
    public dialogue[] PlayerDialogues;
    #endregion

    /// <summary>
    /// Collects candidate packs: 0 if the pet banner flag is set and any pet is below level 1
    /// (added only once because of the break), and 1 or 2 if that hero's banner flag is set and the
    /// hero is below level 1. One candidate is picked uniformly; with candidates 0 and 2,
    /// Random.Range(0, 2) returns 0 or 1. Nothing opens when the list is empty.
    /// </summary>
    public void SetRandomShowPackPanel()
    {
        List<int> CanShowPackI = new List<int>();
        if (self.isShowBannerPet)
        {
            for (int i = 0; i < Data.self.savePetLevels.Length; i++)
            {
                if (Data.self.savePetLevels[i] < 1)
                {
                    CanShowPackI.Add(0);
                    break;
                }
            }
        }
        if (self.isShowBannerPlayer1 && Data.self.savePlayers[1].level < 1)
        {
            CanShowPackI.Add(1);
        }
        if (self.isShowBannerPlayer2 && Data.self.savePlayers[2].level < 1)
        {
            CanShowPackI.Add(2);
        }
        if (CanShowPackI.Count > 0)
        {
            int tempRandom = UnityEngine.Random.Range(0, CanShowPackI.Count);
            if (CanShowPackI[tempRandom] == 0)
            {
                petPackPanel.gameObject.SetActive(true);
            }
            else if(CanShowPackI[tempRandom]==1)
            {
                player1PackPanel.gameObject.SetActive(true);
            }
            else
            {
                player2PackPanel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Asks the GiftController on the screen named by the last UiPos entry to show gifts; other
    /// positions and an empty list do nothing.
    /// </summary>
    public void ShowGift(bool isStart)
    {
        if (UiPos.Count <= 0)
        {
            return;
        }
        LogUiPos temp = UiPos[UiPos.Count - 1];
        Debug.Log("LogUiPos: "+temp);
        switch (temp)
        {
            case LogUiPos.Start:
                startPanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;
            case LogUiPos.SelectRole:
                selectRolePanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;
            case LogUiPos.SelectCapter:
                capterPanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;
            case LogUiPos.WingUp:
                wingUpPanel.GetComponent<GiftController>().ShowGifts(isStart);
                break;
            default:
                break;
        }
    }
    #endregion

    [NonSerialized]
    public bool isShowedGiftServerControl;

    #region PETPanel
    public int petSelect;
    #endregion

    public WingBuyBag wingBuyBag;
    public PlayerBuyBag playerBuyBag;
    public PetsBuyBag petsBuyBag;
    public TreasureBuyBag treasureBuyBag;
    public SuperAwakeBuyBag superAwakeBuyBag;
    public AwakeSkillBuyBag awakeSkillBuyBag;

    public bool isSpecialUser;

    #region NextWing

    public bool isNextWing;
    public int curWingIndex;
    #endregion
}
