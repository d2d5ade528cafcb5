/*
 * Handles opening and closing of the pet panel. On enable it registers its back action and UI
 * position with UiMgr, may pop one promotional bag, and hides a running teaching overlay, which
 * Back shows again. It also shows the one-tap pet bag button while any pet is still unowned, and
 * it logs the jump to the pet bag panel. The PetSdkId table holds per-pet payment ids, prices and
 * item ids that SummonOrUpgrade reads.
 */
using LitJson;
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

namespace PetPanel
{
/// <summary>
/// 宠物原来界面
/// </summary>
  public class PetPanel : MonoBehaviour
  {
    /// <summary>
    /// 宠物价格配置
    /// </summary>
    public PetSdkId[] petSdk;
    /// <summary>
    /// 中间部分（宠物显示和选择）
    /// </summary>
    public MidPetCtl midPetCtl;
    /// <summary>
    /// 升级过程处理
    /// </summary>
    public Fight fight;
    /// <summary>
    /// VIP面板
    /// </summary>
    public Transform vipPanel;
    /// <summary>
    /// 一键获取宠物的按钮
    /// </summary>
    public Button buyAllPetBtn;
    /// <summary>
    /// 当前角色下标
    /// </summary>
    private int curPlayerI;
    /// <summary>
    /// 临时宠物下标
    /// </summary>
    private int tempSelectNum;
    /// <summary>
    /// 宠物当前等级
    /// </summary>
    private int petLevel;

    void OnEnable()
    {
      ShowPetBagBtn();
      // OnDisable removes the last entry of each of these two lists, which is this panel's entry
      // only if nothing else was added after it.
      UiMgr.self.UiPos.Add(LogUiPos.Pet);
      UiMgr.self.PanelAction.Add(() =>
      {
        Back();
      });
      // Bags are offered only after at least one chapter is passed. Because of the else-if chain,
      // only the first eligible bag gets a roll: if the green bag qualifies but its roll fails,
      // the sale and hero bags are not tried on this opening.
      if ((int)Data.self.savePassChapterI > 0)
      {
        if (!(bool)Data.self.isGreenBagBuyed && UiMgr.self.isShowGreenBagPet && Data.self.greenBagShowTimesPet < Data.self.greenBagShowMaxTimesPet)
        {
          // Random.Range with int bounds excludes the upper bound, so random is 1 to 99; a
          // probability of 30 shows the bag for 30 of those 99 values, and each showing counts
          // toward the bag's cap.
          int random = UnityEngine.Random.Range(1, 100);
          if (random > Data.self.greenBagPetProbability)
          { }
          else
          {
            Data.self.greenBagShowTimesPet++;
            UiMgr.self.greenBag.showGreenBag(true, null);
          }
        }
        else if (!(bool)Data.self.isSaleBagBuyed && UiMgr.self.isShowSaleBagPet && Data.self.saleBagShowTimesPet < Data.self.saleBagShowMaxTimesPet)
        {
          int random = UnityEngine.Random.Range(1, 100);
          if (random > Data.self.saleBagPetProbability)
          { }
          else
          {
            Data.self.saleBagShowTimesPet++;
            UiMgr.self.saleBag.showSaleBag(true);
          }
        }
        else if (!(bool)Data.self.isHeroBagBuyed && UiMgr.self.isShowHeroBagPet && Data.self.heroBagShowTimesPet < Data.self.heroBagShowMaxTimesPet)
        {
          int random = UnityEngine.Random.Range(1, 100);
          if (random > Data.self.heroBagPetProbability)
          { }
          else
          {
            Data.self.heroBagShowTimesPet++;
            UiMgr.self.heroBag.showHeroBag(true);
          }
        }
      }
      if (UiMgr.self.teachPanel.isTeaching)
      {
        UiMgr.self.teachPanel.gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// 返回事件
    /// </summary>
    public void Back()
    {
      Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
      UiMgr.self.isFromStrong = false;
      gameObject.SetActive(false);
      if (UiMgr.self.teachPanel.isTeaching)
      {
        UiMgr.self.teachPanel.gameObject.SetActive(true);
        UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
      }
    }

    /// <summary>
    /// 去礼包界面购买
    /// </summary>
    public void goGift()
    {
      Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
      UiMgr.self.isFromStrong = false;
      UiMgr.self.giftPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示宠物礼包界面
    /// </summary>
    public void showBuyAllPet()
    {
      PageLog pageLog = new PageLog();
      pageLog.type = 1;
      pageLog.OriPage = "宠物界面";
      pageLog.GoalPage = "宠物礼包界面";
      pageLog.remark = string.Empty;
      Logment.self.setPageGoto(pageLog);
      UiMgr.self.petPackPanel.ShowPetBag();
    }
    /// <summary>
    /// 显示一键获取宠物的按钮
    /// </summary>
    public void ShowPetBagBtn()
    {
      buyAllPetBtn.gameObject.SetActive(false);

      // The button stays visible while any pet has level 0 or below, meaning it is not yet owned;
      // once every level is positive it stays hidden.
      for (int i = 0; i < Data.self.savePetLevels.Length; i++)
      {
        if ((int)Data.self.savePetLevels[i] <= 0)
        {
          buyAllPetBtn.gameObject.SetActive(true);
          return;
        }
      }
    }
    void OnDisable()
    {
      if (UiMgr.self.UiPos.Count >= 1)
      {
        UiMgr.self.UiPos.RemoveAt(UiMgr.self.UiPos.Count - 1);
      }
      if (UiMgr.self.PanelAction.Count >= 1)
      {
        UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
      }
    }

    /// <summary>
    /// 宠物支付
    /// </summary>
    [Serializable]
    public class PetSdkId
    {
      public int sdkId;
      public int costCnt;
      public int ItemId;
    }
  }
}
