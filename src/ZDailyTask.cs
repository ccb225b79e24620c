/// <summary>
/// Plain data holder for a daily task: display text, task type and parameter, linked dialog, order
/// and reward amounts.
/// </summary>
public class ZDailyTask
{
    public int id;
    public string name;
    public string desc;
    public string icon;
    public ZDailyTaskType taskType;
    public int taskPara;
    public string relevantDialogName;
    public int order;
    public int rewardActivity;
    public int rewardCoin;
    public int rewardDiamond;
    public int rewardEnergy;
}
