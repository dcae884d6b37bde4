/*
 * Drives the personal information screen. A single shared instance is bound to a PersonalInfoView
 * and wires the edit button. It fills the view's avatar list through the edit dialog controller
 * and requests the user record from the model each time the view is enabled. UpdatePersonalInfo
 * copies a returned UserInfo into the view. Avatars are chosen by child index, and membership type
 * 5 turns on the VIP marks. WeChat binding goes through GlobalController's callback slot and the
 * model. Unbinding requires a confirmation box.
 */
using System;
using Amblyopia;
using Scripts.Entity;
using Scripts.Home.PersonalData;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 个人信息的逻辑处理类
    /// 对个人信息界面中的按钮进行响应
    /// </summary>
    public class PersonalInfoController
    {
        private static readonly PersonalInfoController singleInstance = new PersonalInfoController();
        private PersonalInfoView personalInfoView;
        private PersonalInfoModel personalInfoModel;
        /// <summary>
        /// Last record shown by UpdatePersonalInfo; it stays null until the first update arrives.
        /// </summary>
        public UserInfo userInfo;
        public int avatarIndex;
        public static PersonalInfoController Instance
        {
            get { return singleInstance; }
        }

        private PersonalInfoController()
        {
        }
        /// <summary>
        /// 初始化界面，把View传到Controller
        /// </summary>
        /// <param name="view"></param>
        public void InitWithView(BaseView view)
        {
            personalInfoView = view as PersonalInfoView;
            // The button listener and hint state are set before the model is initialised.
            InitButtonClick();
            personalInfoModel = PersonalInfoModel.Instance;
            personalInfoModel.Init();
            // Fills the view's avatar container; ShowAvatar later picks sprites from this
            // container by child index.
            PersonalInfoEditDialogController.Instance.LoadAllAvatar(personalInfoView.allAvatar, false);
        }

        /// <summary>
        /// 更新视图
        /// </summary>
        /// <param name="userInfo"></param>
        public void UpdatePersonalInfo(UserInfo userInfo)
        {
            // Unity's object truth test also returns false for a destroyed view, so an update
            // arriving after the screen is gone is dropped.
            if (!personalInfoView)
                return;
            this.userInfo = userInfo;

            // The avatar is set before the date is parsed, so a bad date string still leaves the
            // new avatar in place.
            ShowAvatar((int)userInfo.faceid);
            // Parsed with the current culture; a malformed string throws FormatException, and a
            // null string gives DateTime.MinValue, which shows 1/1/1.
            var birthday = Convert.ToDateTime(userInfo.szBirthdayDate);
            personalInfoView.userNameText.text = userInfo.szName;
            // Only the string "0" selects male. Any other value, including null or an empty
            // string, selects female.
            if (userInfo.szSex == "0")
            {
                personalInfoView.maleToggle.isOn = true;
            }
            else
            {
                personalInfoView.femaleToggle.isOn = true;
            }
            personalInfoView.birthdayYearText.text = birthday.Year.ToString();
            personalInfoView.birthdayMonthText.text = birthday.Month.ToString();
            personalInfoView.birthdayDayText.text = birthday.Day.ToString();
            personalInfoView.telephoneText.text = userInfo.szMobile;
            personalInfoView.countryText.text = "中国";
            personalInfoView.provinceText.text = userInfo.szPriove;
            personalInfoView.cityText.text = userInfo.szCity;
            personalInfoView.MyAddressText.text = userInfo.szAddress;
            // The birthday text is hidden only when is_inhospital equals 1.
            personalInfoView.mBirthdayText.gameObject.SetActive(GlobalController.Instance.UserProfile.is_inhospital != 1);
            int usertype;
            // A usertype that is not a number, such as "abc", hides both VIP marks. The value "5"
            // shows them, and any other number hides them.
            var res = int.TryParse(GlobalController.Instance.UserProfile.usertype, out usertype);
            if (res)
            {
                personalInfoView.VIP1.gameObject.SetActive(usertype == 5);
                personalInfoView.VIP2.gameObject.SetActive(usertype == 5);
            }
            else
            {
                personalInfoView.VIP1.gameObject.SetActive(false);
                personalInfoView.VIP2.gameObject.SetActive(false);
            }
        }
        public void ShowAvatar(int faceid)
        {
            // faceid is used directly as a child index; a value outside the container's child
            // count makes GetChild throw.
            personalInfoView.avatarImg.sprite = personalInfoView.allAvatar.GetChild(faceid).GetComponent<Image>().sprite;
        }
        public void OnEnable()
        {
            GlobalController.Instance.ShowLoading("");
            // The loading overlay is left for other code to hide once the request finishes.
            personalInfoModel.ReqUserInfo();
        }
        /// <summary>
        /// 编辑个人信息的回调函数
        /// </summary>
        public void OnEditPersonalInfo()
        {
            GlobalController.Instance.OnClickButton();
            Tool.LoadDialog("PersonalData/PersonalInfoEditDialog", GameObject.Find("Canvas/DialogNode"));
        }

        /// <summary>
        /// 设置微信绑定状态
        /// </summary>
        /// <param name="hasBind"></param>
        public void SetWeChatBindState(bool hasBind)
        {
            personalInfoView.BindButton.gameObject.SetActive(!hasBind);
            personalInfoView.UnbindButton.gameObject.SetActive(hasBind);
        }

        /// <summary>
        /// 绑定微信的回调函数
        /// </summary>
        public void OnBindWeChat()
        {
            GlobalController.Instance.OnClickButton();
            GlobalController.Instance.ShowLoading("");
            // The callback is stored in the shared global slot before authorising. The lambda
            // reads that slot only when the reply arrives, so whatever handler sits there at that
            // moment receives the result.
            GlobalController.Instance.WeChatAuthCallBack = BindWeChatCallBack;
            // A null reply is passed on as null and not deserialised, which makes
            // BindWeChatCallBack show the failure warning.
            WeChat.WeChatAuth.Authorize(json => GlobalController.Instance.WeChatAuthCallBack(json == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<WeChatUserInfo>(json)));
        }

        /// <summary>
        /// 解除绑定微信的回调函数
        /// </summary>
        public void OnUnbindWeChat()
        {
            GlobalController.Instance.OnClickButton();
            // The model is called only if the user confirms; cancelling does nothing further.
            libx.MessageBox.Show("解除绑定", "您确定要解除微信绑定吗？", (confirm) =>
            {
                if (confirm)
                {
                    personalInfoModel.DoUnbindWeChat();
                }
            }, "确认", "取消");
        }

        /// <summary>
        /// 绑定微信的回调函数
        /// </summary>
        private void BindWeChatCallBack(WeChatUserInfo weChatUserInfo)
        {
            
            if (weChatUserInfo != null)
            {
                personalInfoModel.DoBindWeChat(weChatUserInfo);
            }
            else
            {
                Alert.Instance.ShowWarn("授权失败", null);
            }
        }

        private void SetHintText()
        {
            int usertype;
            var res = int.TryParse(GlobalController.Instance.UserProfile.usertype, out usertype);
            // Membership type 5 shows the hint and locks the edit button, greying it to 0.8. Every
            // other type, or a non-numeric one, hides the hint and restores the button.
            if (res && usertype == 5)
            {
                personalInfoView.HintText.gameObject.SetActive(true);
                personalInfoView.EditButton.interactable = false;
                personalInfoView.EditButton.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
            }
            else
            {
                personalInfoView.HintText.gameObject.SetActive(false);
                personalInfoView.EditButton.interactable = true;
                personalInfoView.EditButton.GetComponent<Image>().color = new Color(1f,1f,1f);
            }
                
        }
        /// <summary>
        /// 初始化按钮回调函数
        /// </summary>
        private void InitButtonClick()
        {
            personalInfoView.EditButton.onClick.AddListener(OnEditPersonalInfo);
            // The hint and button state are worked out once here, when the view is bound;
            // UpdatePersonalInfo does not recompute them.
            SetHintText();
        }

    }
}
