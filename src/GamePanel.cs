/*
 * Runs the in-game HUD: each frame it copies shared state from Data.self and Player.self into the
 * UI (combo digits, coin, diamond and shield counts, HP bar, skill and shield cooldown fills) and
 * forwards button and joystick input to Player.self. OnEnable resets per-session state and calls
 * SetChangeGamePanel, which picks the control layout from the current GameMode; after that, Update
 * polls everything. Timed sequences such as dialogue typing, start banners, skill-unlock flights,
 * the reward box and the go-next slide run as coroutines. Dialogue, shield purchase and the stop
 * panel set the pause through TimeScaleTool and clear it on each of their exit paths. Restart and
 * exit hide the pools, deactivate this panel and load a scene.
 */
using DG.Tweening;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Self is assigned in Awake, so it refers to the last GamePanel to run Awake. Other classes reach
/// the HUD through it.
/// </summary>
public class GamePanel : MonoBehaviour
{
    public static GamePanel Self;
    public Image Run;
    public Image Attack;
    public GameObject ComboObj;
    public GameObject ComboNumObj;
    public GameObject ComboObjChild;
    public Transform CtrlBtn;
    public Transform GoNextTF;
    public Transform stopPanel;
    public Transform CarnegeTF;
    public Transform BoxAward;
    public Transform Box;
    public Transform BoxAwardEffect;
    public Transform setStartRunIma;
    public Transform setStartAttackIma;
    public Transform BossHP;
    public PlayerRunProgress playerRunProgress;
    public AttackModeProgress attackModeProgress;
    public Transform DialogueTF;
    public Transform SkillUnLockTF;
    public Transform petIma;
    public Transform petSkillEffect;
    public Transform buySkill4Effect;
    public Transform BossComeTF;
    public Transform petMaskTF;
    public RectTransform[] dialogheHeadIma;
    public RectTransform SkillIma;
    public Text GoldText;
    public Text JewelText;
    public Text BoxAwardText;
    public Text dialogueText;
    public Text defenCntTxt;
    public Image[] ComboNumImage;
    public Image[] skillCDTmImage;
    public Image[] btnSwitchIma;
    public Image defenCDTmImage;
    public Image petSkillCDTmImage;
    public Image curHpIma;
    public Image headIma;
    public Image vipReliveIma;
    public Image bossHpIma;
    public RawImage beAttack;
    public Button[] skillBtn;
    public Button defenBtn;
    public Button petSkillBtn;
    public Button StopBtn;
    /// <summary>
    /// Horizontal offset for GoNextTF. The transition panel rests at -Xmove, slides to 0, then
    /// slides on to +Xmove, and is snapped back to -Xmove.
    /// </summary>
    [System.NonSerialized]
    public float Xmove = 960;
    public Sprite[] headSprites;
    public Sprite[] skillImaSprite;
    public Sprite[] petImaSprite;
    public Sprite[] AttackOrJumpIma;
    public SkillAudioWithPlayer[] skillAudioWithPlayers;
    public AudioClip boxAwardAudioClip;
    public AudioClip[] startGameAudioClip;
    public AudioClip startAttackAudioClip;

    /// <summary>
    /// Floor for skill cooldowns. showSkillCD divides by _skillCD[i], so a skill defined with cd 0
    /// is stored as 0.1 and the division never uses zero.
    /// </summary>
    private float minSkillCD = 0.1f;
    /// <summary>
    /// Each cooldown's full length, filled by SetSkillCD. Its index matches skillIsInCD, skillBtn
    /// and skillCDTmImage.
    /// </summary>
    private List<float> _skillCD = new List<float>(4);
    /// <summary>
    /// Seconds left on each skill's cooldown, counted down in showSkillCD. A SetSkill method acts
    /// only when its entry is exactly 0.
    /// </summary>
    private List<float> skillIsInCD = new List<float>(4);
    private Vector3 initSkillImaV3;
    private Animator boxAni;

    public float hideGoNexttm = 0;
    /// <summary>
    /// Seconds left before the music, lowered to half volume by a skill, goes back to full volume.
    /// It is set to the length of the skill's sound clip.
    /// </summary>
    private float bgRefreshPlay = 0;
    /// <summary>
    /// Seconds left of the start voice clip started in hideRunIma. It decides whether speakAS is
    /// resumed after a pause or after the role-appear effect.
    /// </summary>
    private float speakRapTm = 0;
    [System.NonSerialized]
    public bool isDown;
    private bool isRight;
    /// <summary>
    /// True while the music is lowered after a skill. Update restores the volume once bgRefreshPlay
    /// reaches zero.
    /// </summary>
    private bool bgAudioPuase = false;
    /// <summary>
    /// Seconds left on the pet skill cooldown. setPetSkill fires only when it is 0 or below.
    /// </summary>
    private float petSkillInCd;
    /// <summary>
    /// Combo, CoinShow, DiamondShow and ShieldNumShow cache the last values drawn, so a text or
    /// image is rewritten only when its source value changes. Because they start at 0, a source
    /// value of 0 is never drawn by the refresh.
    /// </summary>
    private int Combo = 0;
    private int defenCnt = 0;
    private int CoinShow = 0;
    private int DiamondShow = 0;
    private int ShieldNumShow = 0;
    public string[] petSkill;
    public bool IsPetSkilllLight;
    public Button buyPlayer2Btn;

    public RectTransform joyStick;      // "방향조종칸"의 RectTransform.
    public RectTransform BtnBg;
    private Vector3 initJoystickV3;     // 조정간의 초기 위치값을 보관하는 벡터.
    private bool joySticMove = false;    // 조종간을 움직이는 중을 의미.
    public RectTransform leftBtn;
    public RectTransform rightBtn;
    public RoleAppearPanel roleAppearPanel;

    /// <summary>
    /// False during the chapter-2 tutorial until the pet button is pressed. While it is false, all
    /// four skill buttons are disabled and the SetSkill methods return early.
    /// </summary>
    private bool isFirstClickPet = false;
    /// <summary>
    /// The part of the current dialogue line typed so far. hideDialogue compares its length with
    /// the full line to choose between typing the line and pausing before the next one.
    /// </summary>
    private string dialogueString = string.Empty;
    /// <summary>
    /// Blocks a new hit flash from starting while the previous fade in and out is still running.
    /// </summary>
    private bool showBeAttack = false;
    private bool isBossHpShow;
    /// <summary>
    /// Scratch value shared by several fill calculations in Update and showSkillCD. Each use
    /// overwrites the result of the one before.
    /// </summary>
    private float tempFillAmount;

    /// <summary>
    /// Awake registers the player-2 pack button once. initAllComponent then records the joystick
    /// anchor and the SkillIma position before anything moves them.
    /// </summary>
    void Awake()
    {
        Self = this;
        buyPlayer2Btn.onClick.AddListener(SetBuyPlayer2);
        initAllComponent();
    }

    /// <summary>
    /// In Main chapter mode, shows the current player's role art for 4 seconds. After the first
    /// second it pauses the music and stops the voice; at the end it resumes the music, and resumes
    /// the voice only if speakRapTm shows the clip had time left. WaitForSeconds follows scaled
    /// time, so a pause stretches these waits.
    /// </summary>
    IEnumerator showRoleAppearEffect()
    {
        if (Data.self.curChapterMode == ChapterMode.Main)
        {
            roleAppearPanel.gameObject.SetActive(true);
            roleAppearPanel.Roles[Data.self.curPlayerI].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            Data.self.bgAS.Pause();
            Data.self.speakAS.Stop();
            yield return new WaitForSeconds(3f);
            roleAppearPanel.gameObject.SetActive(false);
            roleAppearPanel.Roles[Data.self.curPlayerI].gameObject.SetActive(false);
            Data.self.bgAS.Play();
            if (speakRapTm > 0)
            {
                Data.self.speakAS.Play();
            }
        }
    }

    void initAllComponent()
    {
        // Applies the handedness choice. With right-hand layout, Run shows AttackOrJumpIma[1] and
        // Attack shows AttackOrJumpIma[0]; left-hand layout swaps them. setBtnLeft uses the same
        // mapping.
        if (Data.self.saveIsLeftHand == false)
        {
            btnSwitchIma[0].gameObject.SetActive(true);
            btnSwitchIma[1].gameObject.SetActive(false);
            Run.sprite = AttackOrJumpIma[1];
            Attack.sprite = AttackOrJumpIma[0];
        }
        else
        {
            btnSwitchIma[0].gameObject.SetActive(false);
            btnSwitchIma[1].gameObject.SetActive(true);
            Run.sprite = AttackOrJumpIma[0];
            Attack.sprite = AttackOrJumpIma[1];
        }
        // Recorded once. Update puts the joystick back at this anchor on every frame it is not
        // being dragged.
        initJoystickV3 = this.joyStick.anchoredPosition3D;
        initSkillImaV3 = SkillIma.position;
        boxAni = Box.GetComponent<Animator>();
        refreshCoinDiamond();
    }

    /// <summary>
    /// Parks the go-next panel off-screen to the left so showAward can slide it in, then applies
    /// the layout for the current game mode.
    /// </summary>
    void reSetAllComponent()
    {
        GoNextTF.localPosition = new Vector3(-Xmove, 0, 0);
        SetChangeGamePanel(Data.self.curGameMode);
    }

    // 每次面板显示之后都会调用函数
    void OnEnable()
    {
        // Time scale is set back to 1 on every show, because restart and exit can leave a
        // slow-motion or modified scale behind.
        TimeScaleTool.SetNormalTimeScale(1);
        if (Data.self.curChapterMode == ChapterMode.Main)
        {
            StartCoroutine(StartMainChapter());
        }
        else if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
            StartCoroutine(hideAttackIma());
        }
        // The player-2 pack button shows only while player 2 is not owned (level 0 or below). It
        // is shown in AttackEndless; the next check also shows it in InfiniteFight.
        buyPlayer2Btn.gameObject.SetActive(Data.self.curChapterMode == ChapterMode.AttackEndless && Data.self.savePlayers[2].level <= 0);
        if (Data.self.curChapterMode == ChapterMode.InfiniteFight)
        {
            buyPlayer2Btn.gameObject.SetActive(Data.self.savePlayers[2].level <= 0);
        }
        // SetSkillCD rebuilds the cooldown lists from the current player's skills. It must run
        // before the reset loop below and before Update calls showSkillCD, which indexes both
        // lists.
        SetSkillCD();
        // OnDisable removes the last UiPos entry, pairing with this add.
        UiMgr.self.UiPos.Add(LogUiPos.GamePanel);
        reSetAllComponent();
        curHpIma.fillAmount = 1;
        SetHead(Data.self.curPlayerI);
        // Restores each skill button's interactivity from the saved unlock flags. skillBtn needs
        // at least as many entries as saveIsSkills.
        for (int i = 0; i < Data.self.saveIsSkills.Length; i++)
        {
            skillBtn[i].enabled = Data.self.saveIsSkills[i];
        }
        SkillUnLockTF.gameObject.SetActive(false);
        // With no pet selected (curPetI below 0), the button shows the last pet's sprite.
        // setPetSkill uses that same last index for the recommendation panel.
        if (Data.self.curPetI >= 0)
        {
            petSkillBtn.GetComponent<Image>().sprite = petImaSprite[Data.self.curPetI];
        }
        else
        {
            petSkillBtn.GetComponent<Image>().sprite = petImaSprite[Data.self.savePetLevels.Length - 1];
        }
        speakRapTm = 0;
        BossHP.gameObject.SetActive(false);
        isBossHpShow = false;
        // The run progress bar appears only in Main chapters. setShowBossHp or SetShowProgress can
        // change it later.
        playerRunProgress.gameObject.SetActive(Data.self.curChapterMode == ChapterMode.Main);
        attackModeProgress.gameObject.SetActive(false);
        Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
        setStartRunIma.gameObject.SetActive(false);
        BossComeTF.gameObject.SetActive(false);
        for (int i = 0; i < skillIsInCD.Count; i++)
        {
            skillIsInCD[i] = 0;
        }
        StopBtn.enabled = true;
        petSkillInCd = 0;
        IsPetSkilllLight = false;
        resetFirstClickPetFlag();
    }

    /// <summary>
    /// Hides the run progress, relive banner, skill bar and controls, and pops the UiPos entry
    /// pushed in OnEnable. The count check avoids RemoveAt on an empty list.
    /// </summary>
    void OnDisable()
    {
        playerRunProgress.gameObject.SetActive(false);
        vipReliveIma.gameObject.SetActive(false);
        CtrlBtn.GetComponent<SkillBtnMove>().hideThisTF();
        CtrlBtn.gameObject.SetActive(false);
        petSkillEffect.gameObject.SetActive(false);

        if (UiMgr.self.UiPos.Count >= 1)
        {
            UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        }
    }

    void Update()
    {
        // Until a Player exists, no part of the HUD updates, the joystick included.
        if (Player.self == null)
        {
            return;
        }

        if (Combo != Data.self.curComboNum)
        {
            Combo = Data.self.curComboNum;
            // Combo digits are drawn in red only when the count changes. Animator.Play(0) restarts
            // the pop animation on the number.
            if (Combo < 1)
            {
                ComboObjChild.SetActive(false);
            }
            else
            {
                UiMgr.self.SetImageNumber(Combo, ComboNumImage, UiMgr.NumSpriteEnum.Red, false);
                ComboObjChild.SetActive(true);
                ComboNumObj.GetComponent<Animator>().Play(0);
            }
        }
        // In Attack and RunAttack the held buttons are forwarded unless the player is using the
        // keyboard. Every other mode forces the same arguments RightDown produces, so the player
        // keeps moving right with no input.
        if (Data.self.curGameMode == GameMode.Attack)
        {
            if (!Player.self.isKeyBoardControl)
            {
                Player.self.SetControlMove(isDown, isRight);
            }
        }
        else if (Data.self.curGameMode == GameMode.RunAttack)
        {
            if (!Player.self.isKeyBoardControl)
            { Player.self.SetControlMove(isDown, isRight); }
        }
        else
        {
            Player.self.SetControlMove(true, true);
        }
        refreshCoinDiamond();

        // The float cast makes the division fractional: curHp 30 with maxHp 100 fills the bar to
        // 0.3.
        tempFillAmount = (float)Player.self.curHp / Player.self.maxHp;
        if (tempFillAmount != curHpIma.fillAmount)
        {
            curHpIma.fillAmount = tempFillAmount;
        }
        // Counts down the lowered-volume period using TimeMgr.deltaTime. Full volume comes back
        // only if music is enabled in settings, but the flag is cleared either way.
        if (bgAudioPuase)
        {
            if (bgRefreshPlay > 0)
            {
                bgRefreshPlay -= TimeMgr.deltaTime;
            }
            else
            {
                if (Data.self.saveIsMusic)
                {
                    Data.self.SetBgAudioVolume(1f);
                }
                bgAudioPuase = false;
            }
        }
        speakRAP();

        // While a direction button is held, the knob follows the input. On Android it follows
        // touch 0 within the distance limit in checkJoyStickOutOfBoundry; elsewhere it follows the
        // mouse with no limit.
        if (joySticMove)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                checkJoyStickOutOfBoundry();
            }
            else
            {
                this.joyStick.position = UiMgr.self.UICamera.ScreenToWorldPoint(Input.mousePosition);
            }
        }
        else
        {
            this.joyStick.anchoredPosition3D = initJoystickV3;
        }
        // Order matters. skillBtnEnableLimit runs last, so its chapter and tutorial rules override
        // the enabled states that showSkill4Icon sets on skillBtn[3] in the same frame.
        showSkillCD();
        showSkill4Icon();
        skillBtnEnableLimit();

    }
    /// <summary>
    /// Per-frame tutorial locks on the skill buttons. Outside chapter 1, skillBtn[0] is re-enabled
    /// here every frame unless a later chapter-2 rule disables it. In chapter 2 before that chapter
    /// is passed, all four buttons follow isFirstClickPet: for example, before the pet is pressed
    /// all four are disabled even if their skills are unlocked.
    /// </summary>
    public void skillBtnEnableLimit()
    {
        if (Data.self.curChapterI == 0 && Data.self.savePassChapterI < 0)
        {
            skillBtn[1].enabled = false;
        }
        if (Data.self.curChapterI == 1 && !Data.self.saveIsSkills[1])
        {
            skillBtn[0].enabled = false;
        }
        else
        {
            skillBtn[0].enabled = true;
        }
        if (Data.self.curChapterI == 2 && !Data.self.saveIsSkills[2])
        {
            skillBtn[1].enabled = false;
            skillBtn[0].enabled = false;
        }
        if (Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
        {
            if (!isFirstClickPet)
            {
                skillBtn[0].enabled = false;
                skillBtn[1].enabled = false;
                skillBtn[2].enabled = false;
                skillBtn[3].enabled = false;
            }
            else
            {
                skillBtn[0].enabled = true;
                skillBtn[1].enabled = true;
                skillBtn[2].enabled = true;
                skillBtn[3].enabled = true;
            }
        }
    }
    /// <summary>
    /// While the player is in the Skill state, all skill buttons and the pet button stop accepting
    /// clicks; in any other state they accept clicks again. Setting Button.enabled keeps them
    /// visible.
    /// </summary>
    public void skillBtnEnableTest()
    {
        if (Player.self.curStateType == Player.StateType.Skill)
        {
            skillBtn[0].GetComponent<Button>().enabled = false;
            skillBtn[1].GetComponent<Button>().enabled = false;
            skillBtn[2].GetComponent<Button>().enabled = false;
            skillBtn[3].GetComponent<Button>().enabled = false;
            petSkillBtn.GetComponent<Button>().enabled = false;
        }
        else
        {
            skillBtn[0].GetComponent<Button>().enabled = true;
            skillBtn[1].GetComponent<Button>().enabled = true;
            skillBtn[2].GetComponent<Button>().enabled = true;
            skillBtn[3].GetComponent<Button>().enabled = true;
            petSkillBtn.GetComponent<Button>().enabled = true;
        }

    }
    // 更换玩家头像
    public void SetHead(int playerI)
    {
        headIma.sprite = headSprites[playerI];
    }
    // 转换游戏模式
    public void SetChangeGamePanel(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Run:
                {
                    CtrlBtn.gameObject.SetActive(true);
                    ComboObj.gameObject.SetActive(false);
                    CtrlBtn.FindChild("left").gameObject.SetActive(false);
                    CtrlBtn.FindChild("right").gameObject.SetActive(false);
                    CtrlBtn.FindChild("left").gameObject.GetComponent<EventTrigger>().enabled = false;
                    CtrlBtn.FindChild("right").gameObject.GetComponent<EventTrigger>().enabled = false;
                    CtrlBtn.GetComponent<JumpBtnMove>().ShowThisTF();
                    CtrlBtn.GetComponent<SkillBtnMove>().hideThisTF();
                    CtrlBtn.GetComponent<JoystickMove>().hideThisTF();
                    CtrlBtn.GetComponent<AttackMove>().hideThisTF();
                    CtrlBtn.GetComponent<RunAttackMove>().hideThisTF();
                    CtrlBtn.GetComponent<StickLeftMove>().hideThisTF();
                    CtrlBtn.GetComponent<StickRightMove>().hideThisTF();
                    break;
                }
            case GameMode.RunAttack:
                {
                    // The role-appear effect, the skill bar and the pet-button reveal are all
                    // skipped in coin-gain runs.
                    if (!Data.self.isCoinGain)
                    {
                        StartCoroutine(showRoleAppearEffect());
                    }
                    CtrlBtn.gameObject.SetActive(true);
                    ComboObj.gameObject.SetActive(true);

                    if (Data.self.curChapterMode == ChapterMode.AttackEndless)
                    {
                        CtrlBtn.FindChild("left").gameObject.SetActive(false);
                        CtrlBtn.FindChild("right").gameObject.SetActive(false);
                        CtrlBtn.FindChild("left").gameObject.GetComponent<EventTrigger>().enabled = false;
                        CtrlBtn.FindChild("right").gameObject.GetComponent<EventTrigger>().enabled = false;
                        CtrlBtn.GetComponent<JoystickMove>().hideThisTF();
                        CtrlBtn.GetComponent<JumpBtnMove>().ShowThisTF();
                        CtrlBtn.GetComponent<AttackMove>().hideThisTF();
                        CtrlBtn.GetComponent<RunAttackMove>().hideThisTF();
                        CtrlBtn.GetComponent<StickLeftMove>().hideThisTF();
                        CtrlBtn.GetComponent<StickRightMove>().hideThisTF();
                    }
                    else
                    {
                        Self.joyStick.gameObject.SetActive(true);
                        CtrlBtn.FindChild("left").gameObject.SetActive(true);
                        CtrlBtn.FindChild("right").gameObject.SetActive(true);
                        CtrlBtn.FindChild("left").gameObject.GetComponent<EventTrigger>().enabled = true;
                        CtrlBtn.FindChild("right").gameObject.GetComponent<EventTrigger>().enabled = true;

                        //控制按钮变化
                        if (Data.self.isCoinGain)
                        {
                            CtrlBtn.GetComponent<JoystickMove>().hideThisTF();
                            CtrlBtn.GetComponent<JumpBtnMove>().ShowThisTF();
                            CtrlBtn.GetComponent<AttackMove>().hideThisTF();
                            CtrlBtn.GetComponent<RunAttackMove>().hideThisTF();
                            CtrlBtn.GetComponent<StickLeftMove>().hideThisTF();
                            CtrlBtn.GetComponent<StickRightMove>().hideThisTF();
                        }
                        else
                        {
                            CtrlBtn.GetComponent<JoystickMove>().ShowThisTF();
                            CtrlBtn.GetComponent<JumpBtnMove>().hideThisTF();
                            CtrlBtn.GetComponent<AttackMove>().ShowThisTF();
                            CtrlBtn.GetComponent<RunAttackMove>().ShowThisTF();
                            CtrlBtn.GetComponent<StickLeftMove>().ShowThisTF();
                            CtrlBtn.GetComponent<StickRightMove>().ShowThisTF();
                        }

                    }

                    if (!Data.self.isCoinGain)
                    {
                        CtrlBtn.GetComponent<SkillBtnMove>().ShowThisTF();
                    }
                    // IsPetSkilllLight makes the pet-button reveal run once per panel show;
                    // OnEnable clears it.
                    if (!Data.self.isCoinGain && !IsPetSkilllLight)
                    {
                        IsPetSkilllLight = true;
                        StartCoroutine(showPetSkillBtn());
                    }
                    break;
                }
            case GameMode.Attack:
                {
                    CtrlBtn.GetComponent<SkillBtnMove>().hideThisTF();
                    CtrlBtn.gameObject.SetActive(false);
                    ComboObj.gameObject.SetActive(false);
                    break;
                }
            case GameMode.AttackEndless:
                {
                    CtrlBtn.gameObject.SetActive(true);
                    ComboObj.gameObject.SetActive(true);
                    CtrlBtn.FindChild("left").gameObject.GetComponent<EventTrigger>().enabled = false;
                    CtrlBtn.FindChild("right").gameObject.GetComponent<EventTrigger>().enabled = false;
                    CtrlBtn.GetComponent<JoystickMove>().hideThisTF();
                    CtrlBtn.GetComponent<SkillBtnMove>().ShowThisTF();
                    CtrlBtn.GetComponent<AttackMove>().hideThisTF();
                    CtrlBtn.GetComponent<RunAttackMove>().hideThisTF();
                    CtrlBtn.GetComponent<SkillBtnMove>().ShowThisTF();
                    if (!IsPetSkilllLight)
                    {
                        IsPetSkilllLight = true;
                        StartCoroutine(showPetSkillBtn());
                    }
                    break;
                }
        }

    }

    /// <summary>
    /// Pressing one side disables the other button's EventTrigger, so both directions can't be held
    /// at once. The matching Up method turns it back on.
    /// </summary>
    public void LeftDown()
    {
        isDown = true;
        isRight = false;
        rightBtn.GetComponent<EventTrigger>().enabled = false;
        joySticMove = true;
    }

    public void RightDown()
    {
        isDown = true;
        isRight = true;
        leftBtn.GetComponent<EventTrigger>().enabled = false;
        joySticMove = true;
    }

    /// <summary>
    /// Up clears the held state and pushes the stop to Player.self at once. Update forwards input
    /// only in Attack and RunAttack modes, so without this push the last move could persist in
    /// other modes.
    /// </summary>
    public void LeftUp()
    {
        isDown = false;
        isRight = false;
        rightBtn.GetComponent<EventTrigger>().enabled = true;
        joySticMove = false;
        Player.self.SetControlMove(isDown, isRight);
    }

    public void RightUp()
    {
        isDown = false;
        isRight = false;
        leftBtn.GetComponent<EventTrigger>().enabled = true;
        joySticMove = false;
        Player.self.SetControlMove(isDown, isRight);
    }

    /// <summary>
    /// Reveals the pet button, but only once chapter index 1 has been passed. The button starts
    /// fully covered and disabled; after 4.5 seconds (chapter-2 tutorial) or 5 seconds (otherwise),
    /// it is uncovered, highlighted and enabled. The 4.5-second case also starts the pet tutorial.
    /// </summary>
    IEnumerator showPetSkillBtn()
    {
        {
            petSkillBtn.gameObject.SetActive(Data.self.savePassChapterI >= 1);
            petSkillCDTmImage.fillAmount = 1;
            petSkillBtn.enabled = false;

            if (Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
            {
                yield return new WaitForSeconds(4.5f);
            }
            else
            {
                yield return new WaitForSeconds(5);
            }

            petSkillCDTmImage.fillAmount = 0;
            petSkillEffect.gameObject.SetActive(true);
            petSkillBtn.enabled = true;
            if (Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
            {
                UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Pet);
            }
        }
    }

    // 成功闯过一关之后显示宝箱以及跳转到下一关卡切换动画
    public void showGoNext()
    {
        // Takes control away from the player and disables the stop button until showAward finishes
        // the transition.
        Player.self.curIsDisControl = true;
        StartCoroutine(showAward());
        StopBtn.enabled = false;

    }
    /// <summary>
    /// Grants and shows the chapter-clear gold, then plays the go-next slide. Random.Range(0, 100)
    /// gives 0 to 99, so 70 out of 100 rolls award 50 to 99 gold and the rest award 100 to 149,
    /// because the integer upper bound is excluded. The gold is saved before the box animation
    /// plays.
    /// </summary>
    IEnumerator showAward()
    {
        if (!Data.self.isCoinGain)
        {
            BoxAward.gameObject.SetActive(true);
            int rand = Random.Range(0, 100);
            int awrdGold = rand < 70 ? Random.Range(50, 100) : Random.Range(100, 150);
            Data.self.saveCoin = Data.self.saveCoin + awrdGold;
            Data.self.SetSaveData();
            BoxAwardText.text = awrdGold.ToString();
            yield return new WaitForSeconds(1);
            boxAni.SetTrigger("1");
            BoxAward.FindChild("CoinDrop").gameObject.SetActive(true);
            Data.self.SetPlayEffectAC( boxAwardAudioClip);
            yield return new WaitForSeconds(2.5f);
            BoxAward.FindChild("CoinDrop").gameObject.SetActive(false);
            BoxAward.gameObject.SetActive(false);
            // Slides the transition panel in from the left. In coin-gain runs this whole block is
            // skipped, so the panel moves straight from -Xmove across to +Xmove.
            GoNextTF.DOLocalMoveX(0, 0.5f).SetEase(Ease.InCubic);
        }

        yield return new WaitForSeconds(1.5f);
        GoNextTF.DOLocalMoveX(Xmove, 0.5f).OnComplete(() =>
        {
            GoNextTF.localPosition = new Vector3(-Xmove, 0, 0);
        });
        yield return new WaitForSeconds(0.5f);
        // After the slide, control returns to the player except in coin-gain runs, which keep
        // control disabled.
        if (!Data.self.isCoinGain)
        {
            Player.self.curIsDisControl = false;
        }
        else
        {
            Player.self.curIsDisControl = true;
        }
        StopBtn.enabled = true;
    }

    public void showCarnege()
    {
        StartCoroutine(showCarnegeTF());
    }
    /// <summary>
    /// Shows the kill banner for 0.9 seconds, then hands it to PanelMove to hide.
    /// </summary>
    IEnumerator showCarnegeTF()
    {
        CarnegeTF.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        CarnegeTF.GetComponent<PanelMove>().hideThisTF();
    }

    // 刷新金币和钻石显示
    void refreshCoinDiamond()
    {
        if (CoinShow != Data.self.saveCoin)
        {
            CoinShow = Data.self.saveCoin;
            GoldText.text = CoinShow.ToString();
        }
        if (DiamondShow != Data.self.saveDiamond)
        {
            DiamondShow = Data.self.saveDiamond;
            JewelText.text = DiamondShow.ToString();
        }
        if (ShieldNumShow != Data.self.saveShieldNum)
        {
            ShieldNumShow = Data.self.saveShieldNum;
            defenCntTxt.text = ShieldNumShow.ToString();
        }
    }

    // 攻击（奔跑 or 跳跃）
    public void SetAttack()
    {
        if (Data.self.saveIsLeftHand == true)
        {
            Player.self.SetControlJump();
        }
        else
        {
            Player.self.SetControlAttack();
        }
    }
    // 奔跑攻击
    public void SetRunAttack()
    {
        // Presses are ignored once saveGameTeachI is negative. When it is 0, the press hides the
        // last tutorial step and decrements it to -1; after that, this method and SetRunJump both
        // return at the top.
        if (Data.self.saveGameTeachI < 0)
        {
            return;
        }
        if (Data.self.saveIsLeftHand == true)
        {
            Player.self.SetControlJump();
        }
        else
        {
            Player.self.SetControlRunAttack();
        }
        if (Data.self.saveGameTeachI == 0)
        {
            UiMgr.self.teachPanel.SetHideLastTeach();
            Data.self.saveGameTeachI--;
        }
    }
    // 奔跑跳跃
    public void SetRunJump()
    {
        if (Data.self.saveGameTeachI < 0)
        {
            return;
        }
        if (Data.self.saveIsLeftHand == false)
        {
            Player.self.SetControlJump();
        }
        else
        {
            Player.self.SetControlRunAttack();
        }
        if (Data.self.saveGameTeachI < 1)
        {
            UiMgr.self.teachPanel.SetHideLastTeach();
            if (Data.self.saveGameTeachI == 0)
            {
                Data.self.saveGameTeachI--;
            }
        }
        else
        {
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Game);
        }
    }

    // 防御道具
    public void setDefense()
    {
        // Ignored while a shield buff is active or the game is paused. With no shields left, the
        // game pauses and a purchase starts: on mobile, the confirmation panel runs buyShield on
        // confirm and unpauses on cancel. With shields in stock, one is consumed at once.
        if (Player.self.curShieldBuffTime > 0 || TimeScaleTool.GetCurIsPause())
        {
            return;
        }


        if (Data.self.saveShieldNum <= 0)
        {
            TimeScaleTool.SetPause(true);
            if (UiMgr.self.isMobile)
            {
                UiMgr.self.secondSurePanel.gameObject.SetActive(true);
                SecondSure.self.setProperty(secondSureType.Shield, new int[] { 10, 5 }, () =>
                { 
                    buyShield();
                }, () =>
                {  
                    TimeScaleTool.SetPause(false);
                });
            }
            else
            {
                buyShield();
            }
        }
        else
        {
            consumeCallBack();
        }
    }

    /// <summary>
    /// Logs the page visit and requests purchase id 10. On success, the pack adds 10 shields and
    /// consumeCallBack spends one of them right away, leaving 9 extra. Both success and failure
    /// clear the pause that setDefense set.
    /// </summary>
    void buyShield()
    {
        PageLog pageLog = new PageLog();
        pageLog.type = 1;
        pageLog.OriPage = "运行界面";
        pageLog.GoalPage = "护盾";
        pageLog.remark = Data.self.curChapterMode == ChapterMode.Main ? "闯关模式" : "无尽模式";
        Logment.self.setPageGoto(pageLog);

        int SdkId = 10;
        Payment.self.SetBuy(SdkId, () =>
        {
            PageLog pageLog_2 = new PageLog();
            pageLog_2.type = 1;
            pageLog_2.OriPage = "运行界面";
            pageLog_2.GoalPage = "护盾";
            pageLog_2.remark = "无尽模式";
            Logment.self.setPageGoto(pageLog_2);

            Data.self.saveShieldNum += 10;
            ChargeLog chargeLog = new ChargeLog(SdkId);
            Logment.self.setCharge(chargeLog);
            TimeScaleTool.SetPause(false);
            consumeCallBack();

        }, () =>
        {
            TimeScaleTool.SetPause(false);

        });
    }

    /// <summary>
    /// Records the shield use, then applies it. consumeItem joins the pet level (0 with no pet) and
    /// the current player's level: pet level 2 with player level 5 gives "1_3_1_2_5_1". The cover
    /// set here is replaced next frame by showSkillCD's buff-time fraction.
    /// </summary>
    void consumeCallBack()
    {
        ConsumeLog log = new ConsumeLog();
        log.itemID = 3;
        log.capterLevel = Data.self.curChapterI + 1;
        log.capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
        log.ConsumeCardNum = 0;
        log.consumeDiamond = 1;
        int petLv = Data.self.savePetI < 0 ? 0 : Data.self.savePetLevels[Data.self.savePetI];
        log.consumeItem = "1_3_1_" + petLv + "_" + Data.self.savePlayers[Data.self.curPlayerI].level.ToString() + "_1";
        log.uiPos = (int)LogUiPos.GamePanel;
        Logment.self.setConsumeLog(log);
        defenCDTmImage.fillAmount = 1;
        Player.self.SetShieldBuff();
        Data.self.saveShieldNum--;
        Data.self.curUseShieldNum++;
        Data.self.SetSaveData();
    }

    // 主题关卡开始时显示奔跑和跳跃提示
    IEnumerator StartMainChapter()
    {
        yield return UiMgr.self.gamePanel.setPlayerDialogue(UiMgr.DialogueEnum.StartDia);
        UiMgr.self.gamePanel.SetBeginRun();
    }

    /// <summary>
    /// Returns a Coroutine so callers can yield on it either way. The dialogue plays only for
    /// chapters that have dialogue data and are not yet passed, and it pauses the game. Otherwise
    /// the result of Tool.SetCoroutine with no action and a 0 delay is returned.
    /// </summary>
    public Coroutine setPlayerDialogue(UiMgr.DialogueEnum diaEnum)
    {
        if (Data.self.curChapterI < UiMgr.self.PlayerDialogues.Length && Data.self.savePassChapterI < Data.self.curChapterI)
        {
            TimeScaleTool.SetPause(true);
            dialogueString = string.Empty;
            DialogueTF.gameObject.SetActive(true);
            return StartCoroutine(hideDialogue(diaEnum));
        }
        else
        {
            return Tool.SetCoroutine(this, null, 0);
        }
    }
    /// <summary>
    /// Shows one dialogue line at a time. Each line takes two trips through the loop: first it is
    /// typed one character per 0.05 seconds, then, once the typed length matches, the loop pauses
    /// 0.5 seconds and moves on. unscaledTime is used because the game is paused. An empty line
    /// matches at once and gets only the pause.
    /// </summary>
    IEnumerator hideDialogue(UiMgr.DialogueEnum diaEnum)
    {
        string[] dialogueStr = UiMgr.self.PlayerDialogues[Data.self.curChapterI].start;
        switch (diaEnum)
        {
            case UiMgr.DialogueEnum.StartDia:
                dialogueStr = UiMgr.self.PlayerDialogues[Data.self.curChapterI].start;
                break;
            case UiMgr.DialogueEnum.EndDia:
                dialogueStr = UiMgr.self.PlayerDialogues[Data.self.curChapterI].end;
                break;
            case UiMgr.DialogueEnum.BossDia:
                dialogueStr = UiMgr.self.PlayerDialogues[Data.self.curChapterI].boss;
                break;
        }
        int tempDia = 0;
        int playNum = 0;
        while (tempDia < dialogueStr.Length)
        {
            string diaStr = dialogueStr[tempDia];
            if (diaEnum != UiMgr.DialogueEnum.BossDia)
            {
                if (playNum >= dialogheHeadIma.Length)
                {
                    playNum = 0;
                }
                dialogheHeadIma[playNum].gameObject.SetActive(true);
            }
            else
            {
                if (playNum == 1)
                {
                    dialogheHeadIma[0].gameObject.SetActive(true);
                    dialogheHeadIma[1].gameObject.SetActive(false);
                }
                if (playNum == 2)
                {
                    dialogheHeadIma[1].gameObject.SetActive(true);
                    dialogheHeadIma[0].gameObject.SetActive(false);
                }
            }

            if (dialogueString.Length != diaStr.Length)
            {
                foreach (var c in dialogueStr[tempDia].ToCharArray())
                {
                    dialogueString += c;
                    dialogueText.text = dialogueString;
                    float tempTime1 = TimeMgr.unscaledTime + 0.05f;
                    while (TimeMgr.unscaledTime < tempTime1)
                    {
                        yield return null;
                    }
                }
            }
            else
            {
                float tempTime1 = TimeMgr.unscaledTime + 0.5f;
                while (TimeMgr.unscaledTime < tempTime1)
                {
                    yield return null;
                }
                // The head of the last line stays visible and is hidden together with the others
                // after the final 0.5 s pause below. A boss dialogue's playNum runs past the heads,
                // and its later lines keep the heads left from the line before.
                if (tempDia != dialogueStr.Length - 1 && playNum < dialogheHeadIma.Length)
                {
                    dialogheHeadIma[playNum].gameObject.SetActive(false);
                }
                tempDia++;
                playNum++;
                dialogueString = string.Empty;
            }
        }
        if (tempDia >= dialogueStr.Length)
        {
            float tempTime = TimeMgr.unscaledTime + 0.5f;
            while (TimeMgr.unscaledTime < tempTime)
            {
                yield return null;
            }
            for (int i = 0; i < dialogheHeadIma.Length; i++)
            {
                dialogheHeadIma[i].gameObject.SetActive(false);
            }
            DialogueTF.gameObject.SetActive(false);
            TimeScaleTool.SetPause(false);
        }
    }

    // 开始显示跑步
    public void SetBeginRun()
    {
        StartCoroutine(hideRunIma());
    }
    /// <summary>
    /// Plays the current player's start voice if a clip exists for that index, and records its
    /// length for speakRapTm. Four seconds later it shows the run banner with a screen shake for
    /// one second.
    /// </summary>
    IEnumerator hideRunIma()
    {
        if (Data.self.curPlayerI < startGameAudioClip.Length)
        {
            Data.self.SetPlaySpeakAC (startGameAudioClip[Data.self.curPlayerI]);
            speakRapTm = startGameAudioClip[Data.self.curPlayerI].length;
        }
        yield return new WaitForSeconds(4);
        setStartRunIma.gameObject.SetActive(true);
        CameraMove.self.shakeScreen();
        yield return new WaitForSeconds(1);
        setStartRunIma.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counted down in scaled game time, so it stops counting while the game is paused.
    /// </summary>
    void speakRAP()
    {
        if (speakRapTm > 0)
        {
            speakRapTm -= TimeMgr.deltaTime;
        }
    }

    // 无尽模式开始动画
    public void StartAttack()
    {
        // Has no effect in GameMode.AttackEndless.
        if (Data.self.curGameMode != GameMode.AttackEndless)
        {
            StartCoroutine(hideAttackIma());
        }
    }
    /// <summary>
    /// Shows the attack banner with a shake from whichever camera controller exists. Two seconds
    /// later, in chapters 0, 1 and 2, a skill not yet unlocked is awarded: its icon appears, flies
    /// to its button in 0.7 seconds, and only then are the unlock flag and the button set. Chapter
    /// 1 waits one extra second first.
    /// </summary>
    IEnumerator hideAttackIma()
    {
        setStartAttackIma.gameObject.SetActive(true);
        Data.self.SetPlayEffectAC(startAttackAudioClip);
        if (CameraMove.self != null)
        {
            CameraMove.self.shakeScreen();
        }
        else if (CameraMgr.self != null)
        {
            CameraMgr.self.SetShake();
        }
        yield return new WaitForSeconds(1);
        setStartAttackIma.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        if (Data.self.curChapterI == 0)
        {
            if (!Data.self.saveIsSkills[0])
            {
                SkillUnLockTF.gameObject.SetActive(true);
                SkillIma.GetComponent<Image>().sprite = skillImaSprite[0];
                yield return new WaitForSeconds(1);
                // The icon is returned to its position recorded in initAllComponent, so the next
                // unlock starts from the same place.
                SkillIma.DOMove(skillBtn[0].transform.position, 0.7f).OnComplete(() =>
                {
                    SkillIma.position = initSkillImaV3;
                    SkillUnLockTF.gameObject.SetActive(false);
                    Data.self.saveIsSkills[0] = true;
                    skillBtn[0].enabled = Data.self.saveIsSkills[0];
                    UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Skill0);
                });

            }
        }
        else if (Data.self.curChapterI == 1)
        {
            yield return new WaitForSeconds(1);
            if (!Data.self.saveIsSkills[1])
            {
                SkillUnLockTF.gameObject.SetActive(true);
                SkillIma.GetComponent<Image>().sprite = skillImaSprite[1];
                yield return new WaitForSeconds(1);
                SkillIma.DOMove(skillBtn[1].transform.position, 0.7f).OnComplete(() =>
                {
                    SkillIma.position = initSkillImaV3;
                    SkillUnLockTF.gameObject.SetActive(false);
                    Data.self.saveIsSkills[1] = true;
                    skillBtn[1].enabled = Data.self.saveIsSkills[1];
                    UiMgr.self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Skill1);
                });
            }
        }
        else if (Data.self.curChapterI == 2 )
        {
            if (!Data.self.saveIsSkills[2])
            {
                SkillUnLockTF.gameObject.SetActive(true);
                SkillIma.GetComponent<Image>().sprite = skillImaSprite[2];
                yield return new WaitForSeconds(1);
                SkillIma.DOMove(skillBtn[2].transform.position, 0.7f).OnComplete(() =>
                {
                    SkillIma.position = initSkillImaV3;
                    SkillUnLockTF.gameObject.SetActive(false);
                    Data.self.saveIsSkills[2] = true;
                    skillBtn[2].enabled = Data.self.saveIsSkills[2];
                });
            }

        }
    }

    // vip复活
    public void SetVipRelive()
    {
        StartCoroutine(hideReliveIma());
    }
    IEnumerator hideReliveIma()
    {
        vipReliveIma.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        vipReliveIma.gameObject.SetActive(false);
    }

    // 受到攻击
    public void setBeAttack()
    {
        if (!showBeAttack)
        {
            showBeAttack = true;
            beAttack.DOColor(new Color(255, 255, 255, 1), 0.2f).OnComplete(() =>
            {
                beAttack.DOColor(new Color(255, 255, 255, 0), 0.2f).OnComplete(() =>
                {
                    showBeAttack = false;
                });
            });
        }

    }

    /// <summary>
    /// Expects the boss's remaining health as a fraction: 0.4 fills the bar 40%. Zero or below
    /// hides the bar. The first positive value shows it and hides the run progress.
    /// </summary>
    public void setShowBossHp(float bossHpMultiple)
    {
        if (bossHpMultiple <= 0)
        {
            BossHP.gameObject.SetActive(false);
            isBossHpShow = false;
            return;
        }
        if (!isBossHpShow)
        {
            BossHP.gameObject.SetActive(true);
            playerRunProgress.gameObject.SetActive(false);
            isBossHpShow = true;
        }
        bossHpIma.fillAmount = bossHpMultiple;
    }

    // 玩家技能
    #region 技能
    [System.Serializable]
    public class SkillAudioWithPlayer {
        public AudioClip[] skillAC;
    }
    // 普通技能1
    public void SetSkill0()
    {
        if (skillIsInCD[0] != 0 || Player.self.curStateType == Player.StateType.Skill || Player.self.curStateType == Player.StateType.AttackStart)
        {
            return;
        }
        if (Data.self.curChapterI <3 && UiMgr.self.teachPanel.isTeaching&&Data.self.saveIsSkills[1])
        {
            return;
        }
        if (!isFirstClickPet && Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
        {
            return;
        }
        Player.self.SetControlSkill(0);
        skillIsInCD[0] = _skillCD[0];
        skillCDTmImage[0].fillAmount = 1;
        Data.self.SetPlayEffectAC( skillAudioWithPlayers[Data.self.curPlayerI].skillAC[0]);
        bgRefreshPlay = skillAudioWithPlayers[Data.self.curPlayerI].skillAC[0].length;
        if (Data.self.saveIsMusic)
        {
            Data.self.SetBgAudioVolume(0.5f);
        }
        bgAudioPuase = true;
        UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Skill0);

    }
    // 连击技能1
    public void SetSkill1()
    {
            // Same as SetSkill0 for slot 1. The tutorial block applies once skill 2 is unlocked,
            // and the Skill1 tutorial is advanced.
            if (skillIsInCD[1] != 0 || Player.self.curStateType == Player.StateType.Skill || Player.self.curStateType == Player.StateType.AttackStart )
            {
                return;
            }
            if (Data.self.curChapterI < 3 && UiMgr.self.teachPanel.isTeaching && Data.self.saveIsSkills[2])
            {
                return;
            }
            if (!isFirstClickPet && Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
            {
                return;
            }
            Player.self.SetControlSkill(1);
            skillIsInCD[1] = _skillCD[1];
            skillCDTmImage[1].fillAmount = 1;
            Data.self.SetPlayEffectAC( skillAudioWithPlayers[Data.self.curPlayerI].skillAC[1]);
            bgRefreshPlay = skillAudioWithPlayers[Data.self.curPlayerI].skillAC[1].length;
            if (Data.self.saveIsMusic)
            {
                Data.self.SetBgAudioVolume(0.5f);
            }
            bgAudioPuase = true;
            UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Skill1);
    }
    // 连击技能2
    public void SetSkill2()
    {
        // During any tutorial in chapters below 3 this skill is blocked outright, and it advances
        // no tutorial step.
        if (skillIsInCD[2] != 0 || Player.self.curStateType == Player.StateType.Skill || Player.self.curStateType == Player.StateType.AttackStart)
        {
            return;
        }
        if (Data.self.curChapterI < 3 && UiMgr.self.teachPanel.isTeaching )
        {
            return;
        }
        if (!isFirstClickPet && Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
        {
            return;
        }
        Player.self.SetControlSkill(2);
        skillIsInCD[2] = _skillCD[2];
        skillCDTmImage[2].fillAmount = 1;
        Data.self.SetPlayEffectAC( skillAudioWithPlayers[Data.self.curPlayerI].skillAC[2]);
        bgRefreshPlay = skillAudioWithPlayers[Data.self.curPlayerI].skillAC[2].length;
        if (Data.self.saveIsMusic)
        {
            Data.self.SetBgAudioVolume(0.5f);
        }
        bgAudioPuase = true;
        
    }
    // 连击技能3
    public void SetSkill3()
    {
        // After the shared guards, the fourth skill fires only if the current player owns it;
        // otherwise the purchase panel opens. Player indices other than 0, 1 and 2 do nothing.
        if (skillIsInCD[3] != 0 || Player.self.curStateType == Player.StateType.Skill || Player.self.curStateType == Player.StateType.AttackStart)
        {
            return;
        }
        if (Data.self.curChapterI < 3 && UiMgr.self.teachPanel.isTeaching)
        {
            return;
        }
        if (!isFirstClickPet && Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
        {
            return;
        }
            if (Data.self.curPlayerI == 0)
            {
                if (Data.self.isPlayer0Skill4Buyed)
                {
                    Skill4BuyedControl();
                }
                else
                {
                    UiMgr.self.skill4BuyItemPanel.showSkill4RecommdItem();
                }
            }
            else if (Data.self.curPlayerI == 1)
            {
                if (Data.self.isPlayer1Skill4Buyed)
                {
                    Skill4BuyedControl();
                }
                else
                {
                    UiMgr.self.skill4BuyItemPanel.showSkill4RecommdItem();
                }
            }
            else if (Data.self.curPlayerI == 2)
            {
                if (Data.self.isPlayer2Skill4Buyed)
                {
                    Skill4BuyedControl();
                }
                else
                {
                    UiMgr.self.skill4BuyItemPanel.showSkill4RecommdItem();
                }
            }
        
    }

        /// <summary>
        /// Fires control skill 5 while using slot 3's cooldown, image and sound. Outside coin-gain
        /// runs it also applies the current player's gain buff.
        /// </summary>
        void Skill4BuyedControl()
        {
            Player.self.SetControlSkill(5);
            skillIsInCD[3] = _skillCD[3];
            skillCDTmImage[3].fillAmount = 1;
            Data.self.SetPlayEffectAC( skillAudioWithPlayers[Data.self.curPlayerI].skillAC[3]);
            bgRefreshPlay = skillAudioWithPlayers[Data.self.curPlayerI].skillAC[3].length;
            if (Data.self.saveIsMusic)
            {
                Data.self.SetBgAudioVolume(0.5f);
            }
            bgAudioPuase = true;
            if (!Data.self.isCoinGain)
            {
                if (Data.self.curPlayerI == 0)
                {
                    Player.self.SetPlayer0GainBuff();
                }
                else if (Data.self.curPlayerI == 1)
                {
                    Player.self.SetPlayer1GainBuff();
                }
                else if (Data.self.curPlayerI == 2)
                {
                    Player.self.SetPlayer2GainBuff();
                }
            }
        }
    

    // 宠物技能
    public void setPetSkill()
    {
        // Blocked during Skill and AttackStart. Any accepted press clears the highlight and sets
        // isFirstClickPet, which releases the chapter-2 skill lock. With no pet, the press logs
        // the visit and offers the last pet for purchase; with a pet whose cooldown has ended, it
        // restarts the cooldown from Pet.self.skill.cd and casts the skill.
        if (Player.self.curStateType == Player.StateType.Skill || Player.self.curStateType == Player.StateType.AttackStart)
        {
            return;
        }
        petSkillEffect.gameObject.SetActive(false);
        isFirstClickPet = true;
        UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Pet);
        if (Data.self.curPetI < 0)
        {
            PageLog pageLog = new PageLog();
            pageLog.type = 1;
            pageLog.OriPage = Data.self.curChapterMode == ChapterMode.AttackEndless ? "无尽模式" : "闯关模式";
            pageLog.GoalPage = "宠物推荐购买页面";
            pageLog.remark = string.Empty;
            Logment.self.setPageGoto(pageLog);
                
            UiMgr.self.recommdItemPanel.showRecommdItem(Data.self.savePetLevels.Length - 1);
        }
        else
        {
            if (petSkillInCd <= 0)
            {
                petSkillInCd = Pet.self.skill.cd;
                Data.self.SetPlaySpeakAC(UiMgr.self.petAudioClip[Data.self.curPetI]);
                Pet.self.SetSkill();
            }

        }

    }

    /// <summary>
    /// Pauses while purchasing the pet at index i with the SDK id from the pet panel. Success
    /// applies buyPetBack and logs the charge; both outcomes unpause.
    /// </summary>
    void buyPet(int i)
    {
        TimeScaleTool.SetPause (true);
        int SdkId = UiMgr.self.PetPanelTF.petSdk[i].sdkId;
        Payment.self.SetBuy(SdkId, () =>
        {
            buyPetBack(i);
            ChargeLog chargeLog = new ChargeLog(SdkId);
            Logment.self.setCharge(chargeLog);
            TimeScaleTool.SetPause(false);
        }, () =>
        {
            TimeScaleTool.SetPause(false);
        });
    }

    /// <summary>
    /// Raises the pet's level, selects it and saves, then spawns the selected pet's prefab and
    /// shows the pet achievement.
    /// </summary>
    void buyPetBack(int i)
    {
        Data.self.savePetLevels[i]++;
        Data.self.savePetI = i;
        Data.self.SetSaveData();
        Data.self.curPetI = i;
        Instantiate(Data.self.pets[Data.self.curPetI].gameObject);
        UiMgr.self.achievePanel.gameObject.SetActive(true);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, i);
        UiMgr.self.achievePanel.SetHideAchieve();
    }

        /// <summary>
        /// Runs every frame. For players 0 to 2, the net effect is that the purchase highlight is
        /// hidden only when the fourth skill is owned, since the not-owned branch turns it back on
        /// even during a tutorial. An owned skill's button is enabled except during a tutorial in
        /// chapters below 3.
        /// </summary>
        public void showSkill4Icon()
        {
        if (Data.self.curChapterI < 3 && UiMgr.self.teachPanel.isTeaching )
        {
            buySkill4Effect.gameObject.SetActive(false);
        }
        else
        {
            buySkill4Effect.gameObject.SetActive(true);
        }
        if (Data.self.curPlayerI == 0)
            {
                if (Data.self.isPlayer0Skill4Buyed)
                {
                    buySkill4Effect.gameObject.SetActive(false);
                if (Data.self.curChapterI < 3 && UiMgr.self.teachPanel.isTeaching)
                {
                    skillBtn[3].enabled = false;
                }
                else
                {
                    skillBtn[3].enabled = true;
                }
            }
                else
                {
                    buySkill4Effect.gameObject.SetActive(true);
                }
            }
            else if (Data.self.curPlayerI == 1)
            {
                if (Data.self.isPlayer1Skill4Buyed)
                {
                    buySkill4Effect.gameObject.SetActive(false);
                if (Data.self.curChapterI < 3 && UiMgr.self.teachPanel.isTeaching)
                {
                    skillBtn[3].enabled = false;
                }
                else
                {
                    skillBtn[3].enabled = true;
                }
            }
                else
                {
                    buySkill4Effect.gameObject.SetActive(true);
                }
            }
            else if (Data.self.curPlayerI == 2)
            {
                if (Data.self.isPlayer2Skill4Buyed)
                {
                    buySkill4Effect.gameObject.SetActive(false);
                if (Data.self.curChapterI < 3 && UiMgr.self.teachPanel.isTeaching)
                {
                    skillBtn[3].enabled = false;
                }
                else
                {
                    skillBtn[3].enabled = true;
                }
            }
                else
                {
                    buySkill4Effect.gameObject.SetActive(true);
                }
            }
        }
        #endregion

    // 技能cd
    #region  技能cd
    public void SetSkillCD()
    {
        _skillCD.Clear();
        skillIsInCD.Clear();
        for (int i = 0; i < Data.self.players[Data.self.curPlayerI].skills.Length; i++)
        {
            Player.Skill skill = Data.self.players[Data.self.curPlayerI].skills[i];
            if (skill.cd < minSkillCD)
            {
                _skillCD.Add(minSkillCD);
            }
            else
            {
                _skillCD.Add(skill.cd);
            }
            skillIsInCD.Add(0);
        }
    }

    /// <summary>
    /// Counts cooldowns down and shows remaining/length as the cover: 1 second left of 4 gives
    /// 0.25. A disabled button shows fully covered. An entry that overshoots below zero is set to 0
    /// on the following frame, and until then it still blocks its SetSkill method.
    /// </summary>
    void showSkillCD()
    {
        for (int i = 0; i < skillIsInCD.Count; i++)
        {
            if (skillIsInCD[i] > 0)
            {
                skillIsInCD[i] -= TimeMgr.deltaTime;
            }
            else if (skillIsInCD[i] <= 0)
            {
                skillIsInCD[i] = 0;
            }

            tempFillAmount = skillBtn[i].enabled == false ? 1 : (skillIsInCD[i] / _skillCD[i]);
            if (skillCDTmImage[i].fillAmount != tempFillAmount)
            {
                skillCDTmImage[i].fillAmount = tempFillAmount;
            }
        }

        // The shield cover shows the remaining buff time as a fraction of the full buff.
        tempFillAmount = Player.self.curShieldBuffTime / Player.self.shieldBuffTime;
        if (tempFillAmount != defenCDTmImage.fillAmount)
        {
            defenCDTmImage.fillAmount = tempFillAmount;
        }

        // Once chapter index 1 is passed, the pet button is always visible in AttackEndless and
        // otherwise only in RunAttack mode. The pet cooldown is counted down only while a pet is
        // selected.
        if (Data.self.savePassChapterI >= 1)
        {
            if (Data.self.curChapterMode == ChapterMode.AttackEndless)
            {
                petSkillBtn.gameObject.SetActive(Data.self.curChapterMode == ChapterMode.AttackEndless);
            }
            else
            {
                petSkillBtn.gameObject.SetActive(Data.self.curGameMode == GameMode.RunAttack);
            }
            
            if (Data.self.curPetI >= 0)
            {
                if (petSkillInCd > 0)
                {
                    petSkillInCd -= TimeMgr.deltaTime;
                }
                else
                {
                    petSkillInCd = 0;
                }
                if (Pet.self != null)
                {
                    tempFillAmount = petSkillInCd / Pet.self.skill.cd;
                }
                if (tempFillAmount != petSkillCDTmImage.fillAmount)
                {
                    petSkillCDTmImage.fillAmount = petSkillBtn.enabled == false ? 1 : tempFillAmount;
                }
            }
        }
    }

    /// <summary>
    /// Ends every skill cooldown at once; the covers clear on the next frame's showSkillCD.
    /// </summary>
    public void reSetSkillCd()
    {
        for (int i = 0; i < skillIsInCD.Count; i++)
        {
            skillIsInCD[i] = 0;
        }
    }


    #endregion


    #region  停止游戏
    /// <summary>
    /// Pausing is refused until skill 0 is unlocked, while the player is dead, or after a win.
    /// Otherwise it freezes time, pauses the music, stops the voice and tells the SDK.
    /// </summary>
    public void stopGame()
    {
        if (!Data.self.saveIsSkills[0] || Player.self.curStateType == Player.StateType.Dead || Data.self.isGameWin)
        {
            return;
        }
        stopPanel.gameObject.SetActive(true);
        TimeScaleTool.SetPause(true);
        Data.self.bgAS.Pause();
        Data.self.speakAS.Stop();
        BaiDuSDKMgr.self.SetGamePause();
    }

    /// <summary>
    /// Undoes stopGame. The voice is replayed only if speakRapTm shows time left; because it was
    /// stopped rather than paused, it plays again from its start.
    /// </summary>
    public void continueGame()
    {
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
        stopPanel.gameObject.SetActive(false);
        TimeScaleTool.SetPause(false);
        Data.self.bgAS.Play();
        if (speakRapTm > 0)
        {
            Data.self.speakAS.Play();
        }

    }

    /// <summary>
    /// The restart runs on UiMgr.self, because StartReStartGame deactivates this panel, and Unity
    /// stops coroutines whose GameObject is inactive.
    /// </summary>
    public void reStartGame()
    {
        TimeScaleTool.SetPause(false);
        stopPanel.gameObject.SetActive(false);
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
        Tool.SetCoroutine(UiMgr.self, StartReStartGame());

    }

    /// <summary>
    /// The chapter-2 tutorial before that chapter is passed gets false, and having passed beyond
    /// chapter index 1 gives true. Other cases keep the current value, for example chapter 0 with
    /// savePassChapterI 1.
    /// </summary>
    void resetFirstClickPetFlag()
    {
        if (Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
        {
            isFirstClickPet = false;
        }
        if (Data.self.savePassChapterI > 1)
        {
            isFirstClickPet = true;
        }
    }
    /// <summary>
    /// Ends the run and clears pooled objects. Deactivating the panel runs OnDisable, and
    /// reactivating it after the chapter reloads runs OnEnable, which sets the HUD up fresh. The
    /// player's HP is read before the reload, for the InfiniteFight path.
    /// </summary>
    IEnumerator StartReStartGame()
    {
        resetFirstClickPetFlag();
        Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        this.gameObject.SetActive(false);
        int leftHp = Player.self.curHp;
        if (Data.self.curChapterMode == ChapterMode.Main)
        {
            yield return ChapterMgr.self.SetLoadMainChapter(Data.self.curChapterI);
        }
        else if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
            yield return ChapterMgr.self.SetLoadAttackEndlessChapter();
        }
        else if (Data.self.curChapterMode == ChapterMode.InfiniteFight)
        {
            // The saved progress picks the scene being played, over the 8 scenes as the portal does;
            // for example, progress 9 loads scene 1. The HP read before the reload is passed along so
            // the fight continues with the same health.
            yield return ChapterMgr.self.SetLoadPureAttackScene(Data.self.savePureAttackProgress % 8, true, Data.self.savePureAttackProgress, leftHp);
            Data.self.curGameMode = GameMode.Run;
        }
        this.gameObject.SetActive(true);
    }
    #endregion

    #region  退出游戏
    /// <summary>
    /// Unpauses before leaving so the next scene does not start frozen, and puts InfiniteFight back
    /// in Run mode.
    /// </summary>
    public void exitGame()
    {
        resetFirstClickPetFlag();
        TimeScaleTool.SetPause(false);
        if (Data.self.curChapterMode == ChapterMode.InfiniteFight)
        {
            Data.self.curGameMode = GameMode.Run;
        }

        stopPanel.gameObject.SetActive(false);

        StartCoroutine(StartGoBackCapter());
        
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
        
        StepLoggerManager.Instance.SendStep(4);
    }
    /// <summary>
    /// Loads the "Clear" scene behind the loading panel, then shows role selection with a random
    /// role and the UI music. The panel is deactivated after the last yield, so the lines after it
    /// still run in that same step.
    /// </summary>
    IEnumerator StartGoBackCapter()
    {
        Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        UiMgr.self.loadPanel.gameObject.SetActive(true);
        yield return StartCoroutine(UiMgr.self.loadPanel.StartLoadScene("Clear"));
        this.gameObject.SetActive(false);
        UiMgr.self.selectRolePanel.gameObject.SetActive(true);
        UiMgr.self.selectRolePanel.roles.SetRandomRole();
        Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);
    }

    /// <summary>
    /// The shop opens only after chapter index 1 is passed.
    /// </summary>
    public void goShop()
    {
        if (Data.self.savePassChapterI < 1)
        {
            return;
        }
        UiMgr.self.shopPanel.ShowShop();
    }

    #endregion

    /// <summary>
    /// Toggles and saves the handedness flag, swapping the sprites as initAllComponent does.
    /// SetAttack, SetRunAttack and SetRunJump read the flag on each press, so the buttons' actions
    /// follow at once.
    /// </summary>
    public void setBtnLeft()
    {
        if (Data.self.saveIsLeftHand)
        {
            Data.self.saveIsLeftHand = false;
            Data.self.SetSaveData();
            btnSwitchIma[0].gameObject.SetActive(true);
            btnSwitchIma[1].gameObject.SetActive(false);
            Run.sprite = AttackOrJumpIma[1];
            Attack.sprite = AttackOrJumpIma[0];
        }
        else
        {
            Data.self.saveIsLeftHand = true;
            Data.self.SetSaveData();
            btnSwitchIma[0].gameObject.SetActive(false);
            btnSwitchIma[1].gameObject.SetActive(true);
            Run.sprite = AttackOrJumpIma[0];
            Attack.sprite = AttackOrJumpIma[1];
        }
    }

    /// <summary>
    /// Brief slow motion at 0.03 speed, put back to 1 by Tool.SetCoroutine after its 0.06 delay.
    /// </summary>
    public void SetShowKillBoss()
    {
        TimeScaleTool.SetNormalTimeScale(0.03f);
        Tool.SetCoroutine(this, () =>
        {
            TimeScaleTool.SetNormalTimeScale(1);
        }, 0.06f);
    }

    /// <summary>
    /// Shows the boss warning banner for 1.5 seconds.
    /// </summary>
    public void SetShowBossCome()
    {
        BossComeTF.gameObject.SetActive(true);
        Tool.SetCoroutine(this, () =>
        {
            BossComeTF.gameObject.SetActive(false);
        }, 1.5f);
    }

    public void showPetMask(bool isShow)
    {
        petMaskTF.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Exactly one of the two progress bars is visible after this call.
    /// </summary>
    public void SetShowProgress(bool isRunProgress)
    {
        playerRunProgress.gameObject.SetActive(isRunProgress);
        attackModeProgress.gameObject.SetActive(!isRunProgress);
    }

    /// <summary>
    /// The origin page is filled in only in AttackEndless; in other modes it is left unset before
    /// the log is sent and the pack panel opens.
    /// </summary>
    void SetBuyPlayer2() {
        PageLog pageLog = new PageLog();
        pageLog.type = 1;
        if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
            pageLog.OriPage = "无尽模式运行界面";
        }
        pageLog.GoalPage = "雅塔莱斯礼包界面";
        pageLog.remark = string.Empty;
        Logment.self.setPageGoto(pageLog);
        UiMgr.self.player2PackPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Keeps the knob near its base. If touch 0 is more than 169 world units from BtnBg's center,
    /// the knob snaps back to its anchor; otherwise it follows the touch. A touch 200 units away
    /// leaves the knob at rest.
    /// </summary>
    void checkJoyStickOutOfBoundry()
    {
        if (Vector3.Distance(BtnBg.position, UiMgr.self.UICamera.ScreenToWorldPoint(Input.GetTouch(0).position)) >169)
        {
            joyStick.anchoredPosition3D = initJoystickV3;
        }
        else
        {
            joyStick.position = UiMgr.self.UICamera.ScreenToWorldPoint(Input.GetTouch(0).position);
        }
    }
}
