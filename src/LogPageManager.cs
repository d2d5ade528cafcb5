/*
 * Keeps a stack of visible page ids and a count of how often each id was shown. On Android it
 * passes the topmost id to a payment class whenever the top changes. Pages push and pop themselves
 * through Add and Remove. Flush, which also runs when the app pauses, joins the counts into one
 * JSON log entry, hands it to the Android log class and clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using MiniJSON;
using System.Security.Cryptography;

public class LogPageManager : MonoBehaviour {
	private static LogPageManager _instance;

	
	/// <summary>
	/// 当前处于页面栈顶的页面ID
	/// </summary>
	private int _curTopPage = -1;
	private int curTopPage
	{
		get{return _curTopPage;}
		// Every assignment, even of the same id, repeats the native call on Android; on other
		// platforms only the field changes.
		set{
			_curTopPage=value;
			if(Application.platform == RuntimePlatform.Android)
			{
				if(mPayCls==null)
				{
					mPayCls=new AndroidJavaClass("com.joym.PaymentSdkV2.PaymentJoy");
				}

				SetMapId();
			}


		}

	}

	private void SetMapId()
	{
		if(mPayCls==null)
			return;
		
		mPayCls.CallStatic("setMapid", _curTopPage);
	}
	/// <summary>
	/// 记录界面展示的栈,存储FrameX界面编号
	/// </summary>
	private List<int> pages = new List<int>();

	/// <summary>
	/// 缓存Log日志,key:FrameX,value:展示次数
	/// </summary>
	private Dictionary<int, int> caching = new Dictionary<int, int>();

	/// <summary>
	/// 当前页面
	/// </summary>
	public int TopPageId{get{return curTopPage;}}
	
	AndroidJavaClass mPayCls,mLogCls;
	
	/// <summary>
	/// Falls back to searching the scene when Awake has not run yet, and can still return null.
	/// </summary>
	public static LogPageManager Instance
	{
		get
		{
			if( _instance == null)
			{
				_instance = FindObjectOfType(typeof(LogPageManager)) as LogPageManager;
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_instance=this;
	}
	
		
	public void Add(int pageId)
	{
		lock(pages)
		{
			if(!caching.ContainsKey(pageId))
			{
				caching[pageId]=0;
			}
			
			caching[pageId]++;
			
			pages.Add(pageId);
			
			curTopPage=pageId;
		}
		
	}
	

	public void Remove(int pageId)
	{
		lock(pages)
		{
			// Removes the first matching id, so an id shown twice leaves one copy; the new top is
			// the last entry, or 0 when the stack is empty.
			pages.Remove(pageId);
			
			if(pages.Count >0)
			{
				curTopPage=pages[pages.Count-1];
			}
			else
			{
				curTopPage=0;
			}
		}
	}
	

	public void Flush()
	{
		SendPageShownLog();
	}
	
	private void SendPageShownLog()
	{
		// With no network the counts are kept for the next flush.
		if(Application.internetReachability== NetworkReachability.NotReachable)
			return;
		
		
		lock(pages)
		{
			if(mLogCls==null)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					mLogCls=new AndroidJavaClass("com.joym.gamecenter.sdk.offline.api.LogAPI");
				}
				
			}
			
			int logid=10;
			// Returning on an empty cache also keeps the trailing-comma trim below from running on
			// an empty string.
			if(caching==null || caching.Count == 0) return;
			
			Dictionary<string,object> dic=new Dictionary<string, object>();
			
			var enumerator=caching.Keys.GetEnumerator();
			
			string data=string.Empty;
			while(enumerator.MoveNext())
			{
				data+=(enumerator.Current+"_"+caching[enumerator.Current]+",");
			}
			
			// Drops the trailing comma, so counts {3: 2, 7: 1} become "3_2,7_1" in the
			// dictionary's enumeration order.
			data=data.Substring(0,data.Length-1);
			
			
			dic["logid"]=logid;
			dic["data"]=data;
			
			string jsonstr=MiniJSON.Json.Serialize(dic);
			
			if(mLogCls != null)
			{
				Debug.Log("界面展示日志:"+jsonstr);
				
				mLogCls.CallStatic("sendPageLogT",logid,jsonstr,string.Empty);
			}
			
			// Counts are cleared even when no log class exists, as on non-Android platforms, so
			// there they are discarded.
			caching.Clear();
		}
	}
	
	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			Flush();
		}
	}
}
