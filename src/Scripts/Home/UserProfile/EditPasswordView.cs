/*
 * Looks up the three password inputs and the save button by fixed paths under Content, then hands
 * itself to EditPasswordController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 修改密码界面
    /// </summary>
    public class EditPasswordView : BaseView
    {
        [HideInInspector] public InputField oldPasswordInput;
        [HideInInspector] public InputField newPasswordInput;
        [HideInInspector] public InputField repeatPasswordInput;
        [HideInInspector] public Button saveButton;

        private void Awake()
        {
            // InitUI must run first, because InitWithView immediately adds a listener to
            // saveButton.
            InitUI();
            EditPasswordController.Instance.InitWithView(this);
        }

        public void InitUI()
        {
            // If a child is renamed or moved, Find returns null and GetComponent throws.
            oldPasswordInput = transform.Find("Content/OldPassword").GetComponent<InputField>();
            newPasswordInput = transform.Find("Content/NewPassword").GetComponent<InputField>();
            repeatPasswordInput = transform.Find("Content/RepeatPassword").GetComponent<InputField>();
            saveButton = transform.Find("Content/SaveButton").GetComponent<Button>();
        }
    }
}
