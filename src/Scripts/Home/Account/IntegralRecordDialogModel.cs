/*
 * Fetches one page of point records and hands it to IntegralRecordDialogController. Init builds
 * the list that ties reply code 20043 to OnIntegralRecord and registers that list with NetHelper.
 * The reply sets the controller's total count and the page's records, then asks the controller to
 * refresh.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.Account
{
    public class IntegralRecordDialogModel : BaseModel
    {
        private static readonly IntegralRecordDialogModel singleInstance = new IntegralRecordDialogModel();

        public static IntegralRecordDialogModel Instance
        {
            get
            {
                return singleInstance;
            }
        }

        List<NetAction> netActions;

        public override void Init()
        {
            // The list must exist before it is registered, or RegisterCallBack would pass null.
            AddCallBack();
            RegisterCallBack();
        }

        public override void AddCallBack()
        {
            netActions = new List<NetAction>()
            {
                { new NetAction(20043,OnIntegralRecord) }//积分记录
            };
        }

        public void QueryIntegralRecord(uint curPage, uint pageCon)
        {
            NetHelper.Instance.IntegralRecord(curPage, pageCon);
        }

        private void OnIntegralRecord(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // A null reply only hides the loading mask and leaves the controller's list as it
                // was.
                if (data != null)
                {
                    JObject page = JObject.Parse(data);
                    IntegralRecordDialogController.Instance.CountNum = page.Value<int>("total");
                    IntegralRecordDialogController.Instance.IntegralRecordList = page["list"].ToObject<List<IntegralRecord>>();
                    IntegralRecordDialogController.Instance.UpdateRecordList();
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
