/*
 * Drives the account-initialisation dialog, where a new user completes their profile. It borrows
 * the avatar, birthday, dropdown, validation and profile-copy helpers from
 * PersonalInfoEditDialogController. On enable it fills the form from GlobalController's
 * UserProfile, and it requests clinic data if none is loaded yet. Save sends the profile together
 * with the clinic data in one request. The server's 20021 reply, routed through
 * InitPersonalInfoEditDialogModel, calls OnSaved, which copies the pending info into the profile,
 * marks the account as initialised and hides the dialog.
 */
using Scripts.Entity;
using Scripts.Home.UserProfile;
using Scripts.NetWork;
using UnityEngine;

namespace Scripts.Home.PersonalData
{
    /// <summary>
    /// 完善用户资料（账户初始化）弹框的控制器
    /// </summary>
    public class InitPersonalInfoEditDialogController
    {
        private static readonly InitPersonalInfoEditDialogController singleInstance = new InitPersonalInfoEditDialogController();

        private InitPersonalInfoEditDialogView initPersonalInfoEditDialogView;
        private InitPersonalInfoEditDialogModel initPersonalInfoEditDialogModel;
        private PersonalInfoEditDialogController editHelper;
        /// <summary>
        /// Holds the avatar number picked in the form. OnEnable seeds it from the profile, and the
        /// picker callback overwrites it.
        /// </summary>
        private uint avatarIndex;
        /// <summary>
        /// 已发送、等待服务器确认的个人信息
        /// </summary>
        private UserInfo savingInfo;

        public static InitPersonalInfoEditDialogController Instance
        {
            get { return singleInstance; }
        }

        private InitPersonalInfoEditDialogController()
        {
        }

        /// <summary>
        /// Must be called once the view's controls are assigned. Every call adds button listeners
        /// again and registers the model callbacks again.
        /// </summary>
        public void InitWithView(BaseView view)
        {
            initPersonalInfoEditDialogView = view as InitPersonalInfoEditDialogView;
            editHelper = PersonalInfoEditDialogController.Instance;
            // The picker callback only records the chosen index; BindAvatarPicker itself updates
            // the avatar image and closes the list.
            editHelper.BindAvatarPicker(initPersonalInfoEditDialogView.avatar, initPersonalInfoEditDialogView.allAvatar, index => avatarIndex = (uint)index);
            editHelper.BindBirthday(initPersonalInfoEditDialogView.yearDropdown, initPersonalInfoEditDialogView.monthDropdown, initPersonalInfoEditDialogView.dayDropdown, initPersonalInfoEditDialogView.mBirthdayText);
            initPersonalInfoEditDialogView.closeButton.onClick.AddListener(OnClose);
            initPersonalInfoEditDialogView.saveButton.onClick.AddListener(OnSave);
            initPersonalInfoEditDialogModel = InitPersonalInfoEditDialogModel.Instance;
            initPersonalInfoEditDialogModel.Init();
            // Sets up ClinicContentModel here so that the ReqClinicData call in OnEnable has
            // somewhere to deliver its reply.
            ClinicContentModel.Instance.Init();
        }

        /// <summary>
        /// 以账户已有的资料填入；诊疗信息未取到时先请求，保存时一并提交
        /// </summary>
        public void OnEnable()
        {
            var profile = GlobalController.Instance.UserProfile;
            avatarIndex = profile.faceid;
            editHelper.ShowAvatar(initPersonalInfoEditDialogView.avatar, initPersonalInfoEditDialogView.allAvatar, (int)avatarIndex);
            initPersonalInfoEditDialogView.userNameInput.text = profile.szName;
            // A sex value of "0" selects the male toggle. Any other value, including null, selects
            // the female toggle.
            initPersonalInfoEditDialogView.maleToggle.isOn = profile.szSex == "0";
            initPersonalInfoEditDialogView.femaleToggle.isOn = profile.szSex != "0";
            editHelper.ShowBirthday(initPersonalInfoEditDialogView.yearDropdown, initPersonalInfoEditDialogView.monthDropdown, initPersonalInfoEditDialogView.dayDropdown, initPersonalInfoEditDialogView.mBirthdayText, profile.szBirthdayDate);
            initPersonalInfoEditDialogView.telephoneInput.text = profile.szMobile;
            editHelper.SelectOption(initPersonalInfoEditDialogView.provinceDropdown, profile.szPriove);
            editHelper.SelectOption(initPersonalInfoEditDialogView.cityDropdown, profile.szCity);
            initPersonalInfoEditDialogView.MyAddressText.text = profile.szAddress;
            // If the clinic data is still missing when Save is pressed, an empty ClinicInfo is
            // sent in its place.
            if (GlobalController.Instance.ClinicInfo == null)
            {
                ClinicContentModel.Instance.ReqClinicData();
            }
        }

        private void OnSave()
        {
            GlobalController.Instance.OnClickButton();
            string userName = initPersonalInfoEditDialogView.userNameInput.text.Trim();
            string mobile = initPersonalInfoEditDialogView.telephoneInput.text.Trim();
            // CheckInput shows its own warning, so returning here is the whole rejected-save path.
            if (!editHelper.CheckInput(userName, mobile))
            {
                return;
            }
            // The object is kept in savingInfo until the server confirms; OnSaved then copies it
            // into UserProfile. The userid always comes from the current profile, not from the
            // form.
            savingInfo = new UserInfo
            {
                userid = GlobalController.Instance.UserProfile.userid,
                faceid = avatarIndex,
                szName = userName,
                szSex = initPersonalInfoEditDialogView.maleToggle.isOn ? "0" : "1",
                szBirthdayDate = initPersonalInfoEditDialogView.mBirthdayText.text,
                szMobile = mobile,
                szPriove = editHelper.GetOption(initPersonalInfoEditDialogView.provinceDropdown),
                szCity = editHelper.GetOption(initPersonalInfoEditDialogView.cityDropdown),
                szAddress = initPersonalInfoEditDialogView.MyAddressText.text.Trim()
            };
            GlobalController.Instance.ShowLoading("");
            // Sends the profile and clinic data in one request. The loading overlay shown just
            // before stays up until OnSaved hides it.
            NetHelper.Instance.AlterUserInfoAndClinic(savingInfo, GlobalController.Instance.ClinicInfo ?? new ClinicInfo());
        }

        /// <summary>
        /// 服务器确认初始化：账户不再是未初始化状态，关闭弹框并刷新首页的个人资料
        /// </summary>
        public void OnSaved()
        {
            GlobalController.Instance.HideLoading();
            // Marks the account as initialised in the shared user state before the dialog closes.
            GlobalController.Instance.UserState.info = 1;
            // Guards against a confirmation that arrives with no save pending, and clears
            // savingInfo so a later confirmation cannot apply the same data twice.
            if (savingInfo != null)
            {
                editHelper.SaveToProfile(savingInfo);
                savingInfo = null;
            }
            // Unity's object truth test is false when the view was never bound or has been
            // destroyed.
            if (initPersonalInfoEditDialogView)
            {
                initPersonalInfoEditDialogView.Hide();
            }
            // Sends the user info again after the local profile has been updated.
            NetHelper.Instance.SendUserInfo();
        }

        private void OnClose()
        {
            GlobalController.Instance.OnClickButton();
            initPersonalInfoEditDialogView.Hide();
        }
    }
}
