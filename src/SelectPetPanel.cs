/*
 * Lets the player pick a pet for the next chapter. Avatar buttons call showPetRole, which toggles
 * the selection, shows the pet's model, skill text and a stat preview, and saves the choice to
 * Data.self.saveEquipPetI. Playing goes through gamePlay, which may first open a power warning
 * (beStrongTF). It then reaches SetCheckDataUpdate, which either opens the download panel or
 * starts the chapter with Data.self.savePetI set to the selection. selectPetNum is -1 when nothing
 * is selected.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class SelectPetPanel : MonoBehaviour {
	
	public RectTransform selectMask;
	public RectTransform selectBtn;
	/// <summary>
	/// Pet models are indexed like the children of selectBtn; showPetRole uses one index for both.
	/// </summary>
	public Transform[] Avatars;
	//属性窗口
	public Transform peopertyTF;
	//全部
	public Transform allPetIma;
	//技能框
	public Transform petSkill;
	//提示框
	public Transform beStrongTF;
	public Transform downLoadPanel;
	public Transform CoinTF;
	public Transform DiamondTF;
	Transform nowShowPet;
	
	public Button summonBtn;
	public Button goPlay;
	
	Button[] avatarBtn;

	//img v2  v3
	public Image v2Ima;
	public Image v3Ima;
	//属性面板
	public Text nhpText;
	public Text ndamageText;
	public Text ncriticalText;
	public Text ndefenseText;

	public Text summonCost;

	//宠物说
	public string[] petDescrip;


	public static SelectPetPanel self;
	bool isShowMask = false;
	int selectPetNum;
	void Awake()
	{
		self = this;
		// Adds one listener per child of selectBtn. k copies i so each closure keeps its own index
		// rather than the loop's final value.
		avatarBtn = new Button[selectBtn.childCount];
		for(int i = 0; i < avatarBtn.Length; i ++)
		{
			Transform avatar = selectBtn.GetChild(i);
			avatarBtn[i] = avatar.GetComponent<Button>();
			int k = i;
			avatarBtn[i].onClick.AddListener(delegate { 
                showPetRole(k); 
            });
		}
	}
	void  OnEnable()
	{ 
		selectMask.gameObject.SetActive(false);
		peopertyTF.gameObject.SetActive(false);
		petSkill.gameObject.SetActive(false);
		allPetIma.gameObject.SetActive(true);
		choiceSelectPet();
		UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
	}
	/// <summary>
	/// Leaves nothing selected while pet 0 is at level 1 or less. Otherwise Random.Range(0,5)
	/// yields 0 to 4, so four times in five the equipped pet is shown. Once in five, the loop scans
	/// forward from the equipped pet for the first pet at level 0 or less. Example: levels
	/// {2,3,0,1} with pet 0 equipped give num 0, 1, then 2, which is shown. If no pet is at level 0
	/// or less, num runs off the end and falls back to the equipped pet.
	/// </summary>
	void choiceSelectPet()
	{
		selectPetNum = -1;
		if(Data.self.savePetLevels[0]<= 1)
			return;
		int ra = UnityEngine.Random.Range(0,5);
		if(ra >= 1)
		{
			showPetRole(Data.self.saveEquipPetI);
			return;	
		}
		int num = Data.self.saveEquipPetI;
		// -1 means no pet is equipped, so the scan starts at index 0.
		if(num == -1)
			num= 0;
		for(int i = 0; i <Data.self.savePetLevels.Length; i ++)
		{
			if(Data.self.savePetLevels[num] <= 0)
				break;
			num ++;
			if(num >= Data.self.savePetLevels.Length)
			{
				num =Data.self.saveEquipPetI ;
				break;
			}
		}
		showPetRole(num);
	
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
    //把宠物框打开
	void showPetRole(int num)
	{
		// Picking the pet already shown, or passing -1, clears the selection; any other index
		// shows that pet. Either way the result, -1 included, is written to saveEquipPetI and
		// saved, so deselecting leaves no pet equipped.
		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
		if(nowShowPet)
			nowShowPet.gameObject.SetActive(false);
		if(num == selectPetNum || num == -1)
		{
			selectMask.gameObject.SetActive(false);
			selectPetNum = -1;
			peopertyTF.gameObject.SetActive(false);
			petSkill.gameObject.SetActive(false);
			goPlay.gameObject.SetActive(true);
			summonBtn.gameObject.SetActive(false);
			
     		allPetIma.gameObject.SetActive(true);
		}
		else
		{
			Avatars[num].gameObject.SetActive(true);
			nowShowPet = Avatars[num];
			selectPetNum = num;
            petLevel = Data.self.savePetLevels[selectPetNum];
			peopertyTF.gameObject.SetActive(true);
			petSkill.gameObject.SetActive(true);
			selectMask.gameObject.SetActive(true);
			
			
			selectMask.position  = avatarBtn[num].GetComponent<RectTransform>().position;
			allPetIma.gameObject.SetActive(false);
			showBtn();
			petSkill.GetComponentInChildren<Text>().text = UiMgr.self.petSkills[num];
			Data.self.SetPlaySpeakAC(UiMgr.self.petAudioClip[num]);
		}
		Data.self.saveEquipPetI  = selectPetNum;
		Data.self.SetSaveData();
		UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
	}
	//召唤宠物
	public void showBtn()
	{
        cost = UiMgr.self.upPetCost[this.selectPetNum];
		// A pet at level 0 or less is not yet owned, so the summon button replaces the play
		// button.
		if(	Data.self.savePetLevels[selectPetNum] <= 0)
		{
			summonBtn.gameObject.SetActive(true);
			goPlay.gameObject.SetActive(false);
		}
		else
		{
			goPlay.gameObject.SetActive(true);
			summonBtn.gameObject.SetActive(false);
		}
        showProperty();
	}

    int petLevel;
    upPetNeedCost cost;

    float hpAdd;
    float damageAdd;
    float criticalAdd;
    float defenseAdd;

    float nexthpAdd;
    float nextdamageAdd;
    float nextcriticalAdd;
    float nextdefenseAdd;
	/// <summary>
	/// Sums the four stat bonuses of every pet except the selected one, at each pet's saved level.
	/// Index 0 is hp, 1 damage, 2 critical and 3 defense, matching showProperty's use. showProperty
	/// adds the selected pet on its own.
	/// </summary>
	float[] getPetAddPro()
	{
        float[] pros = new float[4];
        for (int i = 0; i < Data.self.pets.Length; i++)
        {
            if(i != selectPetNum)
                for (int j = 0; j < 4;j++ )
                {
                    pros[j] += UiMgr.self.getPetProperty(i, Data.self.savePetLevels[i],true)[j];
                }
        }
        return pros;
	}

    int selectLevel;
	void showProperty()
	{
		float[] weapons = UiMgr.self.getWeaponProperty (Data.self.curPlayerI, Data.self.savePlayers[Data.self.curPlayerI].weaponI, Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel, true);
		float[] wings = UiMgr.self.getAllWingProperty(false);
        // The selected pet is read at its saved level plus one, so the numbers shown preview that
        // pet one level up.
        float[] pets = UiMgr.self.getPetProperty(selectPetNum, Data.self.savePetLevels[selectPetNum] + 1, true); 
		// Base hp grows linearly with role level: maxHpBase plus level times maxHpAddWithLevel,
		// e.g. 100 + 5 × 20 = 200.
		int roleHpBase = Data.self.players [Data.self.curPlayerI].maxHpBase + Data.self.savePlayers [Data.self.curPlayerI].level * Data.self.players [Data.self.curPlayerI].maxHpAddWithLevel;
		//玩家
		float nhps = roleHpBase + pets[0] +wings [0] + getPetAddPro()[0];
		float ndamages = weapons [0] + pets[1] + wings [1] + getPetAddPro()[1];
		float ncriticals = weapons [1] + pets[2] + wings [2] + getPetAddPro()[2];
		float ndefenses =	UiMgr.self.PlayerProperty[Data.self.curPlayerI].maxDefenseBase + Data.self.savePlayers [Data.self.curPlayerI].level * UiMgr.self.PlayerProperty[Data.self.curPlayerI].DefenseAddWithLevel + pets[3] + wings [3]  + getPetAddPro()[3];
		
		// The int casts truncate, so 123.9 shows as 123.
		nhpText.text =((int) nhps).ToString();
		ndamageText.text = ((int)ndamages).ToString();
		ncriticalText.text = ((int)ncriticals).ToString();
		ndefenseText.text = ((int)ndefenses).ToString();
		if (petLevel >= UiMgr.self.upPetCost[selectPetNum].maxLevel) {
			return;
		}
	}
	//返回
	public void Back()
	{
		Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);
		this.gameObject.SetActive(false);
	}
	//召唤
	public void Summon()
	{

		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
		
		showBtn();
	}
	
	public void gamePlay()
    {
        selectLevel = UiMgr.self.capterPanel.selectLevel;
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
		// A weapon level of 25 or more skips the fighting power check against the chapter's
		// needPowerNum.
		if(Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel >= 25){
				SetCheckDataUpdate(selectLevel);
				return;
		}
		if (UiMgr.self.playerStats[Data.self.curPlayerI].FightingPower < ChapterMgr.self.mainChapters[selectLevel].needPowerNum)
        {
            // From this warning the player can still enter through SureCapterIn, or leave through
            // beStrong or closeBeStrong.
            beStrongTF.gameObject.SetActive(true);
			
        }    
		else
        {
         
			SetCheckDataUpdate(selectLevel);
		}
    }
	//变强面板
	public void beStrong()
	{
		UiMgr.self .WeaponUpPanelTF.gameObject.SetActive(true);
		beStrongTF.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
	}

	public void SureCapterIn()
	{
		beStrongTF.gameObject.SetActive(false);
		SetCheckDataUpdate(selectLevel);
		Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
	}
    /// <summary>
    /// 設置檢查更新
    /// </summary>
    //設置檢查更新 跳轉至更新 || 進入游戲
    private void SetCheckDataUpdate(int chapterLevel)
    {
        // When the chapter needs data that is not yet downloaded, only the download panel opens.
        // Its buttons lead to SetToDataUpdate or SetCancelDataUpdate.
        if(Data.self.updateGame.GetIsNeedDataUpdate(chapterLevel))
        {
            downLoadPanel.gameObject.SetActive(true);
            return;
        }
        Data.self.savePetI = selectPetNum;
        // The chapter coroutine runs on UiMgr.self rather than this panel, because Unity stops
        // coroutines on a deactivated object and this panel is hidden on the next line.
        Tool.SetCoroutine(UiMgr.self, UiMgr.self.capterPanel.capter.StartSelectChapter(chapterLevel));
        gameObject.SetActive(false);
        UiMgr.self.capterPanel.gameObject.SetActive(false);
    }
    //設置跳轉至更新游戲
    public void SetToDataUpdate()
    {
        downLoadPanel.gameObject.SetActive(false);
        UiMgr.self.capterPanel.showProgress.DataUpdate();
    }
    //設置取消跳轉更新
    public void SetCancelDataUpdate()
    {
        downLoadPanel.gameObject.SetActive(false);
    }

	public void closeBeStrong()
	{
		beStrongTF.gameObject.SetActive(false);
	}
	void OnDisable()
	{
		// Restores the default buttons and hides the shown model, so the next OnEnable starts from
		// the all-pets view; selectPetNum keeps its value until choiceSelectPet resets it.
		goPlay.gameObject.SetActive(true) ;
		summonBtn.gameObject.SetActive(false);
		if(selectPetNum >= 0)
			Avatars [selectPetNum].gameObject.SetActive (false);
	}
}
