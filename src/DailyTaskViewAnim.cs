/*
 * Adds to DailyTaskView a one-second count-up of the integral text, from the total before the
 * follow reward to the current total.
 */
using System.Collections;
using Scripts.Home;
using UnityEngine;

public partial class DailyTaskView
{
    // 关注公众号得到积分后，可用积分从原来的数滚动到新的总数
    public void StartIntegralAnim()
    {
        StartCoroutine(IntegralAnim(GlobalController.Instance.DailyTaskOptions.userintegral - HomeModel.Instance.FllowIntegral, GlobalController.Instance.DailyTaskOptions.userintegral));
    }

    private IEnumerator IntegralAnim(uint from, uint to)
    {
        for (float time = 0; time < 1; time += Time.deltaTime)
        {
            // time grows by frame time from 0 toward 1, so the value moves linearly. From 100 to
            // 150, time 0.5 shows 125, and the loop ends below 1, so the final call sets exactly
            // 150.
            ShowIntegral((uint)(from + (to - from) * time));
            yield return null;
        }
        ShowIntegral(to);
    }

    private void ShowIntegral(uint integral)
    {
        this.IntegralText.text = string.Format("可用积分:<color=#ffae00><size=25>{0}</size></color>", integral);
    }
}
