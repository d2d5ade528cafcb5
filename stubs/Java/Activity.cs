// Stand-in for the game's Android activity (UnityPlayer.currentActivity) and the package and phone services it hands out.
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Java
{
	public class Activity
	{
		readonly PackageManager packageManager = new PackageManager();
		readonly TelephonyManager telephony = new TelephonyManager();

		public void runOnUiThread(AndroidJavaRunnable runnable)
		{
			runnable();
		}

		public PackageManager getPackageManager()
		{
			return packageManager;
		}

		public string getPackageName()
		{
			return (string)Callbacks.Channel()["packageName"];
		}

		public object getSystemService(string name)
		{
			return name == "phone" ? telephony : null;
		}
	}

	public class PackageManager
	{
		public PackageInfo getPackageInfo(string packageName, int flags)
		{
			JsonNode channel = Callbacks.Channel();
			PackageInfo info = new PackageInfo();
			info.packageName = packageName;
			info.versionCode = (int)channel["versionCode"];
			// These bytes come from the package name, not from the app's signing certificate that
			// Android returns.
			info.signatures = new[] { new Signature(Encoding.UTF8.GetBytes("stand-in signing certificate of " + packageName)) };
			return info;
		}
	}

	public class PackageInfo
	{
		public string packageName;
		public int versionCode;
		public Signature[] signatures;
	}

	public class Signature
	{
		readonly byte[] bytes;

		public Signature(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public byte[] toByteArray()
		{
			return (byte[])bytes.Clone();
		}
	}

	public class TelephonyManager
	{
		public string getDeviceId()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
}
