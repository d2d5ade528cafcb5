/*
 * Forwards game log records to an Android Java log API through static calls. Awake stores the
 * singleton and, only on Android, creates the Java class handle. Each set method follows one
 * pattern: initLogT with the record type, one setter per field, then sendLogT with the same type
 * and an empty string. On other platforms every method does nothing.
 */
using UnityEngine;
using LitJson;
using System.Security.Cryptography;

public class Logment : MonoBehaviour {
	
	private AndroidJavaClass mJavaClass;
	
	public static Logment self;	

	void Awake()
	{
		self = this;
		// Must run before any set method, since those use mJavaClass without checking it.
		self.Initialize();
	}



	public void Initialize(){
		if (Application.platform == RuntimePlatform.Android) {
			mJavaClass = new AndroidJavaClass ("com.joym.gamecenter.sdk.offline.api.LogAPI");
		
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			}
		}
	}
	public void setDeathLog (DeathLog deathlog){
		if(Application.platform == RuntimePlatform.Android){
			// The Java setter names do not always match the fields: capterLevel goes to the
			// road-name setter, hard to the path setter and heroProperty to the hero id setter.
			mJavaClass.CallStatic ("initLogT", (int)LogParam.DEATH_TYPE);//1表示死亡log
			mJavaClass.CallStatic ("setDeathScore", deathlog.score);
			mJavaClass.CallStatic ("setDeathDistance", deathlog.distance);
			mJavaClass.CallStatic ("setDeathRoadName", deathlog.capterLevel);
			mJavaClass.CallStatic ("setDeathRevieveCount", deathlog.reviveCnt);
			mJavaClass.CallStatic ("setDeathItemCosts", deathlog.itemConsume);
			mJavaClass.CallStatic ("setDeathDiamondNum", deathlog.diamond);
			mJavaClass.CallStatic ("setDeathResult", deathlog.result);
			mJavaClass.CallStatic ("setDeathItems", deathlog.itemHave);
			mJavaClass.CallStatic ("setDeathGameStar", deathlog.achieveStar);
			mJavaClass.CallStatic ("setDeathCoinCollection", deathlog.coinGet);
			mJavaClass.CallStatic ("setDeathGameTime", deathlog.capterTime);
			mJavaClass.CallStatic ("setDeathPath", deathlog.hard);
			mJavaClass.CallStatic ("setDeathHeroId", deathlog.heroProperty);
			mJavaClass.CallStatic ("sendLogT", (int)LogParam.DEATH_TYPE, "");
		}
	}

	public void setConsumeLog (ConsumeLog consumelog){
		if (Application.platform == RuntimePlatform.Android) {
			mJavaClass.CallStatic ("initLogT", (int)LogParam.CONSUME_TYPE);
			mJavaClass.CallStatic ("setConsumeItemId", consumelog.itemID);
			// Here the current chapter goes to the distance setter, the encoded consumeItem string
			// to the hero id setter, and uiPos to the path setter.
			mJavaClass.CallStatic ("setConsumeDistance", consumelog.capterLevel);
			mJavaClass.CallStatic ("setConsumeMaxLevel", consumelog.capterMaxLevel);
			mJavaClass.CallStatic ("setConsumeCardNum", consumelog.ConsumeCardNum);
			mJavaClass.CallStatic ("setConsumeDiamondNum", consumelog.consumeDiamond);
			mJavaClass.CallStatic ("setConsumeHeroId", consumelog.consumeItem);
			mJavaClass.CallStatic ("setConsumePath", consumelog.uiPos);
			mJavaClass.CallStatic ("sendLogT", (int)LogParam.CONSUME_TYPE, "");
		}
	}

	public void setCharge(ChargeLog chargelog){
		if (Application.platform == RuntimePlatform.Android) {
			mJavaClass.CallStatic ("initLogT", (int)LogParam.CHARGE_TYPE);
			// chargeCnt is the float price read from the table by ChargeLog.
			mJavaClass.CallStatic ("setChargeMoney", chargelog.chargeCnt);
			mJavaClass.CallStatic ("setChargeId", chargelog.sdkId);
			mJavaClass.CallStatic ("setChargeLevel", chargelog.capterLevel);
			mJavaClass.CallStatic ("setChargeMaxLevel", chargelog.capterMaxLevel);
			mJavaClass.CallStatic ("setChargeHeroId", chargelog.consumeItem);
			mJavaClass.CallStatic ("setChargePath", chargelog.uiPos);
			mJavaClass.CallStatic ("sendLogT", (int)LogParam.CHARGE_TYPE, "");
		}
	}
	public void setPageGoto(PageLog pageLog){
		if (Application.platform == RuntimePlatform.Android) {
			mJavaClass.CallStatic ("initLogT", (int)LogParam.PAGE_TYPE);
			// type is passed as given and is not forced to PAGE_TYPE.
			mJavaClass.CallStatic ("setPageType", pageLog.type);
			mJavaClass.CallStatic("setPageFrom" ,pageLog.OriPage);
			mJavaClass.CallStatic("setPageTo", pageLog.GoalPage);
			mJavaClass.CallStatic("setPageRemark", pageLog.remark);
			mJavaClass.CallStatic ("sendLogT", (int)LogParam.PAGE_TYPE, "");
		}
	}
	/// <summary>
	/// Log参数类型
	/// </summary>
	public enum LogParam{
		/// <summary>
		/// These numbers go to initLogT and sendLogT to select the record kind, so changing them
		/// changes what the Java side receives.
		/// </summary>
		DEATH_TYPE = 1,
		CONSUME_TYPE = 2,
		CHARGE_TYPE = 3,
		OUTPUT_TYPE = 5,
		SNAP_TYPE = 6,
		CLICK_TYPE = 7,
		PAGE_TYPE = 8,
	}
}
