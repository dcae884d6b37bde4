/*
 * Requests one page of the account's recharge records and handles the 20042 reply. The reply's
 * total and records are stored on the RechargeRecordDialogController singleton, and it is then
 * told to redraw its list; the work runs on the main thread through ToolLoom.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.Recharge
{
    public class RechargeRecordDialogModel : BaseModel
    {
        private static readonly RechargeRecordDialogModel singleInstance = new RechargeRecordDialogModel();

        public static RechargeRecordDialogModel Instance
        {
            get
            {
                return singleInstance;
            }
        }

        /// <summary>
        /// Built by AddCallBack; the same list is used to register and to unregister.
        /// </summary>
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
                { new NetAction(20042,OnRechargeRecord) }//充值记录
            };
        }

        /// <summary>
        /// The page number and page size are passed to NetHelper as given; results come back only
        /// through OnRechargeRecord.
        /// </summary>
        public void QueryRechargeRecord(uint curPage, uint pageCon)
        {
            NetHelper.Instance.RechargeRecord(curPage, pageCon);
        }

        /// <summary>
        /// The reply is one page, {"total":T,"list":[...]}; T counts every record of the account.
        /// </summary>
        private void OnRechargeRecord(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                // The loading overlay is hidden even when the payload is null.
                GlobalController.Instance.HideLoading();
                // A null payload leaves the controller's count and list unchanged.
                if (data != null)
                {
                    JObject page = JObject.Parse(data);
                    // Value<int> converts the total token to int, for example a total of 37 with
                    // 10 records per page.
                    RechargeRecordDialogController.Instance.CountNum = page.Value<int>("total");
                    RechargeRecordDialogController.Instance.RechargeRecordList = page["list"].ToObject<List<RechargeRecord>>();
                    // The count and list are set before this call, because UpdateRecordList reads
                    // both.
                    RechargeRecordDialogController.Instance.UpdateRecordList();
                }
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
