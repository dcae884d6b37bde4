/*
 * Sends the password change and routes both outcomes. On success (20024) it hides the overlay and
 * lets EditPasswordController record the new password. On failure (20025) it shows the server's
 * reason. Init must run first so both handlers are registered with NetHelper.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json;
using Scripts.NetWork;
using Scripts.Recharge;

namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 修改密码的数据类
    /// </summary>
    public class EditPasswordModel : BaseModel
    {
        private static readonly EditPasswordModel singleInstance = new EditPasswordModel();

        public static EditPasswordModel Instance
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
                { new NetAction(20024,OnChangePassword) },//修改密码成功
                { new NetAction(20025,OnChangePasswordFailed) }//修改密码失败
            };
        }

        public void ChangePassword(string oldPassword, string newPassword)
        {
            NetHelper.Instance.ChangePassword(oldPassword, newPassword);
        }

        private void OnChangePassword(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                // The overlay shown by OnSave is hidden before OnChanged shows its success tip.
                GlobalController.Instance.HideLoading();
                EditPasswordController.Instance.OnChanged();
            });
        }

        private void OnChangePasswordFailed(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // The failure body is read as SvrErrData, and its szReson text is shown as the
                // warning.
                Alert.Instance.ShowWarn(JsonConvert.DeserializeObject<SvrErrData>(data).szReson);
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
