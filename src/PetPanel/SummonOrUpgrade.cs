/*
 * Runs the buy and upgrade buttons for the pet chosen in MidPetCtl. On each AvatarShow it shows
 * the summon button for an unowned pet, or the upgrade button with coin, food and diamond costs
 * for an owned one. Summoning goes through a payment and, on success, raises the pet level from 0.
 * Upgrading first spends coins and food; a food shortage offers a boss chapter or a diamond
 * upgrade, and a coin shortage offers a coin purchase. Each successful level change saves, logs
 * and calls showSuccess, which re-runs showAvatar so this class and SkillAndProperty recompute for
 * the new level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace PetPanel
{
/// <summary>
/// 合成与升级
/// </summary>
  public class SummonOrUpgrade : MonoBehaviour
  {
    /// <summary>
    /// 升级按钮部分
    /// </summary>
    public Transform upLevelTF;
    /// <summary>
    /// 满级按钮部分
    /// </summary>
    public Transform fullLevelTF;
    /// <summary>
    /// 合成按钮
    /// </summary>
    public Button summonBtn;
    /// <summary>
    /// 升级按钮
    /// </summary>
    public Button upGradeBtn;
    /// <summary>
    /// 升级花费的食材的值的文本
    /// </summary>
    public Text upGradeCost;
    /// <summary>
    /// 升级花费的食材数目
    /// </summary>
    upPetNeedCost cost;
    /// <summary>
    /// 临时宠物下标
    /// </summary>
    private int tempSelectNum;
    /// <summary>
    /// 宠物当前等级
    /// </summary>
    private int petLevel;
    /// <summary>
    /// 这次宠物升级花费的金币
    /// </summary>
    int upCostCoin = 0;
    /// <summary>
    /// 这次宠物升级花费的钻石
    /// </summary>
    int upCostDiamond;
    /// <summary>
    /// 这次宠物升级花费的食材
    /// </summary>
    int upCostPetFood;
    /// <summary>
    /// Diamond price of one upgrade, computed in showBtn on the same growth curve as the food cost.
    /// </summary>
    int upGradeDiomandCost;
    /// <summary>
    /// 购买宠物时的宠物显示框
    /// </summary>
    public Transform petPriceDetail;
    private static Action action;
    void Awake()
    {
      UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += showBtn;
    }
    void showBtn(object sender, EventArgs e)
    {
      // These values stay until the next AvatarShow, and the payment and confirm callbacks below
      // read tempSelectNum when they run, not when they were created.
      tempSelectNum = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
      petLevel = (int)Data.self.savePetLevels[tempSelectNum];
      cost = UiMgr.self.upPetCost[tempSelectNum];
      if (petLevel <= 0)
      {
        summonBtn.gameObject.SetActive(true);
        upGradeBtn.gameObject.SetActive(false);
      }
      else
      {
        summonBtn.gameObject.SetActive(false);
        upGradeBtn.gameObject.SetActive(true);
        // Example: coinBase 1000, coinAddWithLevel 200 and level 3 give 1600 coins.
        upCostCoin = cost.coinBase + petLevel * cost.coinAddWithLevel;
        upGradeCost.text = upCostCoin.ToString();
        // Food and diamond costs grow geometrically from level 1 and are truncated: petFoodBase 10
        // with costCliff 1.5 at level 3 gives 10 * 2.25 = 22.5, so 22.
        upCostPetFood = (int)(cost.petFoodBase * Mathf.Pow(cost.costCliff, (petLevel - 1)));
        upGradeDiomandCost = (int)(cost.diamondBase * Mathf.Pow(cost.costCliff, (petLevel - 1)));
        // At or above maxLevel the upgrade button is disabled, and the full-level part replaces
        // the cost part.
        if (petLevel >= cost.maxLevel)
        {
          upGradeBtn.enabled = false;
          fullLevelTF.gameObject.SetActive(true);
          upLevelTF.gameObject.SetActive(false);
        }
        else
        {
          upGradeBtn.enabled = true;
          fullLevelTF.gameObject.SetActive(false);
          upLevelTF.gameObject.SetActive(true);
        }
      }
    }

    /// <summary>
    /// 合成宠物
    /// </summary>
    public void summon()
    {
      Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
      // Special users get the pet buy bag; mobile builds first confirm the price from
      // PetPanel.petSdk costCnt and the name from ReadData; other builds buy at once.
      if (UiMgr.self.isSpecialUser)
      {
        UiMgr.self.petsBuyBag.gameObject.SetActive(true);
      }
      else if (UiMgr.self.isMobile)
      {
        UiMgr.self.tipMessage.showTips(string.Concat("确认花费", UiMgr.self.PetPanelTF.petSdk[tempSelectNum].costCnt, "元解锁", ReadData.self.DicData[UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId].name, "？"), () =>
        {
          buyPet();
        }, null);
      }
      else
      {
        buyPet();
      }
    }
    /// <summary>
    /// 用食材升级
    /// </summary>
    public void Advance()
    {
      Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
      // ConsumeCoinCost levels up when SetUsePetFood returns 0; otherwise the code here asks
      // again, treating 2 as a food shortage and 1 as a coin shortage.
      if (!ConsumeCoinCost())
      {
        if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 2)
        {
          // The first callback closes the pet, role and wing panels if they are open and goes to
          // the boss chapter; the second tries the diamond upgrade.
          UiMgr.self.tipMessage.showDiamondBuy(false, upGradeDiomandCost, "口粮不足，前往通关BOSS副本可以获得口粮", () =>
          {
            UiMgr.self.isFromStrong = false;
            if (UiMgr.self.PetPanelTF.gameObject.activeSelf)
            {
              UiMgr.self.PetPanelTF.gameObject.SetActive(false);
            }
            if (UiMgr.self.selectRolePanel.gameObject.activeSelf)
            {
              UiMgr.self.selectRolePanel.gameObject.SetActive(false);
            }
            if (UiMgr.self.wingUpPanel.gameObject.activeSelf)
            {
              UiMgr.self.wingUpPanel.gameObject.SetActive(false);
            }
            UiMgr.self.capterPanel.capter.goBossChapter();
          }, () =>
          {
            upgradeByDiamond();
          });
        }
        else if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 1)
        {
          int sdkId = 12;
          // On a coin shortage, special users get treasure bag 1; other users see a second
          // confirmation first only when isShowSecond is set, and otherwise CoinBuy starts at
          // once.
          if (UiMgr.self.isShowSecond)
          {
            if (UiMgr.self.isSpecialUser)
            {
              UiMgr.self.treasureBuyBag.showTreasureBag(1);
            }
            else
            {
              UiMgr.self.secondSurePanel.gameObject.SetActive(true);
              SecondSure.self.setProperty(secondSureType.Gold, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(sdkId), () =>
              {
                CoinBuy(sdkId);
              }, null);
            }
          }
          else
          {
            if (UiMgr.self.isSpecialUser)
            {
              UiMgr.self.treasureBuyBag.showTreasureBag(1);
            }
            else
            {
              CoinBuy(sdkId);
            }
          }
        }
      }
    }
    public void CoinBuy(int sdkId)
    {
      PageLog pageLog = new PageLog();
      pageLog.type = 1;
      pageLog.OriPage = "宠物界面";
      pageLog.GoalPage = "钻石升级";
      // The remark is set only for pet sdk ids 24 to 28; any other id leaves it unset.
      switch (UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId)
      {
        case 24: pageLog.remark = "熔焰麟"; break;
        case 25: pageLog.remark = "绝峭蝎"; break;
        case 26: pageLog.remark = "飓苍鸢"; break;
        case 27: pageLog.remark = "雷影貅"; break;
        case 28: pageLog.remark = "漩海蛸"; break;
      }
      Logment.self.setPageGoto(pageLog);
      // After the payment succeeds, the callback calls CoinDiamondBuyBack for the pack and tries
      // ConsumeCoinCost again, which levels up only if SetUsePetFood now returns 0.
      Payment.self.SetBuy(sdkId, () =>
      {
        PageLog pageLog1 = new PageLog();
        pageLog1.type = 1;
        if (UiMgr.self.isFromWingSelect)
        {
          pageLog1.OriPage = "翅膀选择界面";
        }
        else
        {
          pageLog1.OriPage = "宠物界面";
        }
        pageLog1.GoalPage = "升级";
        switch (UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId)
        {
          case 24: pageLog1.remark = "熔焰麟"; break;
          case 25: pageLog1.remark = "绝峭蝎"; break;
          case 26: pageLog1.remark = "飓苍鸢"; break;
          case 27: pageLog1.remark = "雷影貅"; break;
          case 28: pageLog1.remark = "漩海蛸"; break;
        }
        Logment.self.setPageGoto(pageLog1);
        UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);
        ChargeLog cl = new ChargeLog(sdkId);
        Logment.self.setCharge(cl);
        ConsumeCoinCost();
      });
    }
    /// <summary>
    /// 去除金币
    /// </summary>
    /// <returns></returns>
    bool ConsumeCoinCost()
    {
      if (Data.self.SetUsePetFood(upCostCoin, upCostPetFood) == 0)
      {
        // The level is raised before logging, so the consume log records the new level; then the
        // save is written and showSuccess refreshes both subscribers.
        Data.self.savePetLevels[tempSelectNum]++;
        int cType = 2;
        int cCount = upCostCoin;
        int ConsumeWay = 4;
        int CnsumeItemID = UiMgr.self.PetPanelTF.petSdk[tempSelectNum].ItemId;
        int CnsumeLevel = (int)Data.self.savePetLevels[tempSelectNum];
        ConsumeLog cl = new ConsumeLog(cType, cCount, ConsumeWay, CnsumeItemID, CnsumeLevel);
        Logment.self.setConsumeLog(cl);
        Data.self.SetSaveData();
        showSuccess(false);
        return true;
      }
      return false;
    }
    /// <summary>
    /// 用钻石升级
    /// </summary>
    void upgradeByDiamond()
    {
      // GetPayDiamondIndex picks a pack id from the diamond cost; special users see treasure bag
      // 2, 3 or 4 for ids 13, 14 or 15, and nothing for other ids.
      int sdkId = UiMgr.self.shopPanel.coinDiamond.GetPayDiamondIndex(upGradeDiomandCost);
      if (!ConsumeDiamondCost())
      {
        if (UiMgr.self.isSpecialUser)
        {
          switch (sdkId)
          {
            case 13:
              UiMgr.self.treasureBuyBag.showTreasureBag(2);
              break;
            case 14:
              UiMgr.self.treasureBuyBag.showTreasureBag(3);
              break;
            case 15:
              UiMgr.self.treasureBuyBag.showTreasureBag(4);
              break;
          }
        }
        else
        {
          UiMgr.self.secondSurePanel.gameObject.SetActive(true);
          // On confirmation it pays for the pack; the success callback calls CoinDiamondBuyBack
          // and tries ConsumeDiamondCost again.
          SecondSure.self.setProperty(secondSureType.Diamond, UiMgr.self.shopPanel.coinDiamond.GetPriceOfGoods(sdkId), () =>
          {
            PageLog pageLog = new PageLog();
            pageLog.type = 1;
            pageLog.OriPage = "宠物界面";
            pageLog.GoalPage = "钻石升级";
            switch (UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId)
            {
              case 24: pageLog.remark = "熔焰麟"; break;
              case 25: pageLog.remark = "绝峭蝎"; break;
              case 26: pageLog.remark = "飓苍鸢"; break;
              case 27: pageLog.remark = "雷影貅"; break;
              case 28: pageLog.remark = "漩海蛸"; break;
            }
            Logment.self.setPageGoto(pageLog);
            Payment.self.SetBuy(sdkId, () =>
            {
              PageLog pageLog1 = new PageLog();
              pageLog1.type = 1;
              if (UiMgr.self.isFromWingSelect)
              {
                pageLog1.OriPage = "翅膀选择界面";
              }
              else
              {
                pageLog1.OriPage = "宠物界面";
              }
              pageLog1.GoalPage = "钻石升级";
              switch (UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId)
              {
                case 24: pageLog1.remark = "熔焰麟"; break;
                case 25: pageLog1.remark = "绝峭蝎"; break;
                case 26: pageLog1.remark = "飓苍鸢"; break;
                case 27: pageLog1.remark = "雷影貅"; break;
                case 28: pageLog1.remark = "漩海蛸"; break;
              }
              Logment.self.setPageGoto(pageLog1);
              UiMgr.self.shopPanel.coinDiamond.CoinDiamondBuyBack(sdkId);
              ChargeLog cl = new ChargeLog(sdkId);
              Logment.self.setCharge(cl);
              ConsumeDiamondCost();
            });
          }, null);
        }
      }
    }

    /// <summary>
    /// 扣除钻石
    /// </summary>
    /// <returns></returns>
    bool ConsumeDiamondCost()
    {
      // On success the level rises and is saved before the consume log is written; on failure
      // nothing changes, and upgradeByDiamond offers a pack.
      if (Data.self.SetUseDiamond(upGradeDiomandCost))
      {
        Data.self.savePetLevels[tempSelectNum]++;
        Data.self.SetSaveData();
        int cType = 1;
        int cCount = upGradeDiomandCost;
        int ConsumeWay = 4;
        int CnsumeItemID = UiMgr.self.PetPanelTF.petSdk[tempSelectNum].ItemId;
        int CnsumeLevel = (int)Data.self.savePetLevels[tempSelectNum];
        ConsumeLog cl = new ConsumeLog(cType, cCount, ConsumeWay, CnsumeItemID, CnsumeLevel);
        Logment.self.setConsumeLog(cl);
        showSuccess(false);
        return true;
      }
      return false;
    }
    /// <summary>
    /// 购买宠物
    /// </summary>
    void buyPet()
    {
      int sdkId = UiMgr.self.PetPanelTF.petSdk[tempSelectNum].sdkId;
      PageLog pageLog = new PageLog();
      pageLog.type = 1;
      pageLog.OriPage = "宠物界面";
      pageLog.GoalPage = "购买";
      switch (sdkId)
      {
        case 24: pageLog.remark = "熔焰麟"; break;
        case 25: pageLog.remark = "绝峭蝎"; break;
        case 26: pageLog.remark = "飓苍鸢"; break;
        case 27: pageLog.remark = "雷影貅"; break;
        case 28: pageLog.remark = "漩海蛸"; break;
      }
      Logment.self.setPageGoto(pageLog);
      Payment.self.SetBuy(sdkId, () =>
      {
        buyPetBack();
        ChargeLog cl = new ChargeLog(sdkId);
        Logment.self.setCharge(cl);
      });
    }
    void buyPetBack()
    {
      // A bought pet goes from level 0 to 1, and Fight.self.GotoFight runs before showSuccess and
      // the save.
      Data.self.savePetLevels[tempSelectNum]++;
      Fight.self.GotoFight();
      showSuccess(true);
      Data.self.SetSaveData();
    }

    void showSuccess(bool isSummon)
    {
      UiMgr.self.setFightingPower();
      Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
      UiMgr.self.PetPanelTF.ShowPetBagBtn();
      // Calling showAvatar raises AvatarShow again, which is what makes showBtn and
      // ShowSkillProperty show the new level's costs and stats.
      UiMgr.self.PetPanelTF.midPetCtl.showAvatar(tempSelectNum);
      if (!isSummon)
      {
        // The success panel is turned off first if it is already open, so showUp always starts
        // from a closed panel.
        if (UiMgr.self.upSuccessPanel.gameObject.activeSelf)
        {
          UiMgr.self.upSuccessPanel.gameObject.SetActive(false);
        }
        UiMgr.self.upSuccessPanel.showUp(false);
      }
      else
      {
        // A summon instead opens the achievement panel for a pet achievement with count 1 and the
        // pet index.
        UiMgr.self.achievePanel.gameObject.SetActive(true);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, tempSelectNum);
        UiMgr.self.achievePanel.SetHideAchieve();
      }
    }
  }
}
