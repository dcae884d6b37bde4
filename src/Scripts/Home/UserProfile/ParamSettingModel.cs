/*
 * Loads and saves parameter settings. GetSettings only sends the request, while SaveSettings shows
 * the loading overlay first. Both replies go through UpdateSettings, which deserializes the body,
 * caches it in GlobalController.paramSetting, pushes it to ParamSettingController, and reports
 * whether anything was applied. The save reply also sets the controller's isSave flag, and shows
 * its tip only when the body parsed. Init must run first.
 */
using System.Collections.Generic;
using Custom;
using Newtonsoft.Json;
using Scripts.Entity;
using Scripts.NetWork;

namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 参数设置的数据类
    /// </summary>
    public class ParamSettingModel : BaseModel
    {
        private static readonly ParamSettingModel singleInstance = new ParamSettingModel();

        public static ParamSettingModel Instance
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
                { new NetAction(20030,OnGetSettings) },//获取参数设置
                { new NetAction(20031,OnSaveSettings) }//保存参数设置成功
            };
        }

        public void GetSettings()
        {
            NetHelper.Instance.GetSettings();
        }

        public void SaveSettings(ParamSetting paramSetting)
        {
            // The overlay is hidden by whichever reply handler runs next.
            GlobalController.Instance.ShowLoading("");
            NetHelper.Instance.SaveSettings(paramSetting);
        }

        private void OnGetSettings(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                UpdateSettings(data);
            });
        }

        private void OnSaveSettings(string data)
        {
            ToolLoom.QueueOnMainThread(() => {
                GlobalController.Instance.HideLoading();
                // Set before parsing, so the flag is true even when the body is null and no tip
                // appears.
                ParamSettingController.Instance.isSave = true;
                if (UpdateSettings(data))
                {
                    Alert.Instance.ShowTip("参数设置保存成功！", null);
                }
            });
        }

        /// <summary>
        /// 缓存服务器返回的设置并刷新界面和UserProfile
        /// </summary>
        private bool UpdateSettings(string data)
        {
            // Guards against passing null to the deserializer. A JSON null body also results in
            // null here.
            ParamSetting paramSetting = data == null ? null : JsonConvert.DeserializeObject<ParamSetting>(data);
            // Returning false leaves the cache and the view untouched, and makes OnSaveSettings
            // skip its success tip.
            if (paramSetting == null)
            {
                return false;
            }
            // The global copy is replaced before the controller refreshes, so both hold the same
            // instance.
            GlobalController.Instance.paramSetting = paramSetting;
            ParamSettingController.Instance.UpdateSettings(paramSetting);
            return true;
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
