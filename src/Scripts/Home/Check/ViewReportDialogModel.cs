/*
 * Searches check reports by time range and user name, one page at a time, and shows the results
 * through ViewReportDialogController. Init registers OnExamList for reply code 20053. That handler
 * is queued for the main thread; it hides the loading mask and replaces the controller's
 * examReports, and UpdateExamList then redraws.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.Check
{
    public class ViewReportDialogModel : BaseModel
    {
        private static readonly ViewReportDialogModel singleInstance = new ViewReportDialogModel();

        public static ViewReportDialogModel Instance
        {
            get
            {
                return singleInstance;
            }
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
                { new NetAction(20053,OnExamList) }//检测报告列表
            };
        }

        public void SearchCheckReport(uint startTime, uint endTime, string userName, uint curPage, uint pageCon)
        {
            // The name and the time range are passed on as given; curPage and pageCon choose which
            // slice of the matches comes back.
            NetHelper.Instance.OnSearchCheckReport(startTime, endTime, userName, curPage, pageCon);
        }

        /// <summary>
        /// The reply is one page, {"total":T,"list":[...]}; T counts every match, so the
        /// controller can show the number of pages.
        /// </summary>
        private void OnExamList(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // A null reply only hides the loading mask.
                if (data != null)
                {
                    JObject page = JObject.Parse(data);
                    ViewReportDialogController.Instance.CountNum = page.Value<int>("total");
                    // The list is replaced, not appended to, so each reply shows only its own
                    // page.
                    ViewReportDialogController.Instance.examReports = page["list"].ToObject<List<ExamReport>>();
                    ViewReportDialogController.Instance.UpdateExamList();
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
