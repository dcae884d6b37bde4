/*
 * Registers the handler for server message 20021, which confirms that the profile and clinic data
 * were saved. It forwards the confirmation to InitPersonalInfoEditDialogController.
 */
using System.Collections.Generic;
using Custom;
using Scripts.NetWork;

namespace Scripts.Home.PersonalData
{
    /// <summary>
    /// 完善用户资料的数据类：20021为修改个人信息和诊疗信息成功
    /// </summary>
    public class InitPersonalInfoEditDialogModel : BaseModel
    {
        private static readonly InitPersonalInfoEditDialogModel singleInstance = new InitPersonalInfoEditDialogModel();

        public static InitPersonalInfoEditDialogModel Instance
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
                { new NetAction(20021,OnAlterUserInfoAndClinic) }//初始化个人信息成功
            };
        }

        private void OnAlterUserInfoAndClinic(string data)
        {
            // The payload is ignored. OnSaved is queued through ToolLoom's main-thread queue
            // because it touches Unity UI objects.
            ToolLoom.QueueOnMainThread(() => {
                InitPersonalInfoEditDialogController.Instance.OnSaved();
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
