/*
 * Requests one page of vision-improvement records and passes the paged reply to
 * VisionImproveController. Init has to run first, because it creates the handler list and
 * registers it with NetHelper. UnRegisterCallBack removes exactly that list. Each reply is
 * processed on the Unity main thread.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.Recharge
{
    /// <summary>
    /// 视力提高的数据类：分页的视力记录（20060：total为记录总数，list为本页记录）
    /// </summary>
    public class VisionImproveModel : BaseModel
    {
        private static readonly VisionImproveModel singleInstance = new VisionImproveModel();

        public static VisionImproveModel Instance
        {
            get { return singleInstance; }
        }

        /// <summary>
        /// Created in AddCallBack. Register and unregister both use this same list instance.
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
                { new NetAction(20060,OnEyeSightList) }//视力提高记录
            };
        }

        public void SendEyeSightList(uint curPage, uint pageCon)
        {
            NetHelper.Instance.SendEyeSightList(curPage, pageCon);
        }

        private void OnEyeSightList(string data)
        {
            // Queued to the main thread because the handler touches the loading overlay and
            // controller state used by the UI.
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // With a null body the overlay is still hidden, but the previously shown records
                // stay unchanged.
                if (data != null)
                {
                    JObject page = JObject.Parse(data);
                    // The total and the page list are assigned first, and only then is
                    // UpdateVisionImprove asked to redraw from them.
                    VisionImproveController.Instance.CountNum = (int)page["total"];
                    VisionImproveController.Instance.VisionImproves = page["list"].ToObject<List<VisionImprove>>();
                    VisionImproveController.Instance.UpdateVisionImprove();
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
