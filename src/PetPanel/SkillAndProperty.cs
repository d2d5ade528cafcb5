/*
 * Fills in the stat and price texts for the pet chosen in MidPetCtl. On each AvatarShow it reads
 * the current player and selected pet, then writes the skill text, the price, and four stats (HP,
 * attack, critical, defense), each as a current value and a preview value for the next pet level.
 * Every stat is built the same way: player or weapon base plus level growth, plus the equipped
 * wing stage buffs, plus the pet's buffs. Update switches which button texts are shown according
 * to Data.isStrictUI and hides the price box once the pet is owned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PetPanel
{
/// <summary>
/// 技能属性管理
/// </summary>
  public class SkillAndProperty : MonoBehaviour
  {
    /// <summary>
    /// 宠物价格配置
    /// </summary>
    public PetSdkId[] petSdk;
    /// <summary>
    /// 生命文字
    /// </summary>
    public Text hpText;
    /// <summary>
    /// 攻击文字
    /// </summary>
    public Text damageText;
    /// <summary>
    /// 暴击文字
    /// </summary>
    public Text criticalText;
    /// <summary>
    /// 防御文字
    /// </summary>
    public Text defenseText;
    /// <summary>
    /// 下级生命文字
    /// </summary>
    public Text nhpText;
    /// <summary>
    /// 下级攻击文字
    /// </summary>
    public Text ndamageText;
    /// <summary>
    /// 下级暴击文字
    /// </summary>
    public Text ncriticalText;
    /// <summary>
    /// 下级防御文字
    /// </summary>
    public Text ndefenseText;
    /// <summary>
    /// 宠物合成价格文字
    /// </summary>
    public Text summonCost;
    /// <summary>
    /// 宠物技能技文字
    /// </summary>
    public Text skillText;
    /// <summary>
    /// 宠物价格文字
    /// </summary>
    public Text petPrice;
    /// <summary>
    /// 宠物价格文字(详情价格)
    /// </summary>
    public Text petDetailPrice;
    /// <summary>
    /// 宠物价格详情的父亲
    /// </summary>
    public Transform petPriceUp;
    /// <summary>
    /// 合成按钮的价格文本
    /// </summary>
    public Text btnText1;
    /// <summary>
    /// 升级按钮的价格文本
    /// </summary>
    public Text btnText2;
    /// <summary>
    /// 战术球按钮的价格文本
    /// </summary>
    public Text btnText3;
    /// <summary>
    /// 掉落过提升的文本
    /// </summary>
    public Text gainText;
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
    void Awake()
    {
      // Subscribing here means every showAvatar call, including the one from MidPetCtl.Start,
      // reaches ShowSkillProperty; the handler ignores sender and args and reads the selection
      // back from midPetCtl.
      UiMgr.self.PetPanelTF.midPetCtl.AvatarShow += ShowSkillProperty;
    }
    void Update()
    {
      if (Data.isStrictUI)
      {
        btnText1.gameObject.SetActive(false);
        btnText2.gameObject.SetActive(false);
        btnText3.gameObject.SetActive(true);
        gainText.gameObject.SetActive(false);
      }
      else
      {
        btnText1.gameObject.SetActive(false);
        btnText2.gameObject.SetActive(false);
        btnText3.gameObject.SetActive(false);
        gainText.gameObject.SetActive(true);
      }
      hideBuyedPetPrice();
    }
    /// <summary>
    /// 购买之后就隐藏宠物价格
    /// </summary>
    void hideBuyedPetPrice()
    {
      // ShowPrice always shows the price box, so for an owned pet it is this per-frame check that
      // hides it again.
      if (petLevel > 0)
      {
        petPriceUp.gameObject.SetActive(false);
      }
    }
    /// <summary>
    /// 获取基础数据
    /// </summary>
    void GetData()
    {
      curPlayerI = Data.self.curPlayerI;
      tempSelectNum = UiMgr.self.PetPanelTF.midPetCtl.tempSelectNum;
      // A level of 0 or below means the pet is not owned; ShowPrice and showProperty branch on
      // this.
      petLevel = (int)Data.self.savePetLevels[tempSelectNum];
    }
    /// <summary>
    /// 技能和属性显示
    /// </summary>
    void ShowSkillProperty(object sender, EventArgs e)
    {
      // GetData must run first, because the other three read the fields it sets.
      GetData();
      ShowSkill();
      ShowPrice();
      showProperty();
    }
    /// <summary>
    /// 显示宠物未购买前的的价格
    /// </summary>
    void ShowPrice()
    {
      if (Data.isStrictUI)
      {
        petPriceUp.gameObject.SetActive(true);
      }
      else
      {
        petPriceUp.gameObject.SetActive(true);
      }
      if (petLevel <= 0)
      {
        // The first channel entry whose type equals Data.self.channelType sets both price texts
        // and returns; with no match, the normal-channel price is used.
        for (int i = 0; i < petSdk[tempSelectNum].rmbWithChannels.Length; i++)
        {
          if (petSdk[tempSelectNum].rmbWithChannels[i].channelType == Data.self.channelType)
          {
            petPrice.text = petSdk[tempSelectNum].rmbWithChannels[i].rmbNum.ToString();
            petDetailPrice.text = petSdk[tempSelectNum].rmbWithChannels[i].rmbNum.ToString();
            return;
          }
        }
        petPrice.text = petSdk[tempSelectNum].rmbNumWithNormalChannel.ToString();
        petDetailPrice.text = petSdk[tempSelectNum].rmbNumWithNormalChannel.ToString();
      }
      else
      {
        // For an owned pet only the summon cost text is cleared; the price texts keep their last
        // values, and Update hides the box.
        summonCost.text = string.Empty;
      }
    }
    

    /// <summary>
    /// 显示技能
    /// </summary>
    void ShowSkill()
    {
      skillText.text = UiMgr.self.petSkills[tempSelectNum];
    }
    /// <summary>
    /// 显示属性
    /// </summary>
    void showProperty()
    {
      // A negative wing index means no wing, and a wing with stage level 0 adds nothing; both are
      // checked before each wing buff lookup.
      int index = (int)Data.self.savePlayers[curPlayerI].normalWingI;
      //生命
      int mHp = 0;
      mHp += Data.self.players[curPlayerI].maxHpBase + Data.self.players[curPlayerI].maxHpAddWithLevel * (int)Data.self.savePlayers[curPlayerI].level;
      if (index >= 0 && (int)Data.self.saveNormalWings[index].stageLevel > 0)
      {
        Buff[] wb = Data.self.normalWings[index]._stages[(int)Data.self.saveNormalWings[index].stageI]._buffs;
        mHp += (int)Data.self.GetBuffTotalNum(wb, Buff.Type.MaxHp, (int)Data.self.saveNormalWings[index].stageLevel);
      }
      // For an owned pet the preview adds one level of buff growth, or repeats the current value
      // at the pet's max level; for an unowned pet it adds the buff total at level 1. Example:
      // base 100 plus 10 per player level at level 5 gives 150, and if the unowned pet's level-1
      // HP buff totals 20, the preview shows 170.
      int nextHp = 0;
      if (petLevel > 0)
      {
        Buff[] b = Data.self.pets[tempSelectNum].buffs;
        mHp += (int)Data.self.GetBuffTotalNum(b, Buff.Type.MaxHp, petLevel);
        nextHp = petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel ? mHp : mHp + (int)Data.self.GetBuffNumAddWithLevel(b, Buff.Type.MaxHp);
      }
      else
      {
        Buff[] b = Data.self.pets[tempSelectNum].buffs;
        nextHp += mHp + (int)Data.self.GetBuffTotalNum(b, Buff.Type.MaxHp, petLevel + 1);
      }
      hpText.text = mHp.ToString();
      nhpText.text = nextHp.ToString();
      //攻击力
      int attack = 0;
      // Weapon growth uses (weaponsLevel - 1) % 5, so it runs from 0 to 4 and resets every five
      // levels: weapon level 7 gives 1, level 5 gives 4 and level 6 gives 0.
      int damageOffset = ((int)Data.self.savePlayers[curPlayerI].weaponsLevel - 1) % 5;
      attack += Data.self.players[curPlayerI].weapons[(int)Data.self.savePlayers[curPlayerI].weaponI].attackBase + damageOffset * Data.self.players[curPlayerI].weapons[(int)Data.self.savePlayers[curPlayerI].weaponI].attackAddWithLevel;
      if (index >= 0 && (int)Data.self.saveNormalWings[index].stageLevel > 0)
      {
        Buff[] wb = Data.self.normalWings[index]._stages[(int)Data.self.saveNormalWings[index].stageI]._buffs;
        attack += (int)Data.self.GetBuffTotalNum(wb, Buff.Type.Attack, (int)Data.self.saveNormalWings[index].stageLevel);
      }
      int nextAttack = 0;
      if (petLevel > 0)
      {
        Buff[] b = Data.self.pets[tempSelectNum].buffs;
        attack += (int)Data.self.GetBuffTotalNum(b, Buff.Type.Attack, petLevel);
        nextAttack = petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel ? attack : attack + (int)Data.self.GetBuffNumAddWithLevel(b, Buff.Type.Attack);
      }
      else
      {
        Buff[] b = Data.self.pets[tempSelectNum].buffs;
        nextAttack += attack + (int)Data.self.GetBuffTotalNum(b, Buff.Type.Attack, petLevel + 1);
      }
      damageText.text = attack.ToString();
      ndamageText.text = nextAttack.ToString();
      //暴击率
      float critical = 0;
      critical += Data.self.players[curPlayerI].weapons[(int)Data.self.savePlayers[curPlayerI].weaponI].critRateBase + damageOffset * Data.self.players[curPlayerI].weapons[(int)Data.self.savePlayers[curPlayerI].weaponI].critRateAddWithLevel;
      if (index >= 0 && (int)Data.self.saveNormalWings[index].stageLevel > 0)
      {
        Buff[] wb = Data.self.normalWings[index]._stages[(int)Data.self.saveNormalWings[index].stageI]._buffs;
        critical += Data.self.GetBuffTotalNum(wb, Buff.Type.Critical, (int)Data.self.saveNormalWings[index].stageLevel);
      }
      float nextCritical = 0f;
      if (petLevel > 0)
      {
        Buff[] b = Data.self.pets[tempSelectNum].buffs;
        critical += Data.self.GetBuffTotalNum(b, Buff.Type.Critical, petLevel);
        nextCritical = petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel ? critical : critical + Data.self.GetBuffNumAddWithLevel(b, Buff.Type.Critical);
      }
      else
      {
        Buff[] b = Data.self.pets[tempSelectNum].buffs;
        nextCritical += critical + Data.self.GetBuffTotalNum(b, Buff.Type.Critical, petLevel + 1);
      }
      // Critical rate is a fraction, shown in thousandths and truncated: 0.0255 becomes 25.
      criticalText.text = ((int)(critical * 1000)).ToString();
      ncriticalText.text = ((int)(nextCritical * 1000)).ToString();
      //防御
      int defense = 0;
      // Defense base and growth come from UiMgr.self.PlayerProperty rather than Data.self.players,
      // and the sum is truncated to int before wing and pet buffs are added.
      defense += (int)(UiMgr.self.PlayerProperty[curPlayerI].maxDefenseBase + UiMgr.self.PlayerProperty[curPlayerI].DefenseAddWithLevel * (int)Data.self.savePlayers[curPlayerI].level);
      if (index >= 0 && (int)Data.self.saveNormalWings[index].stageLevel > 0)
      {
        Buff[] wb = Data.self.normalWings[index]._stages[(int)Data.self.saveNormalWings[index].stageI]._buffs;
        defense += (int)Data.self.GetBuffTotalNum(wb, Buff.Type.Defense, (int)Data.self.saveNormalWings[index].stageLevel);
      }
      int nextDefense = 0;
      if (petLevel > 0)
      {
        Buff[] b = Data.self.pets[tempSelectNum].buffs;
        defense += (int)Data.self.GetBuffTotalNum(b, Buff.Type.Defense, petLevel);
        nextDefense = petLevel >= UiMgr.self.upPetCost[tempSelectNum].maxLevel ? defense : defense + (int)Data.self.GetBuffNumAddWithLevel(b, Buff.Type.Defense);
      }
      else
      {
        Buff[] b = Data.self.pets[tempSelectNum].buffs;
        nextDefense += defense + (int)Data.self.GetBuffTotalNum(b, Buff.Type.Defense, petLevel + 1);
      }
      defenseText.text = defense.ToString();
      ndefenseText.text = nextDefense.ToString();
    }

    /// <summary>
    /// 宠物支付
    /// </summary>
    [Serializable]
    public class PetSdkId
    {
      /// <summary>
      /// This PetSdkId is a separate type from PetPanel.PetSdkId: it holds per-channel prices with
      /// a normal-channel fallback, and ShowPrice indexes its array by pet index.
      /// </summary>
      public int sdkId;
      public RMBWithChannel[] rmbWithChannels;
      public int rmbNumWithNormalChannel;
      public int ItemId;
      [Serializable]
      public class RMBWithChannel
      {
        public ChannelType channelType;
        public int rmbNum;
      }
    }
  }
}
