/*
 * Reports one-time progress steps to a web endpoint, tagged with app and device details. Awake
 * makes the instance persistent and starts reading config. On Android it also reads the package
 * version code and a device id, falling back to Unity's unique identifier. SendStep posts a step
 * only if PlayerPrefs holds no success mark for that step and version. The mark is written only
 * after a request without error, so failed sends are tried again on a later call.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;

public partial class StepLoggerManager :MonoBehaviour
{
	public bool printSendData=false;
	private static StepLoggerManager _instance;
	public string appId="-1";
	private string channelId="0";
	private string imei=string.Empty;
	private int version=0;
	private static object lockObj=new object();
	
	/// <summary>
	/// Creates a persistent object with this component when none exists in the scene, so the getter
	/// never returns null.
	/// </summary>
	public static StepLoggerManager Instance
	{
		get
		{
			if( _instance == null)
			{
				
				_instance = FindObjectOfType(typeof(StepLoggerManager)) as StepLoggerManager;
				if(_instance == null)
				{
					GameObject game=new GameObject("StepLoggerManager");
					DontDestroyOnLoad(game);
					_instance=game.AddComponent<StepLoggerManager>();
				}
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		_instance=this;
		DontDestroyOnLoad(gameObject);
		
		StartCoroutine(ReadConfig());
		
		// Any Java failure is caught and logged; version then stays 0 and the device id may stay
		// empty.
		try
		{
			if(Application.platform== RuntimePlatform.Android)
			{
				using (AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ){
					using(AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						AndroidJavaObject packageManager= curActivity.Call<AndroidJavaObject>("getPackageManager");
						
						if(packageManager!= null)
						{
							
							
							string packageName= curActivity.Call<string>("getPackageName");
							AndroidJavaObject ajo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
							version = ajo.Get<int>("versionCode");
						}
						
						AndroidJavaObject telephone= curActivity.Call<AndroidJavaObject>("getSystemService","phone");
						
						if(telephone!= null)
						{
							imei= telephone.Call<string>("getDeviceId" );
						}
						
						// Covers a null or empty id from the phone service.
						if(string.IsNullOrEmpty(imei))
						{
							imei=SystemInfo.deviceUniqueIdentifier;
						}
						
					}
					
					
					
				}
				
			}
		}
		catch(Exception e)
		{
			Debug.LogError("get versionCode error:"+e.Message);
		}
	}
	
	
	
	public void SendStep(int step)
	{
		if(!IsStepSend(step))
			StartCoroutine(Send(step));
	}
	
	
	IEnumerator Send(int step)
	{
		lock(lockObj)
		{
			WWWForm form=new WWWForm();
			form.AddField("versionCode",version);
			form.AddField("app_id",appId);
			form.AddField("channel_id",channelId);
			form.AddField("imei",imei);
			form.AddField("type", step);
			form.AddField("mobile",SystemInfo.deviceModel);
			form.AddField("ram",SystemInfo.systemMemorySize);
			
			WWW www=new WWW("http://steplog.example:8100/game/addInitLog",form);
			
			// The request runs across frames, and its outcome is checked once it completes.
			yield return www;
			
			if(string.IsNullOrEmpty(www.error))
			{
				SaveStepSaved(step);
				
				if(printSendData)
					Debug.LogError(step+"=>"+www.text);
			}
		}
	}


	void SaveStepSaved(int step){
		// The key joins step and version as text, so step 3 with version 12 gives
		// "Step_Logger_312", and a new version code makes every step send again.
		PlayerPrefs.SetInt("Step_Logger_"+step+version,1);
		PlayerPrefs.Save();
	}
	
	//检查是否已经发送过指定Step
	bool IsStepSend(int step){
		
		
		return  PlayerPrefs.GetInt("Step_Logger_"+step+version,0) ==1 ;
	}
	
	
	
}
