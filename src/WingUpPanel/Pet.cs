/*
 * Shows the current pet model in the wing panel, plus a badge when any owned pet can be upgraded.
 * OnEnable rebuilds the model. Update checks coin and diamond balances every frame and
 * re-evaluates the badge only when one of them changes.
 */
using UnityEngine;
using UnityEngine.UI;
using BRARIRA.UIDepth;

namespace WingUpPanel
{
	public class Pet : MonoBehaviour
	{

		public  Transform PetPos;
		Transform  petTF;
		public Image petUpTipIma;

		public static Pet self;
		void Awake ()
		{
			self = this;
		}
		void OnEnable ()
		{
			showPet();
		}
		/// <summary>
		/// Starting at -1 makes the first Update differ from any non-negative balance, so the badge
		/// is evaluated once on start.
		/// </summary>
		int CoinShow = -1, DiamondShow = -1;
		void Update()
		{
			if(CoinShow!=Data.self.saveCoin||DiamondShow!=Data.self.saveDiamond)
			{
				CoinShow = Data.self.saveCoin;
				DiamondShow = Data.self.saveDiamond;
				showPetUpIma();
			}
			
			
		}
		public void showPetUpIma()
		{
			petUpTipIma.gameObject.SetActive(false);
			for(int i=0;i<Data.self.savePetLevels.Length;++i)
			{
				// Only owned pets (level above 0) that are below their cap are considered.
				if(Data.self.savePetLevels[i]>0&&Data.self.savePetLevels[i]<UiMgr.self.upPetCost[i].maxLevel)
				{
					// Food and diamond costs grow exponentially, base × cliff^(level − 1): base
					// 10, cliff 2 and level 3 give 40. The coin cost grows linearly.
					int petFoodCost = (int)(UiMgr.self.upPetCost[i].petFoodBase * Mathf.Pow(UiMgr.self.upPetCost[i].costCliff,Data.self.savePetLevels[i]-1));

					int upGradeCoinCost = UiMgr.self.upPetCost[i].coinBase + Data.self.savePetLevels[i] * UiMgr.self.upPetCost[i].coinAddWithLevel;
					int upGradeDiomandCost = (int)(UiMgr.self.upPetCost[i].diamondBase * Mathf.Pow(UiMgr.self.upPetCost[i].costCliff,Data.self.savePetLevels[i]-1));
					// Because && binds tighter than ||, the badge shows when coins and food both
					// suffice, or when diamonds alone do; the loop stops at the first pet that
					// qualifies.
					if(upGradeCoinCost<=Data.self.saveCoin&&petFoodCost<=Data.self.savePetFood||upGradeDiomandCost<=Data.self.saveDiamond)
					{
						petUpTipIma.gameObject.SetActive(true);
						break;
					}
				}
				
			}


		}
		public void showPet()
		{
			// The previous model is destroyed so that only one pet instance sits under PetPos.
			if(petTF)
			{
				Destroy(petTF.gameObject);
				
			}
			// A negative savePetI means no pet is chosen, and then the last prefab is shown.
			int pet = Data.self.savePetI>=0?Data.self.savePetI:UiMgr.self.petPrefs.Length - 1;
			petTF = Instantiate (UiMgr.self.petPrefs[pet]).transform;
			petTF.SetParent (PetPos, false);
			UIDepthMgr.self.SetRendersDepth (gameObject, petTF.gameObject);
			showPetUpIma ();
		}
		public void GoPet()
		{
			UiMgr.self.isFromStrong = false;

			PageLog pageLog = new PageLog();
			pageLog.type = 1;
			pageLog.OriPage = "翅膀选择界面";
			
			pageLog.GoalPage = "宠物界面";
			pageLog.remark = string.Empty;
			Logment.self.setPageGoto(pageLog);
			UiMgr.self.PetPanelTF.gameObject.SetActive (true);
			Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);
		}
		

	}
}
