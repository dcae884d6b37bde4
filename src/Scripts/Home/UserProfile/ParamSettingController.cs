/*
 * Handles the training-parameter settings screen and keeps it in step with the user profile. A
 * single shared instance is bound to a ParamSettingView and the settings model, and its button,
 * dropdown and pointer-up listeners are wired at that point. When the view is enabled, settings
 * cached in GlobalController are shown straight away; if none are cached, the model is asked for
 * them. Saving builds a ParamSetting from the dropdowns and toggles and passes it to the model.
 * The isSave flag allows only one save per enable. Changing a vision dropdown drives its eye's
 * space and blink dropdowns.
 */
using Amblyopia;
using Scripts.Entity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 参数的逻辑处理类
    /// 对参数界面中的按钮进行响应
    /// </summary>
    public class ParamSettingController
    {
        private static readonly ParamSettingController singleInstance = new ParamSettingController();
        private ParamSettingView paramSettingView;
        private ParamSettingModel paramSettingModel;
        /// <summary>
        /// Save gate: cleared by OnSave and set back to true only in OnEnable, so a second press
        /// before the view is re-enabled does nothing.
        /// </summary>
        public bool isSave = true;
        public static ParamSettingController Instance
        {
            get { return singleInstance; }
        }

        private ParamSettingController()
        {
        }

        /// <summary>
        /// 视图实例化完毕，绑定视图
        /// </summary>
        /// <param name="view">视图的实例，用于获取UI元素</param>
        public void InitWithView(BaseView view)
        {
            paramSettingView = view as ParamSettingView;
            paramSettingModel = ParamSettingModel.Instance;
            paramSettingModel.Init();
            InitButtonClick();

            // The power-on-start option is hidden on Android and iOS; it stays visible on every
            // other platform.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                paramSettingView.powerBootToggle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// UI界面的绑定
        /// </summary>
        /// <param name="paramSetting">查询参数设置</param>
        public void UpdateSettings(ParamSetting paramSetting)
        {
            // The settings are copied into the global user profile before the controls are
            // touched, so the profile holds the new values even if a later line throws.
            GlobalController.Instance.UserProfile.lspatialFrequency = paramSetting.lspatialFrequency;
            GlobalController.Instance.UserProfile.lflickerFrequency = paramSetting.lflickerFrequency;
            GlobalController.Instance.UserProfile.rspatialFrequency = paramSetting.rspatialFrequency;
            GlobalController.Instance.UserProfile.rflickerFrequency = paramSetting.rflickerFrequency;
            GlobalController.Instance.UserProfile.is_selfstart = paramSetting.is_selfstart;
            GlobalController.Instance.UserProfile.is_childgame = paramSetting.is_childgame;
            // Vision and space dropdowns both take the spatial frequency. Setting a Dropdown's
            // value fires onValueChanged when the value changes, which runs OnLVisionLevelChanged
            // and overwrites LBlink.
            paramSettingView.LVisionLevelDropdown.value = (int)paramSetting.lspatialFrequency;
            paramSettingView.LSpaceLevelDropdown.value = (int)paramSetting.lspatialFrequency;
            // Blink is assigned after vision on purpose: it replaces whatever the vision handler
            // derived with the stored flicker value. For example, stored spatial 4 and flicker 3
            // first yield blink 2 from the handler, then 3 here.
            paramSettingView.LBlinkLevelDropdown.value = (int)paramSetting.lflickerFrequency;
            paramSettingView.RVisionLevelDropdown.value = (int)paramSetting.rspatialFrequency;
            paramSettingView.RSpaceLevelDropdown.value = (int)paramSetting.rspatialFrequency;
            paramSettingView.RBlinkLevelDropdown.value = (int)paramSetting.rflickerFrequency;
            // Only a stored value of exactly 1 turns power-on-start on; 0 or any other number
            // leaves it off.
            paramSettingView.powerBootToggle.isOn = paramSetting.is_selfstart == 1;
            // A value of 1 selects the children's game. Any other value selects the normal game.
            if (paramSetting.is_childgame == 1)
            {
                paramSettingView.childrenGameToggle.isOn = true;
            }
            else
            {
                paramSettingView.normalGameToggle.isOn = true;
            }
        }

        public void OnEnable()
        {
            // The loading overlay is hidden here only when cached settings exist; on the
            // GetSettings path this method leaves it shown.
            GlobalController.Instance.ShowLoading("");
            if (GlobalController.Instance.paramSetting == null)
            {
                // Nothing is cached yet, so the model is asked to fetch the settings and the
                // controls are not updated here.
                paramSettingModel.GetSettings();
            }
            else
            {
                UpdateSettings(GlobalController.Instance.paramSetting);
                GlobalController.Instance.HideLoading();
            }
            // Re-arms saving every time the screen is shown.
            this.isSave = true;
        }
        /// <summary>
        /// 是否可编辑
        /// </summary>
        /// <param name="editable">可编辑标记</param>
        private void SetParamEditEnable(bool editable)
        {
            paramSettingView.LVisionLevelDropdown.interactable = editable;
            paramSettingView.LSpaceLevelDropdown.interactable = editable;
            paramSettingView.LBlinkLevelDropdown.interactable = editable;
            paramSettingView.RVisionLevelDropdown.interactable = editable;
            paramSettingView.RSpaceLevelDropdown.interactable = editable;
            paramSettingView.RBlinkLevelDropdown.interactable = editable;
        }

        /// <summary>
        /// 点击Dropdown
        /// </summary>
        /// <param name="eventData"></param>
        private void OnClickDropdown(BaseEventData eventData)
        {
            // Gives the shared click feedback for pointer-up on any dropdown or toggle wired in
            // InitButtonClick.
            GlobalController.Instance.OnClickButton();
        }
        #region 按钮回调
        /// <summary>
        /// 保存按钮回调
        /// </summary>
        private void OnSave()
        {
            if (!this.isSave)
            {
                return;
            }
            this.isSave = false;
            GlobalController.Instance.OnClickButton();
            var paramSetting = new ParamSetting();
            // Only the space and blink dropdowns are saved; the vision dropdowns are not read,
            // their effect reaching storage through the space and blink values they set.
            paramSetting.lspatialFrequency = (uint)paramSettingView.LSpaceLevelDropdown.value;
            paramSetting.lflickerFrequency = (uint)paramSettingView.LBlinkLevelDropdown.value;
            paramSetting.rspatialFrequency = (uint)paramSettingView.RSpaceLevelDropdown.value;
            paramSetting.rflickerFrequency = (uint)paramSettingView.RBlinkLevelDropdown.value;
            paramSetting.is_selfstart = paramSettingView.powerBootToggle.isOn ? (uint)1 : 0;
            // Derived from the normal-game toggle: normal on gives 0, otherwise 1. This mirrors
            // the way UpdateSettings reads the field back.
            paramSetting.is_childgame = paramSettingView.normalGameToggle.isOn ? (uint)0 : 1;
            paramSettingModel.SaveSettings(paramSetting);
        }

        /// <summary>
        /// 取消按钮回调函数
        /// </summary>
        private void OnCancel()
        {
            GlobalController.Instance.OnClickButton();
            // Reverts every control to the globally cached settings and leaves the isSave flag as
            // it is.
            UpdateSettings(GlobalController.Instance.paramSetting);
        }

        /// <summary>
        /// 左眼视标回调 左眼闪烁回调
        /// </summary>
        /// <param name="index"></param>
        private void OnLVisionLevelChanged(int index)
        {
            // Mirrors the vision index into the space dropdown, then maps it to a blink level. For
            // example, index 4 sets space 4 and blink 2. Indices 0, 1–2, 3–4, 5 and 6 map to blink
            // 0, 1, 2, 3 and 4. Any other index leaves blink unchanged.
            paramSettingView.LSpaceLevelDropdown.value = index;
            switch (index)
            {
                case 0:
                    paramSettingView.LBlinkLevelDropdown.value = 0;
                    break;
                case 1:
                case 2:
                    paramSettingView.LBlinkLevelDropdown.value = 1;
                    break;
                case 3:
                case 4:
                    paramSettingView.LBlinkLevelDropdown.value = 2;
                    break;
                case 5:
                    paramSettingView.LBlinkLevelDropdown.value = 3;
                    break;
                case 6:
                    paramSettingView.LBlinkLevelDropdown.value = 4;
                    break;
            }

        }
        /// <summary>
        /// 右眼视标回调 右眼闪烁回调
        /// </summary>
        /// <param name="index"></param>
        private void OnRVisionLevelChanged(int index)
        {
            // Same mapping as the left eye: the index is copied into the right space dropdown and
            // grouped into blink levels 0–4. Index 2, for example, gives blink 1.
            paramSettingView.RSpaceLevelDropdown.value = index;
            switch (index)
            {
                case 0:
                    paramSettingView.RBlinkLevelDropdown.value = 0;
                    break;
                case 1:
                case 2:
                    paramSettingView.RBlinkLevelDropdown.value = 1;
                    break;
                case 3:
                case 4:
                    paramSettingView.RBlinkLevelDropdown.value = 2;
                    break;
                case 5:
                    paramSettingView.RBlinkLevelDropdown.value = 3;
                    break;
                case 6:
                    paramSettingView.RBlinkLevelDropdown.value = 4;
                    break;
            }

        }
        #endregion

        /// <summary>
        /// 初始化按钮的回调
        /// </summary>
        private void InitButtonClick()
        {
            paramSettingView.saveButton.onClick.AddListener(OnSave);
            paramSettingView.cancelButton.onClick.AddListener(OnCancel);
            paramSettingView.LVisionLevelDropdown.onValueChanged.AddListener(OnLVisionLevelChanged);
            paramSettingView.RVisionLevelDropdown.onValueChanged.AddListener(OnRVisionLevelChanged);

            // A single Entry object is shared by all nine triggers, so each pointer-up on any of
            // these controls runs the same OnClickDropdown listener.
            var eventTrigger = new EventTrigger.Entry();
            eventTrigger.eventID = EventTriggerType.PointerUp;
            eventTrigger.callback = new EventTrigger.TriggerEvent();
            eventTrigger.callback.AddListener(OnClickDropdown);
            // Each of these objects must already carry an EventTrigger component; if it does not,
            // GetComponent returns null and the Add call throws.
            paramSettingView.LSpaceLevelDropdown.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
            paramSettingView.LBlinkLevelDropdown.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
            paramSettingView.LVisionLevelDropdown.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
            paramSettingView.RSpaceLevelDropdown.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
            paramSettingView.RBlinkLevelDropdown.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
            paramSettingView.RVisionLevelDropdown.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
            paramSettingView.powerBootToggle.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
            paramSettingView.normalGameToggle.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
            paramSettingView.childrenGameToggle.gameObject.GetComponent<EventTrigger>().triggers.Add(eventTrigger);
        }
    }
}
