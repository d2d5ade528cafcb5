/*
 * Runs a carousel of three roles on the role selection screen. Each of the three child buttons
 * keeps its starting anchored position as one of three slots, and every move rotates which button
 * sits in each slot. The button placed in slot 2 is enlarged, gets its particles and becomes the
 * selection. Awake wires the button clicks, captures slots and model holders in GetRolePos, then
 * builds the models in CloneRoles, so that order must hold. Clicks, horizontal drags and ShowRole
 * all go through Move, which updates MidNum and Data.self.curPlayerI together. SetRoleAnimAndAudio
 * then animates and voices the role at MidNum.
 */
using System;
using DG.Tweening;
using BRARIRA.UIDepth;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SelectRolePanel
{
	public class Roles: MonoBehaviour
	{

		/// <summary>
		/// Index of the selected role. It starts at 2 because button 2 already sits in slot 2
		/// before any move.
		/// </summary>
		[NonSerialized]
		public int				MidNum;
		
		/// <summary>
		/// One model instance per holder in UIPlayer; CloneRoles destroys and replaces these.
		/// </summary>
		[NonSerialized]
		public Transform[]			RolesClones = new Transform[3];
		
		private Animator RoleAnimator;
		private Transform[] RolesBtn = new Transform[3];
		/// <summary>
		/// Starting anchored positions of the three buttons, used by Move as the three target
		/// slots.
		/// </summary>
		private Vector3[] RoleAnchPos = new Vector3[3];
		/// <summary>
		/// First child of each button, holding the role model; Move scales it to 1.3 when its role
		/// is selected and 0.9 otherwise.
		/// </summary>
		[NonSerialized]
		public RectTransform[] UIPlayer = new RectTransform[3];
		/// <summary>
		/// Second child of each button, active only for the button moved into slot 2.
		/// </summary>
		private Transform[] ParticalEffects = new Transform[3];

		public AudioClip[]			roleACs;

		/// <summary>
		/// True until the first ShowRole, which can skip SetInitPos because Awake already left
		/// MidNum at 2.
		/// </summary>
		private Boolean isFirst;

		private Vector2 rotationVelocity;


		void Awake ()
		{
			isFirst = true;
			MidNum = 2;
			
			//init role btn1,2,3 
			for (int i = 0; i < 3; i++)
			{
				// Copy the loop variable so each click listener captures its own index rather than
				// the shared counter.
				int roleI = i;
				RolesBtn[i] = transform.GetChild(i) ;
				RolesBtn[i].GetComponent<Button>().onClick.AddListener(() =>
				{
					ClickRole(roleI);
				});
			}


		
			GetRolePos();
			CloneRoles();
		}

		void OnEnable()
		{
		}

		public void SetRandomRole()
		{
			if ((int)Data.self.savePassChapterI > 0)
			{
				if (Data.self.channelType == ChannelType.XiaoMi)
				{
					// Shows the highest-index role whose level is above zero; if no role
					// qualifies, nothing is shown.
					var saveLength = Data.self.savePlayers.Length - 1;
					for (int i = saveLength; i >= 0; i--)
					{
						if ( (int)Data.self.savePlayers[i].level > 0)
						{
							ShowRole(i);
							break;
						}
					}
				}
				else
				{
					// Range(0,8) yields 0 to 7: 0 and 1 pick role 0 (2 in 8), 2 to 4 role 1 (3 in
					// 8), 5 to 7 role 2 (3 in 8).
					var num = UnityEngine.Random.Range(0,8);
					if(num < 2){
						ShowRole(0);
					}
					else if(num < 5){
						ShowRole(1);
					}
					else{
						ShowRole(2);
					}
				}

				AldeniaSDKMgr.self.showActivityPanel(1);
			}
			else if ((int)Data.self.savePassChapterI < 0)
			{
				ShowRole(1);
			}
			else
			{
				ShowRole(0);
			}
		}

		//Clone SelectRole Model
		public void CloneRoles()
		{

			// UIPlayer must already be filled by GetRolePos; old clones are destroyed first so
			// repeated calls do not stack models.
			for (var i = 0; i < UIPlayer.Length; i++)
			{
				int nowI = i;
				if(RolesClones[nowI])
				{
					Destroy(RolesClones[nowI].gameObject);
				}
				RolesClones[nowI] = Instantiate(UiMgr.self.RolesPre[i]);
				// Passing false keeps the prefab's local position, rotation and scale relative to
				// the holder.
				RolesClones[nowI].SetParent(UIPlayer[nowI], false);
				UIDepthMgr.self.SetRendersDepth (gameObject, RolesClones[nowI].gameObject);
			}
		}
	
		//get Role Anchor Pos, in order to set Move
		private void GetRolePos()
		{
			for (int i = 0; i < RolesBtn.Length; i++)
			{
				RoleAnchPos[i] = RolesBtn[i].GetComponent<RectTransform>().anchoredPosition3D;
				UIPlayer[i] = RolesBtn[i].GetChild(0).GetComponent<RectTransform>();
				ParticalEffects[i] = RolesBtn[i].GetChild(1).GetComponent<Transform>();
			}
		}

		public void ClickRole(int i)
		{
			// While the tutorial runs with role 0 selected, clicks are ignored completely.
			if (Data.self.curPlayerI == 0 && UiMgr.self.teachPanel.isTeaching)
			{
				return;
			}
			// Clicking the button at leftNum calls Move(false), which selects leftNum; clicking
			// rightNum calls Move(true), which selects rightNum. Clicking the selected role moves
			// nothing but still replays animation and voice.
			int leftNum = (MidNum+1)%3;
			int rightNum = (leftNum+1)%3;
			if (i == leftNum && !UiMgr.self.teachPanel.isTeaching)
			{
				Move(false, 0.2f);
			}
			else if (i == rightNum)
			{
				Move(true, 0.2f);
			}
			SetRoleAnimAndAudio();
			if (Data.self.curPlayerI == 0)
			{
				// The Start tutorial step is reported only when role 0 is selected after the
				// click; SecondCapter is reported on every accepted click.
				UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Start);
			}
			UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
		}
		
		//Move Role
		public void Move(bool IsLeft, float intervalTime = 0.2f, bool IsCloneWeapon = false, bool IsCloneWing = false)
		{
			
			// Example with MidNum 2: leftNum 0, rightNum 1. Move(true) sends role 2 to slot 0,
			// role 0 to slot 1, role 1 to slot 2 and selects 1. Move(false) sends role 1 to slot
			// 0, role 2 to slot 1, role 0 to slot 2 and selects 0.
			int leftNum = (MidNum+1)%3;
			int rightNum = (leftNum+1)%3;
			int choosePos = 0;
			int leftPos = 0;
			int rightPos = 0;
			
			if (IsLeft)
			{
				choosePos = MidNum;
				leftPos = leftNum;
				rightPos = rightNum;
			}
			else
			{
				choosePos = rightNum;
				leftPos = MidNum;
				rightPos = leftNum;
			}

			// SetUpdate(true) runs the tweens on unscaled time, so they still play when
			// Time.timeScale is 0.
			Sequence leftSequence = DOTween.Sequence().
				Append(RolesBtn[choosePos].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[0], intervalTime ))
				.Join(UIPlayer[choosePos].DOScale(Vector3.one * 0.9f, intervalTime))
				.Join(UIPlayer[choosePos].DOAnchorPos3D(new Vector3(0, -20, -300), intervalTime ))
				.SetEase(Ease.Linear).SetUpdate(true);
			ParticalEffects[choosePos].gameObject.SetActive(false);
		
			
			Sequence midSequence = DOTween.Sequence().
				Append(RolesBtn[leftPos].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[1], intervalTime ))
				.Join(UIPlayer[leftPos].DOScale(Vector3.one * 0.9f, intervalTime))
				.Join(UIPlayer[leftPos].DOAnchorPos3D(new Vector3(0, -20, -300), intervalTime ))
				.SetEase(Ease.Linear).SetUpdate(true);
			ParticalEffects[leftPos].gameObject.SetActive(false);

			
			// The button sent to slot 2 is the new selection: its model is enlarged to 1.3,
			// raised, and only its particles are switched on.
			Sequence rightSequence = DOTween.Sequence().
				Append(RolesBtn[rightPos].GetComponent<RectTransform>().DOAnchorPos3D(RoleAnchPos[2], intervalTime ))
				.Join(UIPlayer[rightPos].DOScale(Vector3.one * 1.3f, intervalTime))
				.Join(UIPlayer[rightPos].DOAnchorPos3D(new Vector3(0, 40, -300), intervalTime ))
				.SetEase(Ease.Linear).SetUpdate(true);
			ParticalEffects[rightPos].gameObject.SetActive(true);
			
			
			//最后确定的选中角色
			if (IsLeft)
			{
				// Same rule as the layout above: the role placed in slot 2 becomes MidNum.
				MidNum = rightNum;
			}
			else
			{
				MidNum = leftNum;
			}
			// SetInitPos reads this value back to undo the layout, so it must always match MidNum.
			Data.self.curPlayerI = MidNum;
			
			//角色黑影相关
			SetBlack(MidNum, IsCloneWeapon, IsCloneWing);
		}
		
		public void ShowRole(int PlayerI)
		{
			// Undo the previous selection first, so every case below starts from MidNum 2.
			if (!isFirst)
			{
				SetInitPos();
			}

			isFirst = false;
			// Each case assumes MidNum is 2. Move(false) selects 0 and Move(true) selects 1. Role
			// 2 is reached by going to 0, then Move(true) from 0, which selects 2.
			switch (PlayerI)
			{

				case 0:
					Move(false, 0.0f, true , true);
					break;
				case 1:
					Move(true, 0.0f, true, true);
					break;
				case 2:
					Move(false, 0.0f, true, true);
					Move(true, 0.0f);
					break;
			}
			SetRoleAnimAndAudio();
		}
		
		private void SetInitPos()
		{
			// Rotates back to MidNum 2: from 0, Move(true) selects 2; from 1, Move(false) selects
			// 2; at 2 nothing is needed.
			int curPlayerI = Data.self.curPlayerI;
			switch (curPlayerI)
			{
				case 0:
					Move(true, 0.0f);
					break;
				case 1:
					Move(false, 0.0f);
					break;
			}
		}

		//角色黑影相关
		void SetBlack(int Num, bool IsCloneWeapon, bool IsCloneWing)
		{
			for (int i = 0; i < 3; i++)
			{
				RoleWeaAndWing roleWeaAndWing = UIPlayer[i].GetChild(1).GetComponent<RoleWeaAndWing>();
				// The first argument is true for every role except the selected one.
				roleWeaAndWing.ShowBlack(i != Num, IsCloneWeapon, IsCloneWing);
			}
		}

		#region 拖动检测

		/// <summary>
		/// Horizontal pointer position recorded at the previous drag event.
		/// </summary>
		private float LastMousePositionX;

		public void SetBeginDrag(BaseEventData baseEventData)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.touchCount == 1)
				{
					LastMousePositionX = Input.GetTouch(0).position.x;
				}
			}
			else
			{
				LastMousePositionX = Input.mousePosition.x;
			}
		}

		public void SetDrag(BaseEventData baseEventData)
		{
			float gapNum = 0;
			int lastMidNum = MidNum;
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.touchCount == 1)
				{
					if (UiMgr.self.teachPanel.isTeaching)
					{
						return;
					}
					Touch TouchMove = Input.GetTouch(0);
					// The reference point is refreshed on every drag event, so the 100-pixel
					// threshold applies per event, not to the whole drag. Dragging right calls
					// Move(false), which selects leftNum, and dragging left calls Move(true).
					gapNum = TouchMove.position.x - LastMousePositionX;
					print(gapNum);
					if (gapNum >= 100)
					{
						Move(false, 0.2f);
					}
					else if (gapNum <= -100)
					{
						Move(true, 0.2f);
					}
					LastMousePositionX = Input.GetTouch(0).position.x;
				}
			}
			else
			{
				if (UiMgr.self.teachPanel.isTeaching)
				{
					return;
				}
				// Same threshold and direction rule as the Android branch, read from the mouse.
				gapNum = Input.mousePosition.x - LastMousePositionX;
				if (gapNum >= 100)
				{
					Move(false, 0.2f);
				}
				else if (gapNum <= -100)
				{
					Move(true, 0.2f);
				}
				LastMousePositionX = Input.mousePosition.x;
			}
			// Only a drag that moved the roles replays the selected role's animation and voice.
			if (MidNum != lastMidNum)
			{
				SetRoleAnimAndAudio();
			}
		}
		#endregion

		//根据角色变化对应动效和语音
		public void SetRoleAnimAndAudio()
		{
				// Integer Random.Range excludes its upper bound, so the trigger name is "1", "2",
				// "3" or "4".
				RoleAnimator = UIPlayer[MidNum].GetChild(1).GetComponent<Animator>();
				RoleAnimator.SetTrigger(UnityEngine.Random.Range(1, 5).ToString());
				Data.self.SetPlaySpeakAC(roleACs[MidNum]);
			for (int n = 0; n < 3; n++)
			{
				// Inactive children are included so that effects hidden by an earlier call can be
				// switched on again.
				ParticleSystem[] ArrayEffect = UIPlayer[n].GetChild(1).GetComponentsInChildren<ParticleSystem>(true);
				for (int i = 0; i < ArrayEffect.Length; i++)
				{
					if (n == MidNum)
					{
						ArrayEffect[i].gameObject.SetActive(true);
					}
					else
					{
						ArrayEffect[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
