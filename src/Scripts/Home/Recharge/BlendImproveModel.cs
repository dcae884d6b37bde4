/*
 * Requests one page of fusion-improvement records through NetHelper and handles the 20061 reply.
 * The reply is parsed on the main thread into the BlendImproveController singleton's total count
 * and record list, and the controller is then told to refresh.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.Recharge
{
    /// <summary>
    /// 复视消除（融合）提高的数据类：分页的融合记录（20061：total为记录总数，list为本页记录）
    /// </summary>
    public class BlendImproveModel : BaseModel
    {
        private static readonly BlendImproveModel singleInstance = new BlendImproveModel();

        public static BlendImproveModel Instance
        {
            get { return singleInstance; }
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
                { new NetAction(20061,OnRongHeList) }//融合提高记录
            };
        }

        /// <summary>
        /// Passes the page number and page size through unchanged to NetHelper; the reply arrives
        /// later through OnRongHeList.
        /// </summary>
        public void SendRongHeList(uint curPage, uint pageCon)
        {
            NetHelper.Instance.SendRongHeList(curPage, pageCon);
        }

        private void OnRongHeList(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                // The loading overlay is hidden even when the reply has no data.
                GlobalController.Instance.HideLoading();
                // A null payload leaves the controller's count and list as they were.
                if (data != null)
                {
                    JObject page = JObject.Parse(data);
                    BlendImproveController.Instance.CountNum = (int)page["total"];
                    BlendImproveController.Instance.BlendImproves = page["list"].ToObject<List<BlendImprove>>();
                    // CountNum and BlendImproves are assigned before this refresh, which reads
                    // them.
                    BlendImproveController.Instance.UpdateBlendImprove();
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
