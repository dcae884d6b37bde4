/*
 * Handles personal-info edits and WeChat binding. ReqUserInfo first shows the bind state from the
 * cached openid and then asks the server for user info. A bind reply stores the returned openid,
 * and an unbind reply clears it, so the bind state always follows whether UserProfile.openid is
 * non-empty. The edit reply closes the edit dialog and refreshes the info screen. Init must run
 * before any of these replies can arrive here.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json.Linq;
using Scripts.Entity;
using Scripts.Home.PersonalData;
using Scripts.NetWork;

namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 个人信息的数据类。用户信息本身由NetHelper的20081回调更新到PersonalInfoController
    /// </summary>
    public class PersonalInfoModel : BaseModel
    {
        private static readonly PersonalInfoModel singleInstance = new PersonalInfoModel();

        public static PersonalInfoModel Instance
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
                { new NetAction(20023,OnAlterUserInfo) },//修改个人信息成功
                { new NetAction(20094,OnBindWeChat) },//绑定微信成功
                { new NetAction(20095,OnUnbindWeChat) }//解除微信绑定成功
            };
        }

        public void ReqUserInfo()
        {
            // Gives immediate feedback from the cached value before the server answers. Both null
            // and empty count as unbound.
            PersonalInfoController.Instance.SetWeChatBindState(!string.IsNullOrEmpty(GlobalController.Instance.UserProfile.openid));
            NetHelper.Instance.SendUserInfo();
        }

        public void DoBindWeChat(WeChatUserInfo weChatUserInfo)
        {
            // Passes six fields of the WeChat user straight to NetHelper. The reply is handled in
            // OnBindWeChat.
            NetHelper.Instance.DoBindWeChatWithUser(weChatUserInfo.openid, weChatUserInfo.unionid, weChatUserInfo.nickname,
                weChatUserInfo.headimgurl, weChatUserInfo.province, weChatUserInfo.city);
        }

        public void DoUnbindWeChat()
        {
            // The overlay is hidden in OnUnbindWeChat.
            GlobalController.Instance.ShowLoading("");
            NetHelper.Instance.DoUnbindWeChatWithUser();
        }

        private void OnAlterUserInfo(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                PersonalInfoEditDialogController.Instance.OnSaved();
                // Reuses the controller's OnEnable, the same refresh the view triggers when it
                // becomes active.
                PersonalInfoController.Instance.OnEnable();
                Alert.Instance.ShowTip("个人信息修改成功！", null);
            });
        }

        private void OnBindWeChat(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // A null body hides the overlay but leaves the cached openid and the bind state
                // unchanged.
                if (data != null)
                {
                    // Reads the openid field of the reply, so the cached profile matches the
                    // account that was bound.
                    GlobalController.Instance.UserProfile.openid = (string)JObject.Parse(data)["openid"];
                    PersonalInfoController.Instance.SetWeChatBindState(true);
                    Alert.Instance.ShowTip("微信绑定成功！", null);
                }
            });
        }

        private void OnUnbindWeChat(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // Set to an empty string rather than null. The IsNullOrEmpty check in ReqUserInfo
                // treats both as unbound.
                GlobalController.Instance.UserProfile.openid = "";
                PersonalInfoController.Instance.SetWeChatBindState(false);
                Alert.Instance.ShowTip("已解除微信绑定！", null);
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
