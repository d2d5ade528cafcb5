using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reward popups. Callers grant the rewards themselves and then queue one popup per reward with
/// SetShowAndAddAchieve, closing the series with SetHideAchieve; the popups show one after
/// another for showTime seconds of real time each, and the hide step closes the panel.
/// </summary>
public class AchievePanel : MonoBehaviour
{
	[System.Serializable]
	public class AchiveItem
	{
		public Transform TF;
		public Text numText;
		public Image iconImage;
		// Per index for heroes, wings, pets and awake skills; one entry for the others.
		public Sprite[] sprites;
	}

	[System.Serializable]
	public class AchiveItems
	{
		public AchiveItem Coin;
		public AchiveItem Diamond;
		public AchiveItem Shield;
		public AchiveItem Player;
		public AchiveItem Wing;
		public AchiveItem Pet;
		public AchiveItem PetFood;
		public AchiveItem Feather;
		public AchiveItem Skill4;

		public AchiveItem GetItem (achieveType type)
		{
			switch (type) {
			case achieveType.Coin:
				return Coin;
			case achieveType.Diamond:
				return Diamond;
			case achieveType.Shield:
				return Shield;
			case achieveType.Player:
				return Player;
			case achieveType.Wing:
				return Wing;
			case achieveType.Pet:
				return Pet;
			case achieveType.PetFood:
				return PetFood;
			case achieveType.Feather:
				return Feather;
			default:
				return Skill4;
			}
		}
	}

	class Step
	{
		public bool isHide;
		public achieveType type;
		public int num;
		public int index;
	}

	public AchiveItems achiveItems;
	public float showTime = 1.5f;

	Queue<Step> steps = new Queue<Step> ();
	bool isRunning;

	void OnDisable ()
	{
		// Closing the panel drops whatever was still queued.
		steps.Clear ();
		isRunning = false;
	}

	public void SetShowAndAddAchieve (achieveType type, int num, int index = 0)
	{
		gameObject.SetActive (true);
		Step step = new Step ();
		step.type = type;
		step.num = num;
		step.index = index;
		steps.Enqueue (step);
		SetRun ();
	}

	public void SetHideAchieve ()
	{
		if (!gameObject.activeSelf) {
			return;
		}
		Step step = new Step ();
		step.isHide = true;
		steps.Enqueue (step);
		SetRun ();
	}

	void SetRun ()
	{
		if (!isRunning && gameObject.activeInHierarchy) {
			isRunning = true;
			StartCoroutine (StartShowSteps ());
		}
	}

	IEnumerator StartShowSteps ()
	{
		while (steps.Count > 0) {
			Step step = steps.Dequeue ();
			if (step.isHide) {
				// A series queued behind this one keeps the panel open.
				if (steps.Count == 0) {
					SetHideItems ();
					isRunning = false;
					gameObject.SetActive (false);
					yield break;
				}
				continue;
			}
			SetShowItem (step);
			float endTime = Time.unscaledTime + showTime;
			while (Time.unscaledTime < endTime) {
				yield return null;
			}
		}
		isRunning = false;
	}

	void SetShowItem (Step step)
	{
		SetHideItems ();
		AchiveItem item = achiveItems.GetItem (step.type);
		item.TF.gameObject.SetActive (true);
		if (item.numText != null) {
			item.numText.text = "x" + step.num;
		}
		if (item.iconImage != null && item.sprites != null && step.index >= 0 && step.index < item.sprites.Length) {
			item.iconImage.sprite = item.sprites [step.index];
		}
	}

	void SetHideItems ()
	{
		for (int i = 0; i <= (int)achieveType.Skill4; i++) {
			achiveItems.GetItem ((achieveType)i).TF.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Server grants (CD-keys, mail rewards, discounts): nums is {item, count} with the item as an
	/// achieveType number; a negative count takes away. Only stock items are granted this way.
	/// </summary>
	public void ShowKeyAchieve (int[] nums)
	{
		achieveType type = (achieveType)nums [0];
		int num = nums [1];
		switch (type) {
		case achieveType.Coin:
			Data.self.saveCoin = GetAddNum (Data.self.saveCoin, num);
			break;
		case achieveType.Diamond:
			Data.self.saveDiamond = GetAddNum (Data.self.saveDiamond, num);
			break;
		case achieveType.Shield:
			Data.self.saveShieldNum = GetAddNum (Data.self.saveShieldNum, num);
			break;
		case achieveType.PetFood:
			Data.self.savePetFood = GetAddNum (Data.self.savePetFood, num);
			break;
		case achieveType.Feather:
			Data.self.saveOrderWingDebs [0] = GetAddNum (Data.self.saveOrderWingDebs [0], num);
			break;
		default:
			return;
		}
		Data.self.SetSaveData ();
		if (num > 0) {
			SetShowAndAddAchieve (type, num);
			SetHideAchieve ();
		}
	}

	// A stock never goes below 0.
	static int GetAddNum (int haveNum, int addNum)
	{
		int num = haveNum + addNum;
		return num < 0 ? 0 : num;
	}
}
