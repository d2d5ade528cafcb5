/*
 * Fetches a list of allowed signing-certificate serials and a switch flag from a server. It caches
 * both encrypted in PlayerPrefs under keys suffixed with the device id, and reads that cache back
 * when the request fails. When the switch is on under Android, the serial of the app's first
 * signing certificate is checked against the list. An unknown serial quits the app after ten
 * seconds. A serial equal to the list's last entry shows a toast after three seconds.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckLUG : MonoBehaviour
{
	public static CheckLUG instance;

	/// <summary>
	/// Built-in serial list, replaced by whatever Load obtains.
	/// </summary>
	[NonSerialized, HideInInspector]
	private List<string> validates = new List<string>
	{
		"426314904",
		"97513475",
		"1343502016",
		"1464708686",
		"1040247072",
		"1402886973",
		"1651380558",
		"1112134806",
		"381131819",
		"189470348",
		"84068987199865353540760861224935820692",
		"15241622537524465824",
		"1184177049"
	};

	private AndroidJavaObject mToast;

	private AndroidJavaObject mAct;

	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		CheckLUG.instance = this;
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass mToastCls = new AndroidJavaClass("android.widget.Toast");
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			this.mAct = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			// Toast.makeText must run on the Android UI thread. One empty long-duration toast is
			// created here and reused by ShowToast.
			AndroidJavaRunnable obj = delegate
			{
				this.mToast = mToastCls.CallStatic<AndroidJavaObject>("makeText", new object[]
				{
					this.mAct,
					string.Empty,
					1
				});
			};
			this.mAct.Call("runOnUiThread", new object[]
			{
				obj
			});
		}
		this.ReadAllData();
	}

	private void ReadAllData()
	{
		base.StartCoroutine(this.Load());
	}

	private IEnumerator Load()
	{
		WWWForm form = new WWWForm();
		try
		{
			// Each field is added in its own try so one failing source does not stop the others.
			form.AddField("channelId", AldeniaSDKMgr.self.channelId);
		}
		catch
		{
		}
		try
		{
			form.AddField("appId", AldeniaSDKMgr.self.appId);
		}
		catch
		{
		}
		try
		{
			form.AddField("deviceId", SystemInfo.deviceName);
		}
		catch
		{
		}
		WWW www = new WWW("http://users.example:8100/game/getLogParam", form);
		yield return www;
		string log = string.Empty;
		bool switchBool = false;
		try
		{
			if (www != null && string.IsNullOrEmpty(www.error))
			{
				log = www.text;
				Dictionary<string, object> sss = Json.Deserialize(log) as Dictionary<string, object>;
				if (sss.ContainsKey("LogParam"))
				{
					List<object> l = (List<object>)sss["LogParam"];
					log = string.Empty;
					foreach (var v in l)
					{
						log = log + v + ",";
					}
					// The cache value is "random_val_" plus a three-digit number (Range 100–998)
					// plus the list. The fallback read strips that prefix and exactly three
					// characters.
					PlayerPrefs.SetString("_l_s_k" + SystemInfo.deviceUniqueIdentifier.ToString(), Common.Encrypt("random_val_" + UnityEngine.Random.Range(100, 999) + log, "ls_k_va_"));
				}
				if (sss.ContainsKey("LogParam_switch"))
				{
					// The switch uses a two-digit number (Range 10–98), matched by Substring(2) on
					// reading.
					PlayerPrefs.SetString("_l_s_l" + SystemInfo.deviceUniqueIdentifier.ToString(), Common.Encrypt("random_val_lo_" + UnityEngine.Random.Range(10, 99) + sss["LogParam_switch"], "ls_k_vl_"));
					switchBool = (int.Parse(sss["LogParam_switch"].ToString()) == 1);
				}
			}
			else
			{
				try
				{
					log = PlayerPrefs.GetString("_l_s_k" + SystemInfo.deviceUniqueIdentifier.ToString());
					log = Common.Decrypt(log, string.Empty);
					log = log.Substring("random_val_".Length);
					log = log.Substring(3);
				}
				catch
				{
					log = string.Empty;
				}
				try
				{
					string swStr = PlayerPrefs.GetString("_l_s_l" + SystemInfo.deviceUniqueIdentifier.ToString());
					swStr = Common.Decrypt(swStr, string.Empty);
					swStr = swStr.Substring("random_val_lo_".Length);
					swStr = swStr.Substring(2);
					switchBool = (int.Parse(swStr) == 1);
				}
				catch
				{
					switchBool = PlayerPrefs.HasKey("_l_s_l");
				}
			}
			// A trailing comma leaves an empty last piece, which is skipped. For example, "a,b,"
			// yields a and b.
			string[] strs = log.Split(new char[]
			{
				','
			});
			if (strs != null)
			{
				this.validates.Clear();
				string[] array = strs;
				for (int i = 0; i < array.Length; i++)
				{
					string sso = array[i];
					if (!string.IsNullOrEmpty(sso))
					{
						this.validates.Add(sso);
					}
				}
			}
		}
		catch
		{
			// Any failure, such as a non-object JSON reply leaving sss null, empties the list.
			this.validates = new List<string>();
		}
		finally
		{
			// The finally block appends this serial last every time. This is the entry
			// parseSignature compares with validates[Count - 1].
			this.validates.Add("1184177049");
		}
		if (Application.platform == RuntimePlatform.Android && switchBool)
		{
			this.getSingInfo();
		}
		yield return 1;
		yield break;
	}

	public void getSingInfo()
	{
		try
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager", new object[0]);
			string packageName = jo.Call<string>("getPackageName", new object[0]);
			// 64 is Android's PackageManager.GET_SIGNATURES flag, required for
			// packageInfo.signatures to be filled.
			int GET_SIGNATURES = 64;
			AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", new object[]
			{
				packageName,
				GET_SIGNATURES
			});
			AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
			AndroidJavaObject signature = signatures[0];
			this.parseSignature(signature.Call<byte[]>("toByteArray", new object[0]));
		}
		catch (Exception)
		{
		}
	}

	public void parseSignature(byte[] signature)
	{
		try
		{
			AndroidJavaClass certificateFactoryClass = new AndroidJavaClass("java.security.cert.CertificateFactory");
			AndroidJavaObject certificateFactory = certificateFactoryClass.CallStatic<AndroidJavaObject>("getInstance", new object[]
			{
				"X.509"
			});
			AndroidJavaObject byteArrayInputStream = new AndroidJavaObject("java.io.ByteArrayInputStream", new object[]
			{
				signature
			});
			AndroidJavaObject x509Cert = certificateFactory.Call<AndroidJavaObject>("generateCertificate", new object[]
			{
				byteArrayInputStream
			});
			// The serial number's decimal string is what gets matched against the list.
			string pubKeyString = x509Cert.Call<AndroidJavaObject>("getPublicKey", new object[0]).Call<string>("toString", new object[0]);
			string sigNumber = x509Cert.Call<AndroidJavaObject>("getSerialNumber", new object[0]).Call<string>("toString", new object[0]);
			if (!this.validates.Contains(sigNumber))
			{
				base.StartCoroutine(this.ShowTips());
			}
			else if (sigNumber == this.validates[this.validates.Count - 1])
			{
				base.StartCoroutine(this.WaitToShowTips(3f, "你当前使用的是测试游戏包"));
			}
		}
		catch (Exception)
		{
		}
	}

	private IEnumerator ShowTips()
	{
		int time = 10;
		// The countdown is a ten-second wait; the loop always ends with time at zero, so the app
		// then quits.
		while (time > 0)
		{
			time--;
			yield return new WaitForSeconds(1f);
		}
		if (time <= 0)
		{
			Application.Quit();
		}
		yield break;
	}

	private IEnumerator WaitToShowTips(float waitTime, string tip)
	{
		yield return new WaitForSeconds(waitTime);
		this.ShowToast(tip);
		yield return new WaitForSeconds(1f);
		yield break;
	}

	private void ShowToast(string text)
	{
		// This does nothing when no toast was created, as off Android.
		if (this.mToast != null)
		{
			AndroidJavaRunnable obj = delegate
			{
				this.mToast.Call("setText", new object[]
				{
					text
				});
				this.mToast.Call("show", new object[0]);
			};
			this.mAct.Call("runOnUiThread", new object[]
			{
				obj
			});
		}
	}
}
