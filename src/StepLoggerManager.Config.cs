using System;
using System.Collections;
using System.IO;
using UnityEngine;

public partial class StepLoggerManager
{
	const string configFileName = "StepLoggerConfig.txt";

	/// <summary>
	/// Reads appId and channelId from the key=value settings file shipped beside the code. Lines
	/// starting with # are comments; a missing file or key keeps the value set above.
	/// </summary>
	IEnumerator ReadConfig ()
	{
		string path = Path.Combine (AppContext.BaseDirectory, configFileName);
		if (!File.Exists (path)) {
			Debug.Log ("StepLogger config not found: " + path);
			yield break;
		}
		foreach (string line in File.ReadAllLines (path)) {
			string tempLine = line.Trim ();
			int i = tempLine.IndexOf ('=');
			if (tempLine.StartsWith ("#") || i <= 0) {
				continue;
			}
			string key = tempLine.Substring (0, i).Trim ();
			string value = tempLine.Substring (i + 1).Trim ();
			if (key == "appId") {
				appId = value;
			} else if (key == "channelId") {
				channelId = value;
			}
		}
		yield break;
	}
}
