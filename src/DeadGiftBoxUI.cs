/*
 * Runs a timed revive offer where each tap fills a heart by 0.05 and a full heart revives the
 * player. After DeadGiftBoxDataManager.clickTimes taps, the tap button is swapped for a buy
 * button. A countdown bar over totalTime ends in failure. Success logs a charge, revives, marks
 * the gift bought and saves, while failure reopens the dead panel. OnEnable resets all of this
 * each time the panel is shown.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DeadGiftBoxUI : MonoBehaviour {

    public float totalTime;

    float remainingTime ;

    public Image redHreat;

    public Image progressLine;

    public Image[] timesNumImage;

    public Sprite[] timesNumSprite;

    public GameObject ClickButton;

    public GameObject BuyButton;

    int count;

    public static DeadGiftBoxUI self;


    void OnEnable()
    {
        self = this;
        redHreat.fillAmount = 0;
        progressLine.fillAmount = 1; 
        remainingTime = totalTime;
        count = 0;
        ClickButton.SetActive(true);
        BuyButton.SetActive(false);

    }
    public void BtnClick()
    {
        redHreat.fillAmount += 0.05f;
        if(redHreat.fillAmount >= 1)
        {
            ReviveSuccess();
            return;
        }
        count += 1;
        // With clickTimes 3, the buttons swap on the third tap that does not already fill the
        // heart.
        if (count >= DeadGiftBoxDataManager.clickTimes)
        {
            ClickButton.SetActive(false);
            BuyButton.SetActive(true);
        }
    }

    public void BtnBuyGift()
    {  //购买逻辑
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
        // Product 32 matches the charge logged in ReviveSuccess.
        Payment.self.SetBuy(32, () =>
        {
            //购买成功
            ReviveSuccess();
        }
                  , () =>
                  {
                      //购买失败
                      ReviveFail();
                  }
          );
    }

    void deadGiftCallBack()
    {
        if (UiMgr.self.selectRolePanel.gameObject.activeSelf)
        {//如果已经切到开始界面了,现在的战士和选择的一样
            UiMgr.self.selectRolePanel.roles.ShowRole(0);
        }

        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();
       
        gameObject.SetActive(false);
    }

    public void ReviveSuccess()
    {
        // The charge is logged even when the revive came from tapping.
        ChargeLog chargeLog = new ChargeLog(32);
        Logment.self.setCharge(chargeLog);
        gameObject.SetActive(false);
        Player.self.SetRevive();
        Data.self.isGiftAlreadyBuy = true;
        deadGiftCallBack();
    }

    public void ReviveFail()
    {
        gameObject.SetActive(false);
        UiMgr.self.DeadPanelTF.gameObject.SetActive(true);
    }
    public void BtnExit()
    {
        ReviveFail();
    }

    void Update()
    {
        if (progressLine.fillAmount > 0)
        {
            // Subtracting deltaTime/totalTime empties the bar in totalTime seconds; with 30 it
            // drains 1/30 per second.
            progressLine.fillAmount -= Time.deltaTime / totalTime;      
            remainingTime -= Time.deltaTime;
            // With 27.4 seconds left, the tens sprite is index 2 and the units sprite is index 7.
            timesNumImage[0].sprite = timesNumSprite[(int)(remainingTime / 10)];
            timesNumImage[1].sprite = timesNumSprite[(int)(remainingTime % 10)];
            if (progressLine.fillAmount <= 0)
            {
                ReviveFail();
            }   
        }
    }
}
