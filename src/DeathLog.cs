/// <summary>
/// Plain record of a finished run; Logment.setDeathLog forwards each field to its own Android log
/// setter.
/// </summary>
public class DeathLog{
	public int score;
	public int distance;
	public int capterLevel;
	public int reviveCnt;
	public string  itemConsume;
	public int diamond;
	public int result;
	public string itemHave;
	public int achieveStar;
	public int coinGet;
	public int capterTime;
	public int hard;
	public string heroProperty;
}
