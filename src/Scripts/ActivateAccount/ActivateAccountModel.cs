/*
 * Handles the server replies for the phone-code activation flow, which has two steps: requesting a
 * code and verifying it. A single shared instance builds its protocol-to-handler list in
 * AddCallBack and hands that list to NetHelper in RegisterCallBack, so Init must run after
 * NetHelper has woken. Each handler queues its work onto the main thread and decodes the JSON
 * payload. It then either records state or shows a warning chosen by errorarg.
 */
using Scripts.NetWork;
using System.Collections.Generic;
using UnityEngine;
using Custom;
using Newtonsoft.Json;

namespace Scripts.ActivateAccount
{
    /// <summary>
    /// Error payload shape for this flow. Only errorarg is read, and its value picks which warning
    /// is shown.
    /// </summary>
    public class SvrErrData
    {
        public uint errorarg { get; set; }
    }

    public class TelphoneCodeData
    {
        public int userid { get; set; }
        public string code { get; set; }
        public uint codeid { get; set; }
    }

    public class TelphoneCodeVerifyData
    {
        public uint userid { get; set; }
        public uint over_count { get; set; }
    }

    public class ActivateAccountModel : BaseModel
    {
        /// <summary>
        /// Created once when the type initializes, and Instance returns this same object every
        /// time.
        /// </summary>
        private static readonly ActivateAccountModel singleInstance = new ActivateAccountModel();

        /// <summary>
        /// Static, so the codeid from the latest successful code request can be read without going
        /// through Instance. It stays 0 until the first success.
        /// </summary>
        public static uint mCodeId = 0;

        public static ActivateAccountModel Instance
        {
            get
            {
                return singleInstance;
            }
        }

        /// <summary>
        /// Built by AddCallBack and reused by both RegisterCallBack and UnRegisterCallBack.
        /// AddCallBack has to run first, or the register loop in NetHelper is handed a null list.
        /// </summary>
        List<NetAction> netActions;

        private ActivateAccountController activateAccountController;

        public override void Init()
        {
            // Order matters: the list must exist before it is registered. The controller reference
            // is taken afterwards, and only the verify-success handler uses it.
            AddCallBack();
            RegisterCallBack();
            activateAccountController = ActivateAccountController.Instance;
        }

        public override void AddCallBack()
        {
            netActions = new List<NetAction>()
            {
                { new NetAction(21311,OnTelphonecodeSuc) },//请求验证码成功
                { new NetAction(21312,OnTelphonecodeErr) },//请求验证码失败
                { new NetAction(21321,OnTelphonecodeverifySuc) },//激活终身卡成功
                { new NetAction(21322,OnTelphonecodeverifyErr) }//激活终身卡失败
            };
        }

        private void OnTelphonecodeSuc(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    // Only codeid is kept; the userid and code fields of the payload are not read.
                    // In the same step the controller's static mCd is set to 60.
                    mCodeId = JsonConvert.DeserializeObject<TelphoneCodeData>(data).codeid;
                    ActivateAccountController.mCd = 60;
                }
            });
        }

        private void OnTelphonecodeErr(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    uint err = JsonConvert.DeserializeObject<SvrErrData>(data).errorarg;

                    // errorarg 1 and 2 each get their own warning. Any other value, including 0,
                    // gets the generic failure message.
                    if (err == 1)
                    {
                        Alert.Instance.ShowWarn("获取验证码电话号码与个人信息中电话号码不一致！！", null);
                    }
                    else if (err == 2)
                    {
                        Alert.Instance.ShowWarn("该用户非终身卡用户！！", null);
                    }
                    else
                    {
                        Alert.Instance.ShowWarn("验证码获取失败！！", null);
                    }
                }
            });
        }

        private void OnTelphonecodeverifySuc(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    TelphoneCodeVerifyData verifyData = JsonConvert.DeserializeObject<TelphoneCodeVerifyData>(data);
                    // Requires GlobalController.UserState to be set already, since only over_count
                    // is copied from the reply into it. The view is closed from the tip's
                    // callback, after the user dismisses the success tip.
                    GlobalController.Instance.UserState.over_count = verifyData.over_count;
                    Alert.Instance.ShowTip("终身卡激活成功", () => {
                        activateAccountController.CloseView();
                    });
                }
            });
        }

        private void OnTelphonecodeverifyErr(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                if (data != null)
                {
                    // Same mapping of 1, 2 and any other value as the code-request error handler,
                    // but with verify-specific messages.
                    uint err = JsonConvert.DeserializeObject<SvrErrData>(data).errorarg;
                    if (err == 1)
                    {
                        Alert.Instance.ShowWarn("验证码错误！！", null);
                    }
                    else if (err == 2)
                    {
                        Alert.Instance.ShowWarn("验证码时间超长，已失效！！", null);
                    }
                    else
                    {
                        Alert.Instance.ShowWarn("激活终身卡失败！！", null);
                    }
                }
            });
        }

        public override void RegisterCallBack()
        {
            // Goes through NetHelper.Instance, which forwards each entry to NetClient. If a
            // protocol is already mapped there, the earlier handler stays and this one is not
            // added.
            NetHelper.Instance.RegisterCallBacks(netActions);
        }

        public override void UnRegisterCallBack()
        {
            NetHelper.Instance.UnRegisterCallBacks(netActions);
        }
    }
}
