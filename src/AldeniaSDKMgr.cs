/*
 * Wraps a static Java SDK class on Android and exposes it through the static self field. Awake
 * keeps the object across scene loads and runs Initialize, which binds the class and passes it the
 * current activity and appId. On other platforms mJavaClass stays null, so most wrappers do
 * nothing or return a placeholder. Start requests the pack list, naming getPacksListBack in
 * AldeniaSDKCallback as the callback. It then decides whether the channel counts as mobile.
 */
using UnityEngine;


public class AldeniaSDKMgr : MonoBehaviour
{
	public static AldeniaSDKMgr self;

	/// <summary>
	/// Passed to initAPIT; the inspector can set it, and it defaults to 0.
	/// </summary>
	public int appId = 0;

	AndroidJavaClass mJavaClass;
	/// <summary>
	/// Inspector list of channel ids that JudgeChannel treats as mobile.
	/// </summary>
	[SerializeField]
	string[] ChannelIDs;
	/// <summary>
	/// Cached once getChannelID gets a non-empty reply; empty means the id is not yet known.
	/// </summary>
	[System.NonSerialized]
	public string channelId = string.Empty;
	public AndroidJavaClass MJavaClass
    {
        get { return mJavaClass;}
    }

	void Awake()
	{
		self = this;
		DontDestroyOnLoad(gameObject);
		// Runs in Awake so the class is bound before Start calls getPacksList and JudgeChannel.
		self.Initialize ();
	}

	void Start()
	{
		getPacksList ();
		UiMgr.self.isMobile = JudgeChannel ();
	}
	public AndroidJavaClass getCls()
	{
		return mJavaClass;
	}
    #region "SDK 初始化相关函数"

	public void Initialize()
	{
		#region filter
        //non android platform filter
        if (Application.platform != RuntimePlatform.Android)
            return;
        #endregion
		Debug.Log ("Aldeniamanager Initialize");
		mJavaClass = new AndroidJavaClass ("com.dorteza.gamecenter.sdk.offline.api.SdkAPI");
		if(mJavaClass != null) 
		{
			Debug.Log ("Have Have Have!!!");
		}
		// The activity references are disposed after the call, and only the static class handle is
		// kept.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("initAPIT",jo, appId, string.Empty);
			}
		}
	}


	public string getNickName()
	{
		if (mJavaClass != null) {
			string str = mJavaClass.CallStatic<string> ("getNickNameT");
			// Returns a label made of a fixed prefix and the SDK nickname, or stars when there is
			// no SDK.
			return "玩家昵称：" + str;
		}
		return "玩家昵称：******";

	}

	public string getChannelID()
	{
		// The SDK is queried only while the cache is empty, so an empty reply is asked for again
		// on the next call.
		if (string.IsNullOrEmpty (channelId)) {
			if (mJavaClass != null) {
				channelId = mJavaClass.CallStatic<string> ("getChannelId");
			}
		}
		return channelId;
	}

	/// <summary>
	/// True only for a non-empty id found in ChannelIDs; 9999999 is rejected even if it is listed.
	/// </summary>
	bool JudgeChannel()
	{	
		channelId = getChannelID ();
		if (string.IsNullOrEmpty (channelId)) {
			return false;
		}
		if (channelId == "9999999") {
			return false;
		}
		for (int i = 0; i < ChannelIDs.Length; i++) {
			if (channelId == ChannelIDs [i]) {
				return true;
			}
		}
		return false;
	}

	public string GetUserId()
	{
		if (mJavaClass != null) {
            return mJavaClass.CallStatic<string>("getUid");
		}
		return "******";
	}
	#endregion

	#region "表的相关操作接口"
	public void updateNickName(string nickName)
    {
		if (mJavaClass != null) {
			mJavaClass.CallStatic ("updateNickNameT", nickName, "updateNameBack");
		}
    }

    public void getCdKey(string cdkey)    {
		if (mJavaClass != null) {
			mJavaClass.CallStatic ("getCDKeyT", cdkey, "getCdkeyBack");
		} else {
			// No callback will close the code-entry panel, so it is closed here.
			UiMgr.self.startPanel.CdKeyPanel.gameObject.SetActive (false);
		}
    }

    public void getPacksList()    {
		if (mJavaClass != null) {
			mJavaClass.CallStatic ("getPacksListT", "getPacksListBack");
		}
    }

    public void getAddRank(string type)    {
		if (mJavaClass != null) {
			mJavaClass.CallStatic ("getAddRankT", type, "getRankBack");
		}
    }

    /// <summary>
    /// uploadRankDataT is called after the score fields are set, so it uploads the values set here.
    /// </summary>
    public void setGameData(int score, int time, int distance, int deadRoadName, int otherScore, int baseScore)    {
		if (mJavaClass != null) {
            mJavaClass.CallStatic("setGameScore", score);
            mJavaClass.CallStatic("setGameTime", time);
            mJavaClass.CallStatic("setGameDistance", distance);
            mJavaClass.CallStatic("setGameDeadRoadName", deadRoadName);
            mJavaClass.CallStatic("setGameOtherScore", otherScore);
            mJavaClass.CallStatic("setGameBaseScore", baseScore);
			mJavaClass.CallStatic ("uploadRankDataT", string.Empty);
		}
    }
	#endregion

	#region "强制活动UI"
	public void setActivityUI(int score, int dayCharge, int totalPrice, int level, string prop)    {
		if (mJavaClass != null) {
            mJavaClass.CallStatic("setPlayerScore", score);
            mJavaClass.CallStatic("setPlayerDayCharge", dayCharge);
            mJavaClass.CallStatic("setPlayerTotalPrice", totalPrice);
            mJavaClass.CallStatic("setPlayerLevel", level);
            mJavaClass.CallStatic("setPlayerDropCount", prop);
		}
    }

    public void getAcyivityUI(){
		if (mJavaClass != null) {
			mJavaClass.CallStatic ("getAdPage");
		}
    }

    public void showActivityPanel(int uiPos)    {
		if (mJavaClass != null) {
			mJavaClass.CallStatic ("showInitAdByPositionT", uiPos);
		}
    }

	/// <summary>
	/// Matches setActivityUI, except that SetPlayerDropCount builds the drop count from the saved
	/// shield count.
	/// </summary>
	public void SetRefreshData(int score, int dayCharge, int totalPrice, int level)	{
		if (mJavaClass != null) {
			
            mJavaClass.CallStatic("setPlayerScore", score);
            mJavaClass.CallStatic("setPlayerDayCharge", dayCharge);
            mJavaClass.CallStatic("setPlayerTotalPrice", totalPrice);
            mJavaClass.CallStatic("setPlayerLevel", level);
			SetPlayerDropCount ();
		}
	}

	public void SetShowMail()
	{
		if (mJavaClass != null) 
		{
			mJavaClass.CallStatic ("getMailPage");
		}
	}

	public void SetShowActivityPage()
	{
		if (mJavaClass != null) {
			// A false result from getActivityPage shows a tip instead.
			if(!mJavaClass.CallStatic<bool>("getActivityPage"))
			{
				UiMgr.self.tipPanel.SetTip ("活动中心没有数据");
			}
		}
	}

	public void	SetPlayerDropCount()
	{
		if (mJavaClass != null) {
			// Builds the drop count as 3_ followed by the shield count, so four shields send 3_4.
			mJavaClass.CallStatic("setPlayerDropCount" ,"3_"+Data.self.saveShieldNum.ToString());

		}	
	}

	public int GetUnReadMailNum()
	{
		if (mJavaClass != null) 
		{
			return mJavaClass.CallStatic<int>("getNeverReadMailNum");
		}
		// -1 means the SDK is not bound.
		return -1;
	}
	#endregion
}
