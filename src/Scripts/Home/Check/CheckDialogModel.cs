using System.Collections.Generic;
using Custom;
using Newtonsoft.Json;
using Scripts.Entity;
using Scripts.NetWork;
using Scripts.Recharge;
using UnityEngine;

namespace Scripts.Home.Check
{
    public class CheckDialogModel : BaseModel
    {
        private static readonly CheckDialogModel singleInstance = new CheckDialogModel();

        public static CheckDialogModel Instance
        {
            get
            {
                return singleInstance;
            }
        }

        List<NetAction> netActions;

        /// <summary>
        /// Each check dialog calls Init again; the repeated registrations are refused by NetClient,
        /// which keeps the first handlers, and those only go through the controller's singleton.
        /// </summary>
        public override void Init()
        {
            AddCallBack();
            RegisterCallBack();
        }

        public override void AddCallBack()
        {
            netActions = new List<NetAction>()
            {
                { new NetAction(20050,OnAddExamineSuc) },//提交检测成功
                { new NetAction(20051,OnAddExamineErr) },//提交检测失败
                { new NetAction(20052,OnAddExaminerecordSuc) }//住院检测记录上报成功
            };
        }

        public void SubmitCheckData(CheckData checkData)
        {
            NetHelper.Instance.OnUserAddExamine(checkData);
        }

        public void OnUserAddExaminerecord(CheckData checkData)
        {
            NetHelper.Instance.OnUserAddExaminerecord(checkData);
        }

        /// <summary>
        /// The stored exam changes the user's state (the days until the next binocular check), so
        /// the user info and state are asked for again before the new report opens.
        /// </summary>
        private void OnAddExamineSuc(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                NetHelper.Instance.SendUserInfo();
                CheckDialogController.Instance.ViewNewestReport();
            });
        }

        private void OnAddExamineErr(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                string reason = data == null ? null : JsonConvert.DeserializeObject<SvrErrData>(data).szReson;
                Alert.Instance.ShowWarn(string.IsNullOrEmpty(reason) ? "检测数据提交失败！" : reason, null);
            });
        }

        private void OnAddExaminerecordSuc(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                Debug.Log("检测记录上报成功！");
                NetHelper.Instance.SendUserInfo();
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
