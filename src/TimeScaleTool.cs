using UnityEngine;

/// <summary>
/// Pauses are counted: each SetPause(true) needs its SetPause(false) before time runs again, so
/// a panel opened over a paused game does not unpause it on closing. The normal time scale is
/// kept apart and comes back when the last pause ends.
/// </summary>
public static class TimeScaleTool
{
	static int pauseNum;
	static float normalTimeScale = 1;

	public static void SetPause (bool isPause)
	{
		if (isPause) {
			pauseNum++;
		} else if (pauseNum > 0) {
			pauseNum--;
		}
		Time.timeScale = pauseNum > 0 ? 0 : normalTimeScale;
	}

	public static bool GetCurIsPause ()
	{
		return pauseNum > 0;
	}

	public static void SetNormalTimeScale (float timeScale)
	{
		normalTimeScale = timeScale;
		if (pauseNum == 0) {
			Time.timeScale = timeScale;
		}
	}
}
