/*
 * Runs the death screen. Enabling it pauses the game, stops the background music and picks which
 * groups and buttons to show from the chapter mode, the VIP flags and the current player's weapon
 * level. It also pushes a Dead entry and a close callback onto UiMgr's lists, and OnDisable pops
 * the last entry of each. A paid revive or a diamond revive brings the Player back and hides the
 * panel. Closing instead ends the run, loads the "Clear" scene and returns to role selection.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeadPanel : MonoBehaviour {
    /// <summary>
    /// 复活花费钻石数量
    /// </summary>
    public int reLiveCostDiamond;
    public Text diamondText;
    public Button vipRelive;
    public Button beStrong;
    public GameObject vipParentObj;
    public GameObject awardParentObj;
    //无限闯关
    public GameObject infiniteTitleObj;
    public Text reliveRMBText;

    private void OnEnable()
    {
        // isFromDead stays true while the panel is up; OnDisable, close and the paid-revive
        // callback all reset it to false.
        UiMgr.self.isFromDead = true;

        // Main shows only the VIP group and AttackEndless only the award group; other modes,
        // InfiniteFight among them, show neither.
        vipParentObj.SetActive(Data.self.curChapterMode == ChapterMode.Main);
        awardParentObj.SetActive(Data.self.curChapterMode == ChapterMode.AttackEndless);
        TimeScaleTool.SetPause(true);
        Data.self.bgAS.Stop();

        if (Data.self.saveIsVip2 || Data.self.saveIsVip3)
        {
            vipRelive.gameObject.SetActive(false);
        }
        else
        {
            vipRelive.gameObject.SetActive(true);
        }
        // The threshold is inclusive: level 24 still shows the become-stronger button, level 25
        // hides it.
        if (Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel >= 25)
        {
            beStrong.gameObject.SetActive(false);
        }
        else
        {
            beStrong.gameObject.SetActive(true);
        }

        // Relies on the VIP group's SetActive above having just run: in InfiniteFight that group is
        // inactive, so the title shows.
        if (Data.self.curChapterMode == ChapterMode.InfiniteFight && !vipParentObj.activeSelf)
        {
            infiniteTitleObj.SetActive(true);
        }

        // The two pushes form a pair; OnDisable removes the last element of each list, so it
        // assumes nothing else was pushed after them while the panel was open.
        UiMgr.self.UiPos.Add(LogUiPos.Dead);
        UiMgr.self.PanelAction.Add(() =>
        {
            close();
        });
    }

    private void Start()
    {
        // Start runs once per component, so this price label and the gift push below happen only
        // on the first activation, not on every death.
        if (Data.self.channelType == ChannelType.UUC)
        {
            reliveRMBText.text = "2";
        }

        DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.Revive);
    }

    private void OnDisable()
    {
        UiMgr.self.isFromDead = false;

        vipParentObj.SetActive(false);
        awardParentObj.SetActive(false);
        infiniteTitleObj.SetActive(false);
        TimeScaleTool.SetPause(false);
        // The count checks keep RemoveAt from throwing when a list is already empty.
        if (UiMgr.self.UiPos.Count >= 1)
        {
            UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
        }

        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }

    public void BecomeStrong()
    {
        PageLog pageLog = new PageLog();
        pageLog.type = 1;
        pageLog.OriPage = "死亡复活界面";
        pageLog.GoalPage = "变强";
        if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
            pageLog.remark = "无尽模式";
        }
        else
        {
            pageLog.remark = "闯关模式";
        }
        // The death panel stays active behind the weapon panel; only the music switches to the UI
        // track.
        Logment.self.setPageGoto(pageLog);
        UiMgr.self.WeaponUpPanelTF.showWeaponPanelNormal();
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
        Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);
    }
    public void Relive()
    {
        PageLog pageLog = new PageLog();
        pageLog.type = 1;
        pageLog.OriPage = "死亡复活界面";
        pageLog.GoalPage = "1元复活";
        if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
            pageLog.remark = "无尽模式";
        }
        else
        {
            pageLog.remark = "闯关模式";
        }
        Logment.self.setPageGoto(pageLog);
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
        // Revival happens only inside this callback. It clears isFromDead, counts the paid revive,
        // revives the player and restores game music. It then hides the panel, and that runs
        // OnDisable to unpause and pop the UI lists. The charge log is written last.
        Payment.self.SetBuy(33, () =>
        {
            PageLog goal = new PageLog();
            goal.type = 1;
            goal.OriPage = "死亡复活界面";
            goal.GoalPage = "1元复活";
            if (Data.self.curChapterMode == ChapterMode.AttackEndless)
            {
                goal.remark = "无尽模式";
            }
            else
            {
                goal.remark = "闯关模式";
            }
            Logment.self.setPageGoto(goal);
            UiMgr.self.isFromDead = false;
            Data.self.curPayReviveNum++;
            Player.self.SetRevive();
            Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
            gameObject.SetActive(false);
            ChargeLog chargeLog = new ChargeLog(33);
            Logment.self.setCharge(chargeLog);
        });
    }
    bool ConsumeDiamondCost()
    {
        // If SetUseDiamond returns false, nothing changes and false is returned. Otherwise the
        // data is saved before the player is revived.
        if (Data.self.SetUseDiamond(reLiveCostDiamond))
        {
            Data.self.SetSaveData();
            Data.self.curPayReviveNum++;
            Player.self.SetRevive();
            ConsumeLog consumeLog = new ConsumeLog(8, 1, 1, 8, 1);
            Logment.self.setConsumeLog(consumeLog);
            Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
            // Hiding the panel runs OnDisable, which undoes the pause and the list pushes.
            gameObject.SetActive(false);
            return true;
        }
        return false;
    }
    public void close()
    {
        UiMgr.self.isFromDead = false;
        // The game panel is hidden at once, before the scene load starts.
        UiMgr.self.gamePanel.gameObject.SetActive(false);
        StartCoroutine(StartGoBackCapter());
        Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
    }
    /// <summary>
    /// The steps run in order: mark game over, hide pooled objects, log the death and show the load
    /// panel. The coroutine then waits for the "Clear" load to finish before it shows role
    /// selection with a random role and hides this panel.
    /// </summary>
    private IEnumerator StartGoBackCapter()
    {
        Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        Data.self.SetDeathLog();
        UiMgr.self.loadPanel.gameObject.SetActive(true);
        yield return StartCoroutine(UiMgr.self.loadPanel.StartLoadScene("Clear"));
        UiMgr.self.selectRolePanel.gameObject.SetActive(true);
        UiMgr.self.selectRolePanel.roles.SetRandomRole();
        Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// 死亡界面立即成为会员
    /// </summary>
    public void VipRelive()
    {
        // This only logs and opens the gift panel. It revives nothing and leaves the death panel
        // open.
        PageLog pageLog = new PageLog();
        pageLog.type = 1;
        pageLog.OriPage = "死亡复活界面";
        pageLog.GoalPage = "立即成为ＶＩＰ";
        if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
            pageLog.remark = "无尽模式";
        }
        else
        {
            pageLog.remark = "闯关模式";
        }
        Logment.self.setPageGoto(pageLog);
        UiMgr.self.giftPanel.gameObject.SetActive(true);
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
    }
}
