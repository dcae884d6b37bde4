/// <summary>
/// What the daily task dialog shows of the account: the points read from the current UserProfile.
/// </summary>
public class DailyTaskOptions
{
    public uint userintegral
    {
        get { return GlobalController.Instance.UserProfile.integral; }
    }
}
