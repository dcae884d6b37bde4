/*
 * Requests one page of stereopsis-improvement records and passes the paged reply to
 * StereopsisImproveController for display. Init must run before any request: it builds the
 * protocol-to-handler list and registers it with NetHelper, and UnRegisterCallBack later removes
 * that same list. Replies are applied on the Unity main thread through ToolLoom, where the loading
 * overlay is also hidden.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.Recharge
{
    /// <summary>
    /// 立体视提高的数据类：分页的立体视记录（20062：total为记录总数，list为本页记录）
    /// </summary>
    public class StereopsisImproveModel : BaseModel
    {
        private static readonly StereopsisImproveModel singleInstance = new StereopsisImproveModel();

        public static StereopsisImproveModel Instance
        {
            get { return singleInstance; }
        }

        /// <summary>
        /// Built by AddCallBack and shared by RegisterCallBack and UnRegisterCallBack, so it stays
        /// null until Init or AddCallBack has run.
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
                { new NetAction(20062,OnLiTiShiList) }//立体视提高记录
            };
        }

        public void SendLiTiShiList(uint curPage, uint pageCon)
        {
            NetHelper.Instance.SendLiTiShiList(curPage, pageCon);
        }

        private void OnLiTiShiList(string data)
        {
            // The controller and the loading overlay are Unity UI objects, so the whole reply is
            // handled in a callback queued to the main thread.
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // A null body only hides the overlay, and the controller keeps the page it showed
                // before.
                if (data != null)
                {
                    JObject page = JObject.Parse(data);
                    // The count and the list are both set before UpdateStereopsisImprove runs, so
                    // the refresh sees one consistent page.
                    StereopsisImproveController.Instance.CountNum = (int)page["total"];
                    StereopsisImproveController.Instance.StereopsisImproves = page["list"].ToObject<List<StereopsisImprove>>();
                    StereopsisImproveController.Instance.UpdateStereopsisImprove();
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
