/*
 * Sells a bundle with the fixed purchase id 35 that unlocks savePlayers[2], saveNormalWings[3] and
 * savePetLevels[3]. When it is bought during endless mode, it also swaps the running character for
 * player 2 at the same spot. OnEnable applies the strict layout and then the special-user override
 * on every enable, pauses time, and pushes entries onto UiPos and PanelAction, which OnDisable
 * pops. Start wires all three buttons to SetBuy, so whichever one is visible starts the same
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Player2PackPanel : MonoBehaviour
{
    public Button buyBtn;
    public Button closeBtn;
    public Transform playerModelPointTF;
    public Text rmbText;
    public Transform NonStrictUI;
    public Button buyUUCBtn;
    public Button receiveBtn;


    void OnEnable()
    {
        strictUILimit();
        specialStrictUILimit();
        TimeScaleTool.SetPause(true);
        UiMgr.self.UiPos.Add(LogUiPos.Player2Pack);
        //点击天空返回
        UiMgr.self.PanelAction.Add(delegate { SetClose(); });
    }

    void OnDisable()
    {
        TimeScaleTool.SetPause(false);
        UiMgr.self.isFromWinPanel = false;
        UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        //点击天空返回
        if (UiMgr.self.PanelAction.Count >= 1)
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
    }

    void Start()
    {
        // Start runs once, after the first OnEnable, which has already set the channel's price.
        if (Data.self.channelType == ChannelType.XiaoMi)
            rmbText.text = "14";
        else if (Data.self.channelType == ChannelType.UUC)
            rmbText.text = "20";
        buyBtn.onClick.AddListener(SetBuy);
        buyUUCBtn.onClick.AddListener(SetBuy);
        receiveBtn.onClick.AddListener(SetBuy);
        closeBtn.onClick.AddListener(SetClose);
        Transform _roleTF = UiMgr.self.CloneRole(2, playerModelPointTF, transform);
        UiMgr.self.CloneWeapon(2, 4, _roleTF, transform);
        UiMgr.self.CloneWing(2, 3, _roleTF, transform);
    }
    void specialStrictUILimit()
    {
        // Reads the cached UiMgr.self.isSpecialUser, which this panel never refreshes, so it holds
        // whatever value was last stored there.
        if (UiMgr.self.isSpecialUser)
        {
            if (Data.self.channelType == ChannelType.UUC)
                buyUUCBtn.gameObject.SetActive(true);
            else
                buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Both branches set the same price, 20 for UUC, 14 for the channel checked second and 29
    /// otherwise; they differ only in showing the buy or the receive button.
    /// </summary>
    void strictUILimit()
    {

        if (Data.isStrictUI)
        {
            if (Data.self.channelType == ChannelType.UUC)
                rmbText.text = "20";
            else if (Data.self.channelType == ChannelType.XiaoMi)
                rmbText.text = "14";
            else
                rmbText.text = "29";
            if (Data.self.channelType == ChannelType.UUC)
                buyUUCBtn.gameObject.SetActive(true);
            else
                buyBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
        }
        else
        {
            if (Data.self.channelType == ChannelType.UUC)
                buyUUCBtn.gameObject.SetActive(false);
            else
                buyBtn.gameObject.SetActive(false);
            receiveBtn.gameObject.SetActive(true);
            NonStrictUI.gameObject.SetActive(true);
            if (Data.self.channelType == ChannelType.UUC)
                rmbText.text = "20";
            else if (Data.self.channelType == ChannelType.XiaoMi)
                rmbText.text = "14";
            else
                rmbText.text = "29";
        }
    }
    //正常点击购买
    void SetBuy()
    {
        // The purchase only starts while at least one of the three pieces is missing. If all are
        // owned, a click does nothing and the panel stays open.
        if (Data.self.savePlayers[2].level < 1 || Data.self.saveNormalWings[3].stageLevel < 1 || Data.self.savePetLevels[3] < 1)
        {
            //日志
            PageLog _pageLog = new PageLog();
            _pageLog.type = 1;
            _pageLog.OriPage = "雅塔莱斯礼包页面";
            _pageLog.GoalPage = "雅塔莱斯礼包购买";
            _pageLog.remark = "";
            Logment.self.setPageGoto(_pageLog);

            // The same hard-coded id 35 is used for the ChargeLog below.
            Payment.self.SetBuy(35, () =>
            {
                //日志
                PageLog _pageLog1 = new PageLog();
                _pageLog1.type = 1;
                // Outside endless mode the origin page is left as an empty string.
                if (Data.self.curChapterMode == ChapterMode.AttackEndless)
                {
                    _pageLog1.OriPage = "无尽模式运行界面";
                }
                else
                {
                    _pageLog1.OriPage = "";
                }
                _pageLog1.GoalPage = "雅塔莱斯礼包";
                _pageLog1.remark = "";
                Logment.self.setPageGoto(_pageLog1);
                // Each piece is raised to exactly 1 only when it is below 1, so existing upgrades
                // are kept; for example, a wing at stage 4 stays at 4.
                if (Data.self.savePlayers[2].level < 1)
                    Data.self.savePlayers[2].level = 1;
                if (Data.self.saveNormalWings[3].stageLevel < 1)
                    Data.self.saveNormalWings[3].stageLevel = 1;
                if (Data.self.savePetLevels[3] < 1)
                    Data.self.savePetLevels[3] = 1;
                Data.self.isHeroBagBuyed = true;
                Data.self.SetSaveData();
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, 3);
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Wing, 1, 3);
                UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Player, 1, 2);
                UiMgr.self.achievePanel.SetHideAchieve();
                //日志
                ChargeLog _c = new ChargeLog(35);
                Logment.self.setCharge(_c);
                UiMgr.self.gamePanel.buyPlayer2Btn.gameObject.SetActive(false);


                // The swap needs a live player in endless mode. Unity defers Destroy to the end of
                // the frame, so the old object still exists while the new one is instantiated at
                // the saved position.
                if (Player.self != null && Data.self.curChapterMode == ChapterMode.AttackEndless)
                {
                    Vector3 _lastPos = Player.self.transform.position;
                    Destroy(Player.self.gameObject);
                    Instantiate(Data.self.players[2], _lastPos, Quaternion.identity);
                    // The lines after Instantiate read Player.self again, so they act on whatever
                    // it refers to once the new character exists.
                    Data.self.curPlayerI = 2;
                    UiMgr.self.gamePanel.SetHead(2);
                    CameraMgr.self.SetFollowTarget(Player.self.transform);
                    // Speed is base plus the per-level increase times curEnemyLevelI; for example,
                    // base 4, increase 0.5 and level 6 give 7.
                    Player.self.curMoveSpeed =
                        Data.self.curAttackEndless.playerMoveSpeedBase + Data.self.curAttackEndless.addPlayerMoveSpeedWithLevel * Data.self.curEnemyLevelI;
                    UiMgr.self.gamePanel.SetSkillCD();
                }

                // Hiding runs OnDisable, which unpauses time and pops this panel's UiPos and
                // PanelAction entries.
                gameObject.SetActive(false);
            });
        }

    }

    void SetClose()
    {

        gameObject.SetActive(false);
    }
}
