/*
 * Fetches clinic information and reacts to a confirmed edit. A 20020 reply is deserialized, cached
 * as GlobalController.ClinicInfo and pushed to ClinicContentController. A 20022 reply closes the
 * edit dialog and re-requests the data, so the screen shows what the server stored, and then shows
 * a tip. Init must run before either reply can be routed here.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json;
using Scripts.Entity;
using Scripts.Home.PersonalData;
using Scripts.NetWork;

namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 诊疗信息的数据类。回复同时更新GlobalController.ClinicInfo，修改成功后重新请求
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
                { new NetAction(20020,OnClinicData) },//诊疗信息
                { new NetAction(20022,OnAlterClinicInfo) }//修改诊疗信息成功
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
                // The null check keeps null away from the deserializer. A null result, such as a
                // JSON null body, leaves both the cache and the view untouched.
                ClinicInfo clinicInfo = data == null ? null : JsonConvert.DeserializeObject<ClinicInfo>(data);
                if (clinicInfo != null)
                {
                    // The global copy is updated before the view, so other readers of
                    // GlobalController see the same data that is shown.
                    GlobalController.Instance.ClinicInfo = clinicInfo;
                    ClinicContentController.Instance.UpdateViewFromModel(clinicInfo);
                }
            });
        }

        private void OnAlterClinicInfo(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                ClinicInfoEditDialogController.Instance.OnSaved();
                // The edit reply's body is never read. The fresh 20020 reply refreshes the cache
                // and the view, and its handler hides the loading overlay.
                ReqClinicData();
                Alert.Instance.ShowTip("诊疗信息修改成功！", null);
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
