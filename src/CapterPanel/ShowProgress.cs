/*
 * Shows the progress of a game data download on a button, and lets the player retry after a
 * failure or dismiss the view after success. DataUpdate checks network reachability and starts the
 * download, asking for confirmation when on carrier data. Update writes the percentage and keeps
 * calling CheckState until the download reports fail or success; at that point the button becomes
 * clickable and reDownload handles the click. The capter panel's isProgressShow flag is set when a
 * download starts and cleared on dismissal.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CapterPanel
{
	public class ShowProgress : MonoBehaviour
	{
		public Button Progress;
		public Text ProgressText;
		private bool IsFirstShow;
		IsDownload state;

		void Awake ()
		{
			Progress.GetComponent<Button> ().onClick.AddListener (reDownload);
		}

		// Use this for initialization
		void Start ()
		{			
		
		}

		void OnEnable ()
		{
			state = IsDownload.unDownload;//防止关掉界面会隐藏下载进度条，但isProgressShow还保持true
			IsFirstShow = true;
			Progress.GetComponentInChildren<DoRotate> ().enabled = true;
		}

		void OnDisable ()
		{
			// The flag is cleared only when the last CheckState saw a state other than unDownload.
			if (state != IsDownload.unDownload) {
				UiMgr.self.capterPanel.isProgressShow = false;
			}
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (Data.self.updateGame.downloadWWW != null) {
				// progress is a fraction from 0 to 1. For example 0.456 becomes 45.6, truncates to
				// 45 and is shown as 45%.
				ProgressText.text = ((int)(Data.self.updateGame.downloadWWW.progress * 100)).ToString () + "%";
			}
			
			if (IsFirstShow) {
				CheckState ();
			}
		}

		public void DataUpdate ()
		{
			// The panel is hidden first, so it only reappears on a path that actually starts the
			// download.
			gameObject.SetActive (false);
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				UiMgr.self.tipPanel.SetTip ("当前没有连接网络，请连接网络后重试！");
				gameObject.SetActive (false);
			} else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
				UiMgr.self.secondSurePanel.gameObject.SetActive (true);
				SecondSure.self.setDownloadByCarrierDataNetwork ("当前正在使用数据流量，是否继续下载？", delegate() {
                    UiMgr.self.capterPanel.isProgressShow = true;
					// The button stays disabled during the download. CheckState re-enables it once
					// the download fails or succeeds.
					Progress.enabled = false;
					gameObject.SetActive (true);
					Data.self.updateGame.SetDataUpdate ();
				}, delegate() {
					gameObject.SetActive (false);
				});
			} else {
				UiMgr.self.capterPanel.isProgressShow = true;
				gameObject.SetActive (true);
				
				Progress.enabled = false;
				Data.self.updateGame.SetDataUpdate ();
			}
		}

		public void reDownload ()
		{
            if (Data.self.updateGame.isDownload == IsDownload.fail)
            {
				UiMgr.self.tipMessage.showDownLoadTips ("游戏下载失败，是否重新下载?", delegate() {
					gameObject.SetActive (false);
					DataUpdate ();
				}, delegate() {
					gameObject.SetActive (false);
				}, delegate() {
					gameObject.SetActive (false);
				});
			}else if(Data.self.updateGame.isDownload == IsDownload.success){
				gameObject.SetActive (false);
			}

			UiMgr.self.capterPanel.isProgressShow = false;
		}

		public void CheckState ()
		{			
			state = Data.self.updateGame.isDownload;
			
			if (state != IsDownload.unDownload) {
				Progress.GetComponentInChildren<DoRotate> ().enabled = false;
			}
			
			// Fail and success both make the button clickable and clear IsFirstShow, which stops
			// Update from polling. Other states keep polling.
			switch (state) {
				//下载失败
				case IsDownload.fail:
					ProgressText.text = "下载\n失败";
					Progress.enabled = true;
					IsFirstShow = false;
					break;
				//下载成功
				case IsDownload.success:
					ProgressText.text = "下载\n成功";
					Progress.enabled = true;
					IsFirstShow = false;
					break;

			}
		}
	}
}
