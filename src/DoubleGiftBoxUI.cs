/*
 * Gift panel that shows either a free reward of 3 diamonds and 200 coins or a paid one of 10
 * diamonds and 2000 coins. Show turns the panel on through UiMgr and fills it via the instance set
 * in Awake. Claiming the free page either hides the panel or re-shows a final page, which is free
 * or paid depending on isNextGift. The paid page goes through Payment.self.SetBuy with product 32,
 * and its success callback grants the rewards and logs the charge. Both grant paths add currency,
 * save data, update achievements and deactivate the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class DoubleGiftBoxUI : MonoBehaviour
{
    private const string Name = "DoubleGiftBoxUI";
    /// <summary>
    /// Set in Awake, so it stays null until the panel object has been active at least once.
    /// </summary>
    public static DoubleGiftBoxUI instance = null;
    public GameObject btnClose;

    public GameObject rlFreeReward;
    public GameObject rlGiftReward;

    public Text labBtn;
    public Text labTitle;
    public Text dimondPrice;
    public Text coinPrice;
    public Image freeTitle;
    public Image chargeTitle;

    /// <summary>
    /// When true, claiming the free page closes the panel instead of showing a follow-up page.
    /// </summary>
    private bool mIsLast = false;
    bool isCurrentFree = true;

    private GiftPushPageId mPageId;
    private bool mIsNextGift;
    void Awake()
    {
        instance = this;
    }

    public static void Show(GiftPushPageId pageId, bool isNextGift, bool isCurrentFree, bool isLast = false)
    {
        // Activation must come first: if the panel has never been active, Awake has not yet run
        // and instance would still be null.
        UiMgr.self.doubleGiftBoxUI.gameObject.SetActive(true);
        DoubleGiftBoxUI.instance.ShowPage(pageId, isNextGift, isCurrentFree, isLast);
    }

    private void ShowPage(GiftPushPageId pageId, bool isNextGift, bool isCurrentFree, bool isLast = false)
    {
        mIsLast = isLast;
        mPageId = pageId;
        mIsNextGift = isNextGift;
        this.isCurrentFree = isCurrentFree;
        RefreshPage();
    }

    /// <summary>
    /// Only the GameObject references are null-checked. The texts and title images are always
    /// written, so they must be assigned.
    /// </summary>
    void RefreshPage()
    {
        #region !isCurrentFree
        if (btnClose != null)
        {
            // The close button appears only on the paid page, so the free page can only be left by
            // claiming it.
            btnClose.SetActive(!isCurrentFree);
        }
        #endregion

        #region isCurrentFree
        if (rlFreeReward != null)
        {
            rlFreeReward.SetActive(isCurrentFree);
        }
        #endregion

        #region !isCurrentFree
        if (rlGiftReward != null)
        {
            rlGiftReward.SetActive(!isCurrentFree);
        }
        #endregion

        #region isCurrentFree
        if (isCurrentFree)
        {
            labBtn.text = "点击领取";
            dimondPrice.text = "钻石" + "×" + 3.ToString();
            coinPrice.text = "金币" + "×" + 200.ToString();
            freeTitle.gameObject.SetActive(true);
            chargeTitle.gameObject.SetActive(false);
        }
        #endregion

        #region !isCurrentFree
        else
        {
            dimondPrice.text = "钻石" + "×" + 10.ToString();
            coinPrice.text = "金币" + "×" + 2000.ToString();
            labBtn.text = "立即购买";
            freeTitle.gameObject.SetActive(false);
            chargeTitle.gameObject.SetActive(true);
        }
        #endregion
    }

    public void OnClickBuy()
    {
        #region 免费
        if (isCurrentFree)
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            // This call deactivates the panel, and the Show call below turns it back on for the
            // follow-up page.
            freeDoubleGiftCallBack();
            if (mIsLast)
            {
                Hide();
            }
            else
            {
                // Follow-up page, always marked last. With isNextGift false it is free again, so
                // two free claims happen in total. With isNextGift true it becomes the paid page.
                Show(mPageId, false, !mIsNextGift, true);
            }
        }
        #endregion

        #region 付费
        else
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
            // The rewards are granted only inside this callback, so nothing is given unless SetBuy
            // invokes it.
            Payment.self.SetBuy(32,
                () =>
                {
                    buyDoubleGiftBack();

                    ChargeLog log = new ChargeLog(32);
                    Logment.self.setCharge(log);
                });
        }
        #endregion
    }

    private void freeDoubleGiftCallBack()
    {
        Data.self.saveCoin += 200;
        Data.self.saveDiamond += 3;

        if (UiMgr.self.selectRolePanel.gameObject.activeSelf == true)
        {
            UiMgr.self.selectRolePanel.roles.ShowRole(0);
        }
        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, 3);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, 200);
        UiMgr.self.achievePanel.SetHideAchieve();
        this.gameObject.SetActive(false);
    }

    private void chargeDoubleGiftCallBack()
    {
        Data.self.saveCoin += 2000;
        Data.self.saveDiamond += 10;

        if (UiMgr.self.selectRolePanel.gameObject.activeSelf == true)
        {
            UiMgr.self.selectRolePanel.roles.ShowRole(0);
        }
        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Diamond, 10);
        // 200 * 10 equals the 2000 coins added above, keeping the achievement in step with the
        // grant.
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Coin, 200 * 10);
        UiMgr.self.achievePanel.SetHideAchieve();
        this.gameObject.SetActive(false);
    }

    private void buyDoubleGiftBack()
    {
        chargeDoubleGiftCallBack();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the panel on success. p1 and p2 are ignored.
    /// </summary>
    public void OnBuyGiftResult(bool result, int p1, int p2)
    {
        if (result)
        {
            Hide();
        }
    }

    private void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClose()
    {
        Hide();
    }
}
