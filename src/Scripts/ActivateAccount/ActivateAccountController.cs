/*
 * Drives the activation dialog. The view wires its buttons here in Awake, and OnEnable shows the
 * profile's phone number and clears the code. The view's Update runs a static cooldown that limits
 * how often a code can be requested. Confirm sends the trimmed code together with the code id that
 * ActivateAccountModel holds.
 */
using System;
using Scripts.NetWork;
using UnityEngine;

namespace Scripts.ActivateAccount
{
    /// <summary>
    /// 终身卡激活弹框的控制器：向个人信息中的手机号获取验证码，输入验证码后激活
    /// </summary>
    public class ActivateAccountController
    {
        private static readonly ActivateAccountController singleInstance = new ActivateAccountController();
        /// <summary>
        /// Seconds between code requests; OnGetCode loads this into mCd.
        /// </summary>
        private const float CodeInterval = 60;

        /// <summary>
        /// 距可再次获取验证码的秒数。静态的，弹框关闭后重新打开仍要等完
        /// </summary>
        public static float mCd = 0;

        private ActivateAccountView activateAccountView;
        private ActivateAccountModel activateAccountModel;

        public static ActivateAccountController Instance
        {
            get { return singleInstance; }
        }

        private ActivateAccountController()
        {
        }

        public void InitWithView(BaseView view)
        {
            // The single controller keeps the last view handed to it, and each call adds listeners
            // to that view's buttons.
            activateAccountView = view as ActivateAccountView;
            activateAccountView.closeButton.onClick.AddListener(OnClose);
            activateAccountView.getCodeButton.onClick.AddListener(OnGetCode);
            activateAccountView.confirmButton.onClick.AddListener(OnConfirm);
            activateAccountModel = ActivateAccountModel.Instance;
            activateAccountModel.Init();
        }

        public void OnEnable()
        {
            activateAccountView.phoneText.text = GlobalController.Instance.UserProfile.szMobile;
            activateAccountView.codeInput.text = "";
        }

        /// <summary>
        /// 每帧倒计时，倒计时中获取按钮不可点并显示剩余秒数
        /// </summary>
        public void Update(float deltaTime)
        {
            // Clamped at zero, so the countdown never goes negative between frames.
            mCd = Math.Max(0, mCd - deltaTime);
            activateAccountView.getCodeButton.interactable = mCd <= 0;
            // Ceil rounds the time left up, so 3.2 seconds shows 4, and the label reads 1 until
            // the count reaches zero.
            activateAccountView.getCodeText.text = mCd > 0 ? Mathf.Ceil(mCd) + "秒后重新获取" : "获取验证码";
        }

        private void OnGetCode()
        {
            GlobalController.Instance.OnClickButton();
            if (mCd > 0)
            {
                return;
            }
            if (string.IsNullOrEmpty(GlobalController.Instance.UserProfile.szMobile))
            {
                Alert.Instance.ShowWarn("请先在个人信息中填写手机号码！");
                return;
            }
            // The cooldown starts before the request goes out, so it runs even if no code arrives;
            // an empty phone number returns earlier without starting it.
            mCd = CodeInterval;
            NetHelper.Instance.SendTelCodeReq();
        }

        private void OnConfirm()
        {
            GlobalController.Instance.OnClickButton();
            string code = activateAccountView.codeInput.text.Trim();
            // Input made only of spaces is empty after Trim, so it is stopped here too.
            if (code == "")
            {
                Alert.Instance.ShowWarn("请输入验证码！");
                return;
            }
            NetHelper.Instance.SendTelCodeVerifyReq(code, ActivateAccountModel.mCodeId);
        }

        private void OnClose()
        {
            GlobalController.Instance.OnClickButton();
            CloseView();
        }

        public void CloseView()
        {
            // Unity's object check is also false for a destroyed view, so a close after the dialog
            // is gone does nothing.
            if (activateAccountView)
            {
                activateAccountView.Hide();
            }
        }
    }
}
