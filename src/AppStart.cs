/*
 * Starts the app. Start loads the shared Common and CanvasScreenshot prefabs, registers handlers
 * for the login success and failure message ids, and puts the configured account into the global
 * profile. If the privacy file in the data folder says authorized, it connects and logs in at
 * once. Otherwise it opens the privacy dialog: on Agree it writes the file and then logs in, and
 * on any other answer it quits. Both network handlers queue their work through
 * ToolLoom.QueueOnMainThread before touching Unity objects.
 */
using Custom;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;
using Scripts.Recharge;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The start object: brings up the shared "Common" object, asks for the privacy consent unless the data folder
/// holds an authorized one, logs in with the given account and opens the home once the server accepts the login.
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
        // Activated before anything else runs, so Alert.Instance and the other components on this
        // object are set before a login reply can show a warning.
        common.SetActive(true);
        Instantiate(Resources.Load<GameObject>("CanvasScreenshot")).name = "CanvasScreenshot";
        netActions = new List<NetAction>()
        {
            { new NetAction(20002,OnLogin) },//登录成功
            { new NetAction(20003,OnLoginFailed) },//登录失败
        };
        // Registered before ConnectAndLogin, so a fast 20002 or 20003 reply already finds its
        // handler.
        NetHelper.Instance.RegisterCallBacks(netActions);
        GlobalController.Instance.UserProfile = new UserProfile { szAccounts = Account, szPassword = Password };
        string privacyPath = GlobalController.Instance.BaseDataPath + "PrivacyData.json";
        // A missing file and a file with Authorized false both fall through to the consent dialog.
        if (File.Exists(privacyPath) && JsonConvert.DeserializeObject<PrivacyData>(File.ReadAllText(privacyPath)).Authorized)
        {
            NetHelper.Instance.ConnectAndLogin(Account, Password);
            return;
        }
        Instantiate(Resources.Load<GameObject>("Prefabs/PrivacyPolicy/PrivacyPolicyDialog")).name = "PrivacyPolicyDialog";
        PrivacyPolicyController.Instance.AuthorizationOfPrivacy((result) =>
        {
            if (result != PrivacyPolicyController.PrivacyEnum.Agree)
            {
                Application.Quit();
                return;
            }
            // Written before logging in, so the next start skips the dialog.
            File.WriteAllText(privacyPath, JsonConvert.SerializeObject(new PrivacyData(true)));
            NetHelper.Instance.ConnectAndLogin(Account, Password);
        });
    }

    private void OnLogin(string data)
    {
        ToolLoom.QueueOnMainThread(() =>
        {
            // The server's profile replaces the one built in Start from Account and Password, and
            // its servertime field sets the server clock.
            GlobalController.Instance.UserProfile = JsonConvert.DeserializeObject<UserProfile>(data);
            GlobalController.Instance.IsLogin = true;
            ServerTime.Instance.SetServerTime(JObject.Parse(data).Value<long>("servertime"));
            // Created only when no Canvas exists, so a repeated login success does not build a
            // second home canvas.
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
            // Shows the server's reason text with no callback, so the user stays on the start
            // screen.
            Alert.Instance.ShowWarn(JsonConvert.DeserializeObject<SvrErrData>(data).szReson);
        });
    }
}
