/*
 * Reports its page id to LogPageManager while enabled, adding it on enable and removing it on
 * disable, so the manager's stack follows the visible pages.
 */
using UnityEngine;

/// <summary>
/// 记录界面展示的页面ID,由于一个界面可能存在多份实例,需要在对应界面预制体上挂上本脚本
/// </summary>
public class LogPage : MonoBehaviour {
	/// <summary>
	/// 记录界面编号,需手工指定
	/// </summary>
	public int pageId;
	public string CN_Name=string.Empty;
	
	public void OnEnable() {
		if (pageId <= 0) {
			Debug.LogError(name+" 的界面ID设置为非正数，请检查预制体脚本设置");
			return;
		}

		LogPageManager.Instance.Add(pageId);
	}
	
	public void OnDisable() {
		if (pageId <= 0) 
		{
			return;
		}

		// Skips removal in the editor when the manager can no longer be found.
		if(Application.isEditor && LogPageManager.Instance==null)
		{

			return;
		}

		LogPageManager.Instance.Remove(pageId);
	}

}
