/*
 * Builds the personal-information edit dialog. On Awake it scales the dialog to the canvas, finds
 * each form control by its hierarchy path, and only then hands itself to the
 * PersonalInfoEditDialogController singleton. That controller binds listeners and the avatar and
 * birthday pickers, and refills the form each time the dialog is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Home.PersonalData
{
    /// <summary>
    /// 编辑个人信息弹框
    /// </summary>
    public class PersonalInfoEditDialogView : DialogBaseView
    {
        [HideInInspector] public Button closeButton;
        /// <summary>
        /// The button showing the current avatar; clicking it toggles the avatar list.
        /// </summary>
        [HideInInspector] public Button avatar;
        /// <summary>
        /// Container that receives one child per loaded avatar sprite. Its grandparent is the list
        /// that the avatar button shows and hides.
        /// </summary>
        [HideInInspector] public Transform allAvatar;
        [HideInInspector] public InputField userNameInput;
        [HideInInspector] public Toggle maleToggle;
        [HideInInspector] public Toggle femaleToggle;
        [HideInInspector] public Dropdown yearDropdown;
        [HideInInspector] public Dropdown monthDropdown;
        [HideInInspector] public Dropdown dayDropdown;
        /// <summary>
        /// Holds the birthday as yyyy-MM-dd. OnSave sends this text as the birthday, not the
        /// dropdown values.
        /// </summary>
        [HideInInspector] public Text mBirthdayText;
        [HideInInspector] public InputField telephoneInput;
        [HideInInspector] public Dropdown provinceDropdown;
        [HideInInspector] public Dropdown cityDropdown;
        /// <summary>
        /// Despite the Text-like name, this is an InputField; the controller reads and writes its
        /// text.
        /// </summary>
        [HideInInspector] public InputField MyAddressText;
        [HideInInspector] public Button saveButton;

        private PersonalInfoEditDialogController personalInfoEditDialogController;

        /// <summary>
        /// InitUI must finish before InitWithView, which reads the assigned fields straight away.
        /// </summary>
        private void Awake()
        {
            InitUI();
            personalInfoEditDialogController = PersonalInfoEditDialogController.Instance;
            personalInfoEditDialogController.InitWithView(this);
        }

        public void InitUI()
        {
            Resize();
            closeButton = transform.Find("Dialog/ScaleLayer/CloseButton").GetComponent<Button>();
            saveButton = transform.Find("Dialog/ScaleLayer/DialogContent/SaveButton").GetComponent<Button>();
            // Paths are fixed to the prefab hierarchy. A renamed or moved node makes
            // transform.Find return null, and GetComponent then throws during Awake.
            avatar = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Avatar/Bg/Mask/AvatarContent").GetComponent<Button>();
            allAvatar = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Avatar/Bg/AllOfAvatar/Viewport/Content");
            userNameInput = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/NameInput").GetComponent<InputField>();
            maleToggle = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Sex/Male").GetComponent<Toggle>();
            femaleToggle = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Sex/Female").GetComponent<Toggle>();
            yearDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Birthday/Year").GetComponent<Dropdown>();
            monthDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Birthday/Month").GetComponent<Dropdown>();
            dayDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Birthday/Day").GetComponent<Dropdown>();
            mBirthdayText = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Birthday/BirthdayText").GetComponent<Text>();
            telephoneInput = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/PhoneInput").GetComponent<InputField>();
            provinceDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Address/Province").GetComponent<Dropdown>();
            cityDropdown = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Address/City").GetComponent<Dropdown>();
            MyAddressText = transform.Find("Dialog/ScaleLayer/DialogContent/Scroll View/Viewport/Content/Address/MyAddress").GetComponent<InputField>();
        }

        private void Resize()
        {
            var canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
            // Fits the 1920x1080 design inside the canvas on both axes. For example, a 3840x2160
            // canvas gives a scale of 2, and a 1920x1200 canvas gives min(1, 1.111) = 1.
            var scale = Mathf.Min(canvasSize.x / 1920f, canvasSize.y / 1080f);
            transform.Find("Dialog/ScaleLayer").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }

        private void OnEnable()
        {
            // Skipped until Awake has assigned the controller; after that, every enable refills
            // the form from the latest user info.
            personalInfoEditDialogController?.OnEnable();
        }
    }
}
