/*
 * Receives string replies from the native SDK layer and turns them into game state. JSON replies
 * are parsed with LitJson, and their comma-separated, underscore-joined entries are split into
 * integers. Reward entries whose first field is 1 go to SetAddData, which passes a number pair to
 * the achievement panel, with the amount negated for deductions. getPacksListBack reads the server
 * settings under "param": it sets banner flags on UiMgr and strict-UI mode on Data, parses gift
 * orders into showGifts, and parses gift-box records into allGiftBox. setGiftBoxInfo then copies
 * those records into per-panel flags and limits.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class AldeniaSDKCallback : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static AldeniaSDKCallback self;

	/// <summary>
	/// Kept out of Unity serialization, so the list starts empty each run and changes only when a
	/// server reply carries gift orders.
	/// </summary>
	[System.NonSerialized]
	public List<Order> showGifts = new List<Order>();
	/// <summary>
	/// Compared with giftDetail.giftId in setGiftBoxInfo, so the order fixes the ids: green is 0,
	/// sale is 1 and hero is 2.
	/// </summary>
	public enum giftType
	{
		green,sale,hero
	}

	/// <summary>
	/// Holds one parsed gift-order entry such as 2_5_1_3, with the underscore-separated values kept
	/// in order; four is -1 when the entry has only three parts.
	/// </summary>
	public class Order
	{
		public int one;
		public int two;
		public int three;
		public int four;
		public Order(){}
		public Order(int one,int two,int three,int four)
		{
			this.one = one;
			this.two = two;
			this.three = three;
			this.four = four;
		}
	}

	/// <summary>
	/// Compared with giftDetail.panelId: selectRolePanel is 0, wingPanel is 1, petPanel is 2 and
	/// chapterPanel is 3.
	/// </summary>
	public enum giftShowPanel
	{
		selectRolePanel,wingPanel,petPanel,chapterPanel
	}

	/// <summary>
	/// Holds one SpecialGiftBox entry; the server string gives giftId first and panelId second,
	/// which is not the field order here.
	/// </summary>
	public class giftDetail
	{
		public int panelId;
		public int giftId;
		public int maxShowTimes;
		public int probability;
	}

	/// <summary>
	/// Each getPacksListBack reply that carries SpecialGiftBox appends to this list, and this class
	/// never clears it, so setGiftBoxInfo applies earlier entries again.
	/// </summary>
	public List<giftDetail> allGiftBox = new List<giftDetail>();
	#region "礼包相关的回调函数"


	void Awake()
	{
		self = this;
	}

	/// <summary>
	/// Splits the list on commas, parses each entry with GetOneOrder and drops entries that come
	/// back null. For "1_2_3,4" the second entry has no underscore and is dropped, which leaves one
	/// Order.
	/// </summary>
	private List<Order> GetOrders(string jsonData)
	{
		List<Order> list = new List<Order>();
		string[] orders = jsonData.Split(new char[]{','});
		for (int i = 0; i < orders.Length; i++) {
			Order aOrder = GetOneOrder(orders[i]);
			if(aOrder != null) list.Add(aOrder);
		}
		return list;
	}

	private Order GetOneOrder(string str)
	{
		string[] subOrder = str.Split(new char[]{'_'});
		Order order = new Order ();
		// An entry with no underscore returns null so that GetOrders skips it.
		if (subOrder.Length <= 1) {
			return null;
		}
		order.one = int.Parse (subOrder [0]);
		order.two = int.Parse (subOrder [1]);
		order.three = int.Parse (subOrder [2]);
		// The fourth field is optional, and -1 marks that it is absent.
		if(subOrder.Length == 4)
		{
			order.four = int.Parse (subOrder [3]);
		}
		else
		{
			order.four = -1;
		}
		return order;
	}

	/// <summary>
	/// Expects JSON with a numeric status and a data string. On status 1, each comma-separated
	/// entry type_a_b becomes the pair [a, b], and only type 1 entries are granted. For data
	/// 1_7_20,2_3_1, [7, 20] is granted and the second entry is parsed but ignored.
	/// </summary>
	public void giveUserReward(string backStr)
	{
		JsonData data = JsonMapper.ToObject (backStr);
		int status = (int)data ["status"];
		if (status == 1) {
			string str =data ["data"].ToString ();

			string[] vals = str.Split (new char[]{ ',' });
			foreach (string t in vals) {
				string[] str1 = t.Split (new char[]{ '_' });
				int[] ints = new int[]{ int.Parse (str1 [1]), int.Parse (str1 [2]) };
				if(str1 [0]=="1")
				{
					SetAddData (ints);
				}
			}

		}
	}

	/// <summary>
	/// Parses and grants in the same way as giveUserReward.
	/// </summary>
	public void addUserItem(string backStr){
		JsonData data = JsonMapper.ToObject (backStr);
		int status = (int)data ["status"];
		if (status == 1) {
			string str =data ["data"].ToString ();

			string[] vals = str.Split (new char[]{ ',' });
			foreach (string t in vals) {
				string[] str1 = t.Split (new char[]{ '_' });
				int[] ints = new int[]{ int.Parse (str1 [1]), int.Parse (str1 [2]) };
				if(str1 [0]=="1")
				{
					SetAddData (ints);

				}
			}

		}

	}

	/// <summary>
	/// Reads one type_a_b entry from the value key, with no status check, and calls SetAddData with
	/// isReduce set. For example, 1_7_5 becomes [7, -5].
	/// </summary>
	public void reduceUserItems(string backStr){
		JsonData data = JsonMapper.ToObject (backStr);
		string str =data ["value"].ToString ();
		string[] str1 = str.Split (new char[]{ '_' });
		int[] ints = new int[]{ int.Parse (str1 [1]), int.Parse (str1 [2])};
		if(str1 [0]=="1")
		{
			SetAddData (ints,true);
		}
	}

	/// <summary>
	/// Uses no reply data and only asks the start panel's mail view to refresh its unread tip.
	/// </summary>
	public void GetNeverReadMailNum()
	{
		UiMgr.self.startPanel.mail.SetUnReadMailTip ();
	}

	#endregion
	#region "初始化时，服务器传递下来的参数查看"

	/// <summary>
	/// The four banner keys are read without any check. Each optional key is read only after a
	/// substring test on the raw reply finds its name.
	/// </summary>
	public void getPacksListBack(string backStr)
	{
		if (string.IsNullOrEmpty (backStr)) {
			return;
		}
		JsonData data = JsonMapper.ToObject (backStr);
		JsonData packList = data ["param"];
		// Each banner flag is true only when its value prints exactly as 1.
		UiMgr.self.isShowBannerPlayer1 = (packList ["ShowBannerPlayer1"].ToString () == "1") ? true : false;
		UiMgr.self.isShowBannerPlayer2 = (packList ["ShowBannerPlayer2"].ToString () == "1") ? true : false;
		UiMgr.self.isShowBannerPet = (packList ["ShowBannerPet"].ToString () == "1") ? true : false;
		UiMgr.self.isShowBannerVIP0 = (packList ["ShowBannerVIP0"].ToString () == "1") ? true : false;

		if (backStr.Contains ("ShowGiftsbox")) {
			Debug.Log ("Contains the gift config!!");
			if(packList ["ShowGiftsbox"].ToString().Length != 0)
			{
				Debug.Log (("gift config is:" + packList ["ShowGiftsbox"].ToString ()));
				// Replaces the whole showGifts list instead of appending to it.
				showGifts = GetOrders (packList ["ShowGiftsbox"].ToString ());
				Debug.Log ("What is showGifts likes:" + showGifts.ToString());
			}
		}

		// Strict UI ends up true when ShowBtUI is absent or empty. Otherwise it follows the value,
		// and oppoSpecialHandle can then force it back to true.
		if (backStr.Contains ("ShowBtUI")) {
			if (packList ["ShowBtUI"].ToString () == null || packList ["ShowBtUI"].ToString () == string.Empty) {
				Debug.Log ("Null,Null,Null" + Data.isStrictUI.ToString());
				Data.isStrictUI = true;
			} else {
				Data.isStrictUI = (packList ["ShowBtUI"].ToString () == "1") ? true : false;
				Debug.Log ("has strictUI config!" + Data.isStrictUI.ToString ());
				oppoSpecialHandle ();
			}
		} else {
			Debug.Log ("has no server data now");
			Data.isStrictUI = true;
		}

		if (backStr.Contains ("DoubleGiftBox")) {
			if (packList ["DoubleGiftBox"].ToString ().Length != 0) {
				// Stored as the raw string; it is not parsed here.
				UiMgr.self.DoubleGiftStr = packList["DoubleGiftBox"].ToString();
			} 
		}

		if (backStr.Contains ("DeadGiftBox")) {
			if (packList ["DeadGiftBox"].ToString ().Length != 0) {
				// The raw string goes to DeadGiftBoxDataManager.GetArgs.
				DeadGiftBoxDataManager.Instances.GetArgs (packList ["DeadGiftBox"].ToString ());
			}
		}

		if (backStr.Contains ("SpecialGiftBox")) {
			if (packList ["SpecialGiftBox"].ToString ().Length != 0) {
				// Each entry giftId_panelId_maxShowTimes_probability becomes a giftDetail;
				// 2_1_3_50 is a hero gift on the wing panel, shown up to 3 times with probability
				// 50. The string is split again on each pass of the loop.
				for (int i = 0; i < packList ["SpecialGiftBox"].ToString ().Split (new char[]{ ',' }).Length; i++) {
					string[] detail = packList ["SpecialGiftBox"].ToString ().Split (new char[]{ ',' }) [i].Split (new char[]{ '_' });
					giftDetail aDetail = new giftDetail ();
					aDetail.giftId = int.Parse (detail [0]);
					aDetail.panelId = int.Parse (detail [1]);
					aDetail.maxShowTimes = int.Parse (detail [2]);
					aDetail.probability = int.Parse (detail [3]);
					allGiftBox.Add (aDetail);
				}
				// Runs once, after every entry of this reply has been added.
				setGiftBoxInfo ();
			}
		}

	}
	#endregion
	#region "兑换码回调函数"
	/// <summary>
	/// Sets strict UI to true for one channel id, overriding the server value. getChannelID queries
	/// the SDK only while its cached id is empty.
	/// </summary>
	public void oppoSpecialHandle()
	{
		if (AldeniaSDKMgr.self.getChannelID () == "1142") {
			Data.isStrictUI = true;
		}
	}

		/// <summary>
		/// For each record in allGiftBox, picks the UiMgr flag and Data fields by gift type and
		/// panel id. It sets the flag true and stores maxShowTimes and probability. Flags are only
		/// ever turned on here, and panel ids outside 0 to 3 are ignored. When two records have the
		/// same gift and panel, the later record's numbers win.
		/// </summary>
		public void setGiftBoxInfo()
		{
			for (int i = 0; i < allGiftBox.Count; i++) {
				giftDetail temp = allGiftBox [i];
				if (temp.giftId == (int)giftType.green) {
					switch (temp.panelId) {
					case (int)giftShowPanel.selectRolePanel:
						UiMgr.self.isShowGreenBagRole = true;
						Data.self.greenBagShowMaxTimesRole = temp.maxShowTimes;
						Data.self.greenBagRoleProbability = temp.probability;
						break;
					case (int)giftShowPanel.wingPanel:
						UiMgr.self.isShowGreenBagWing = true;
						Data.self.greenBagShowMaxTimesWing = temp.maxShowTimes;
						Data.self.greenBagWingProbability = temp.probability;
						break;
					case (int)giftShowPanel.petPanel:
						UiMgr.self.isShowGreenBagPet = true;
						Data.self.greenBagShowMaxTimesPet = temp.maxShowTimes;
						Data.self.greenBagPetProbability = temp.probability;
						break;
					case (int)giftShowPanel.chapterPanel:
						UiMgr.self.isShowGreenBagChapter = true;
						Data.self.greenBagShowMaxTimesChapter = temp.maxShowTimes;
						Data.self.greenBagChapterProbability = temp.probability;
						break;
					default:
						break;
					}
				}
				if (temp.giftId == (int)giftType.sale) {
					switch (temp.panelId) {
					case (int)giftShowPanel.selectRolePanel:
						UiMgr.self.isShowSaleBagRole = true;
						Data.self.saleBagShowMaxTimesRole = temp.maxShowTimes;
						Data.self.saleBagRoleProbability = temp.probability;
						break;
					case (int)giftShowPanel.wingPanel:
						UiMgr.self.isShowSaleBagWing = true;
						Data.self.saleBagShowMaxTimesWing = temp.maxShowTimes;
						Data.self.saleBagWingProbability = temp.probability;
						break;
					case (int)giftShowPanel.petPanel:
						UiMgr.self.isShowSaleBagPet = true;
						Data.self.saleBagShowMaxTimesPet = temp.maxShowTimes;
						Data.self.saleBagPetProbability = temp.probability;
						break;
					case (int)giftShowPanel.chapterPanel:
						UiMgr.self.isShowSaleBagChapter = true;
						Data.self.saleBagShowMaxTimesChapter = temp.maxShowTimes;
						Data.self.saleBagChapterProbability = temp.probability;
						break;
					}
				}
				if (temp.giftId == (int)giftType.hero) {
					switch (temp.panelId) {
					case (int)giftShowPanel.selectRolePanel:
						UiMgr.self.isShowHeroBagRole = true;
						Data.self.heroBagShowMaxTimesRole = temp.maxShowTimes;
						Data.self.heroBagRoleProbability = temp.probability;
						break;
					case (int)giftShowPanel.wingPanel:
						UiMgr.self.isShowHeroBagWing = true;
						Data.self.heroBagShowMaxTimesWing = temp.maxShowTimes;
						Data.self.heroBagWingProbability = temp.probability;
						break;
					case (int)giftShowPanel.petPanel:
						UiMgr.self.isShowHeroBagPet = true;
						Data.self.heroBagShowMaxTimesPet = temp.maxShowTimes;
						Data.self.heroBagPetProbability = temp.probability;
						break;
					case (int)giftShowPanel.chapterPanel:
						UiMgr.self.isShowHeroBagChapter = true;
						Data.self.heroBagShowMaxTimesChapter = temp.maxShowTimes;
						Data.self.heroBagChapterProbability = temp.probability;
						break;
					}
				}
			}
	}

	/// <summary>
	/// Expects status and a data array whose elements are type_a_b. Type 1 grants [a, b]. Type 3
	/// with a of -1 sets the saved passed chapter to 29 and calls SetCorrectDataWithChapterPass.
	/// Other entries are skipped. A tip is shown and the code-entry panel is hidden whether the
	/// status is 1 or not.
	/// </summary>
	public void getCdkeyBack(string backStr)
	{
		JsonData data = JsonMapper.ToObject(backStr );
		int status = (int)data ["status"];

		if (status == 1) {
			JsonData javaReturnData  = data ["data"];
			for (int i = 0; i < javaReturnData.Count; i++) {

				string str1 = javaReturnData [i].ToString();
				string[] str2 = str1.Split (new char[]{ '_' });
				if (str2[0]=="1") {

					int[] ints = new int[]{ int.Parse (str2 [1]), int.Parse (str2 [2]) };
					SetAddData (ints);
				} else if(str2[0]=="3"){

					if(str2[1]=="-1"){
						Data.self.savePassChapterI = 29;
						Data.self.SetCorrectDataWithChapterPass ();
					}
				}
			}
			UiMgr.self.tipPanel.SetTip ("兑换成功！");
		}else{
			UiMgr.self.tipPanel.SetTip ("兑换失败");
		}
		UiMgr.self.startPanel.CdKeyPanel.gameObject.SetActive (false);
	}
	#endregion

	#region "商品折扣回调函数"
	/// <summary>
	/// Starts a purchase for chargeId through Payment.SetBuy. The rewards in data are parsed,
	/// granted and logged only inside the delegate, so nothing is granted unless Payment invokes
	/// it.
	/// </summary>
	public void discount(string value)
	{
		JsonData jd = JsonMapper.ToObject (value);
		int chargeId=(int)jd ["chargeId"];
		Payment.self.SetBuy (chargeId, delegate { 
			string str = jd ["data"].ToString ();
			string[] vals = str.Split (new char[]{ ',' });
			foreach (string t in vals) {
				string[] str1 = t.Split (new char[]{ '_' });
				int[] ints = new int[]{ int.Parse (str1 [1]), int.Parse (str1 [2]) };
				if(str1 [0]=="1")
				{
					SetAddData (ints);
				}
			}
			ChargeLog aLog = new ChargeLog(chargeId);
			Logment.self.setCharge(aLog);

		});
	}
	#endregion
	/// <summary>
	/// nums holds the two numbers from a type_a_b entry. With isReduce, the second number is
	/// negated in place, which also changes the caller's array, before the achievement panel
	/// receives it.
	/// </summary>
	private void SetAddData(int[] nums, bool isReduce = false)
	{
		if (isReduce) {
			nums [1] *= -1;
		}
		UiMgr.self.achievePanel.ShowKeyAchieve (nums);
	}

	/// <summary>
	/// AldeniaSDKMgr.getAddRank passes this method's name as the callback; the reply is ignored.
	/// </summary>
	void getRankBack(string str)
	{
		
	}

	/// <summary>
	/// updateNickName passes this method's name as the callback; the reply is ignored.
	/// </summary>
	public void updateNameBack(string str)
	{ 

	}
}
