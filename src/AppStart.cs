using Custom;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;
using Scripts.Recharge;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start object: brings up the shared "Common" object, logs in with the given account and opens the
/// home once the server accepts the login.
/// </summary>
public class AppStart : MonoBehaviour
{
    public string Account;
    public string Password;

    private List<NetAction> netActions;

    void Start()
    {
        ToolLoom.Initialize();
        GameObject common = Instantiate(Resources.Load<GameObject>("Common"));
        common.name = "Common";
        common.SetActive(true);
        netActions = new List<NetAction>()
        {
            { new NetAction(20002,OnLogin) },//登录成功
            { new NetAction(20003,OnLoginFailed) },//登录失败
        };
        NetHelper.Instance.RegisterCallBacks(netActions);
        NetHelper.Instance.ConnectAndLogin(Account, Password);
    }

    private void OnLogin(string data)
    {
        ToolLoom.QueueOnMainThread(() =>
        {
            GlobalController.Instance.UserProfile = JsonConvert.DeserializeObject<UserProfile>(data);
            GlobalController.Instance.IsLogin = true;
            ServerTime.Instance.SetServerTime(JObject.Parse(data).Value<long>("servertime"));
            if (GameObject.Find("Canvas") == null)
            {
                Instantiate(Resources.Load<GameObject>("Canvas")).name = "Canvas";
            }
        });
    }

    private void OnLoginFailed(string data)
    {
        ToolLoom.QueueOnMainThread(() =>
        {
            Alert.Instance.ShowWarn(JsonConvert.DeserializeObject<SvrErrData>(data).szReson);
        });
    }
}
