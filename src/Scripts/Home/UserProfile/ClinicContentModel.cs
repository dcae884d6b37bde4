using System.Collections.Generic;
using Custom;
using Newtonsoft.Json;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 诊疗信息的数据类。回复同时更新GlobalController.ClinicInfo
    /// </summary>
    public class ClinicContentModel : BaseModel
    {
        private static readonly ClinicContentModel singleInstance = new ClinicContentModel();

        public static ClinicContentModel Instance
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
                { new NetAction(20020,OnClinicData) }//诊疗信息
            };
        }

        public void ReqClinicData()
        {
            NetHelper.Instance.ReqClinicData();
        }

        private void OnClinicData(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                ClinicInfo clinicInfo = data == null ? null : JsonConvert.DeserializeObject<ClinicInfo>(data);
                if (clinicInfo != null)
                {
                    GlobalController.Instance.ClinicInfo = clinicInfo;
                    ClinicContentController.Instance.UpdateViewFromModel(clinicInfo);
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
