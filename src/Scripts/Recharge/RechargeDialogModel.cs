/*
 * Handles the recharge replies. On success (20040) the body is read as RechargeData; its count and
 * over_count are shown, the dialog is closed and user info is requested again. On failure (20041)
 * the server's reason is shown as a warning. Both paths hide the loading overlay on the main
 * thread. Init must run before a recharge is sent.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json;
using Scripts.NetWork;

namespace Scripts.Recharge
{
    /// <summary>
    /// Shape of the success body. Only count and over_count are read below.
    /// </summary>
    public class RechargeData
    {
        public uint userid { get; set; }
        public uint over_count { get; set; }
        public uint count { get; set; }
    }

    /// <summary>
    /// 充值的数据类：20040充值成功，20041充值失败
    /// </summary>
    public class RechargeDialogModel : BaseModel
    {
        private static readonly RechargeDialogModel singleInstance = new RechargeDialogModel();

        public static RechargeDialogModel Instance
        {
            get { return singleInstance; }
        }

        List<NetAction> netActions;

        public override void Init()
        {
            AddCallBack();
            RegisterCallBack();
        }

        public override void AddCallBack()
        {
            netActions = new List<NetAction>()
            {
                { new NetAction(20040,OnRechargeSuc) },//充值成功
                { new NetAction(20041,OnRechargeErr) }//充值失败
            };
        }

        /// <summary>
        /// 充值成功后重新获取用户信息，剩余训练次数随之更新
        /// </summary>
        private void OnRechargeSuc(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                RechargeData rechargeData = JsonConvert.DeserializeObject<RechargeData>(data);
                // For example, count 10 and over_count 25 give "充值成功，增加10次训练，剩余25次训练".
                Alert.Instance.ShowTip("充值成功，增加" + rechargeData.count + "次训练，剩余" + rechargeData.over_count + "次训练", null);
                // The dialog is closed before the user-info request, so a successful recharge
                // never leaves it open.
                RechargeDialogController.Instance.CloseView();
                NetHelper.Instance.SendUserInfo();
            });
        }

        private void OnRechargeErr(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // The failure body is read as SvrErrData, and its szReson text is what the user
                // sees.
                Alert.Instance.ShowWarn(JsonConvert.DeserializeObject<SvrErrData>(data).szReson);
            });
        }

        public override void RegisterCallBack()
        {
            NetHelper.Instance.RegisterCallBacks(netActions);
        }

        public override void UnRegisterCallBack()
        {
            NetHelper.Instance.UnRegisterCallBacks(netActions);
        }
    }
}
