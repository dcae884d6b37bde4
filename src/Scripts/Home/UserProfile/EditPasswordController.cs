/*
 * Validates the password form and sends the change through EditPasswordModel. The model's success
 * handler then calls OnChanged. The newPassword field carries the submitted value from OnSave to
 * OnChanged. InitWithView must receive the EditPasswordView (the view does this in its Awake)
 * before the save button responds, and it also runs the model's Init so the reply handlers are
 * registered.
 */
namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 修改密码的逻辑处理类：新密码需输入两次，原密码由服务器校验
    /// </summary>
    public class EditPasswordController
    {
        private static readonly EditPasswordController singleInstance = new EditPasswordController();
        private EditPasswordView editPasswordView;
        private EditPasswordModel editPasswordModel;
        /// <summary>
        /// 已发送、等待服务器确认的新密码
        /// </summary>
        private string newPassword;

        public static EditPasswordController Instance
        {
            get { return singleInstance; }
        }

        private EditPasswordController()
        {
        }

        public void InitWithView(BaseView view)
        {
            // The view must be an EditPasswordView. Otherwise the cast gives null and adding the
            // listener below throws.
            editPasswordView = view as EditPasswordView;
            editPasswordModel = EditPasswordModel.Instance;
            editPasswordModel.Init();
            editPasswordView.saveButton.onClick.AddListener(OnSave);
        }

        private void OnSave()
        {
            GlobalController.Instance.OnClickButton();
            string oldPassword = editPasswordView.oldPasswordInput.text;
            string password = editPasswordView.newPasswordInput.text;
            // The fields are compared without trimming, so input made only of spaces passes this
            // check. The emptiness check runs before the match check.
            if (oldPassword == "" || password == "")
            {
                Alert.Instance.ShowWarn("请填写原密码和新密码！");
                return;
            }
            if (password != editPasswordView.repeatPasswordInput.text)
            {
                Alert.Instance.ShowWarn("两次输入的新密码不一致！");
                return;
            }
            // Stored before sending, so OnChanged applies the value that was actually submitted
            // even if the inputs are edited while waiting.
            newPassword = password;
            GlobalController.Instance.ShowLoading("");
            editPasswordModel.ChangePassword(oldPassword, password);
        }

        /// <summary>
        /// 服务器确认修改：记下新密码（重连时用）并清空输入
        /// </summary>
        public void OnChanged()
        {
            GlobalController.Instance.UserProfile.szPassword = newPassword;
            // Unity's bool check is false for a destroyed view. In that case the profile is still
            // updated and the tip is still shown, but no input is touched.
            if (editPasswordView)
            {
                editPasswordView.oldPasswordInput.text = "";
                editPasswordView.newPasswordInput.text = "";
                editPasswordView.repeatPasswordInput.text = "";
            }
            Alert.Instance.ShowTip("密码修改成功！", null);
        }
    }
}
