/*
 * Requests one check report by id and passes the reply, code 20054, to
 * ReportDetailDialogController. Init must run before any request so that the handler is
 * registered. The reply is parsed into ExamData inside the action queued for the main thread.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.Check
{
    public class ReportDetailDialogModel : BaseModel
    {
        private static readonly ReportDetailDialogModel singleInstance = new ReportDetailDialogModel();

        public static ReportDetailDialogModel Instance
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
                { new NetAction(20054,OnExamData) }//检测报告详情
            };
        }

        public void SearchCheckReport(uint reportId)
        {
            NetHelper.Instance.OnQueryCheckReportDetail(reportId);
        }

        private void OnExamData(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                // The loading mask is hidden first, so it goes away even when the reply is null or
                // parses to nothing.
                GlobalController.Instance.HideLoading();
                if (data != null)
                {
                    ExamData examData = JsonConvert.DeserializeObject<ExamData>(data);
                    // A reply that deserializes to null skips the update, so the dialog keeps what
                    // it showed before.
                    if (examData != null)
                    {
                        ReportDetailDialogController.Instance.UpdateReportInfo(examData);
                    }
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
