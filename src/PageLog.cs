/// <summary>
/// Page-change record whose fields Logment.setPageGoto sends to the Java page setters.
/// </summary>
public class PageLog{
	public int type;//和logparam里面内容相同
	public string OriPage;
	public string GoalPage;
	public string remark;
	public PageLog ()
	{
	}
}
