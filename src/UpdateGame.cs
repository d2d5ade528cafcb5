/*
 * Downloads an update bundle and records the outcome in isDownload, which resets to unDownload on
 * every enable. GetIsNeedDataUpdate is true only on WWW builds, from minNeedUpdateChapterI upward,
 * while the saved version is below willUpdateVersion. SetDataUpdate runs StartUpdate, which
 * fetches UpdateAddress through the cache keyed by willUpdateVersion and, on success, stores that
 * version and saves. Update aborts the download on error. Each ending disposes and clears the WWW
 * and deactivates the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Debug = UnityEngine.Debug;
using UnityEngine;

public enum IsDownload
{
    success,//成功
    fail,//失败
    unDownload,//初始化，未下载过
}

public class UpdateGame : MonoBehaviour
{
    [NonSerialized] public IsDownload isDownload;
    public WWW downloadWWW;

    void OnEnable()
    {
        isDownload = IsDownload.unDownload;
    }

    void Update()
    {
        if (downloadWWW != null)
        {
            if (downloadWWW.error != null)
            {
                downloadWWW.Dispose();
                downloadWWW = null;
                gameObject.SetActive(false);
                isDownload = IsDownload.fail;
            }
        }
    }

    public bool GetIsNeedDataUpdate(int chapterI)
    {
        return Data.self.build.isWWW
               && chapterI >= Data.self.minNeedUpdateChapterI
               && Data.self.saveUpdateVersion < Data.self.willUpdateVersion;
    }

    /// <summary>
    /// 开始更新包。
    /// </summary>
    public void SetDataUpdate()
    {
        if (downloadWWW == null)
        {
            // The object is activated first because a coroutine cannot start on an inactive
            // object; deactivating it later stops the coroutine.
            gameObject.SetActive(true);
            StartCoroutine(StartUpdate());
        }
        else
        {
            UiMgr.self.tipPanel.SetTip("更新包正在下载中......");
        }
    }

    IEnumerator StartUpdate()
    {
        downloadWWW = WWW.LoadFromCacheOrDownload(Data.self.UpdateAddress, Data.self.willUpdateVersion);
        yield return downloadWWW;

        if (downloadWWW.error == null)
        {
            //         存储更新状态
            Data.self.saveUpdateVersion = Data.self.willUpdateVersion;
            isDownload = IsDownload.success;
            Data.self.SetSaveData();
        }
        else
        {
            isDownload = IsDownload.fail;
        }

        downloadWWW.Dispose();
        downloadWWW = null;
        gameObject.SetActive(false);
    }
}
