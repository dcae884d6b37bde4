/*
 * Collects the personal-info screen's controls by fixed paths under Content: avatar and VIP marks,
 * name, sex toggles, birthday parts, phone, address parts, WeChat bind buttons, hint and edit
 * button. Awake fills these fields, passes the view to PersonalInfoController, and wires the bind
 * and unbind buttons to it. Every later activation asks the controller to refresh through
 * OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Home.UserProfile
{
    /// <summary>
    /// 个人信息界面
    /// </summary>
    public class PersonalInfoView : BaseView
    {
        [HideInInspector] public Image avatarImg;
        [HideInInspector] public Transform allAvatar;
        [HideInInspector] public Text userNameText;
        [HideInInspector] public Toggle maleToggle;
        [HideInInspector] public Toggle femaleToggle;
        [HideInInspector] public Text mBirthdayText;
        [HideInInspector] public Text birthdayYearText;
        [HideInInspector] public Text birthdayMonthText;
        [HideInInspector] public Text birthdayDayText;
        [HideInInspector] public Text telephoneText;
        [HideInInspector] public Text countryText;
        [HideInInspector] public Text provinceText;
        [HideInInspector] public Text cityText;
        [HideInInspector] public Text MyAddressText;
        [HideInInspector] public Image VIP1;
        [HideInInspector] public Image VIP2;
        [HideInInspector] public Button BindButton;
        [HideInInspector] public Button UnbindButton;
        [HideInInspector] public Text HintText;
        [HideInInspector] public Button EditButton;

        /// <summary>
        /// Assigned in Awake. It is null before then.
        /// </summary>
        private PersonalInfoController personalInfoController;

        private void Awake()
        {
            // The fields must be filled before the controller receives the view, and before the
            // two listeners below are attached.
            InitUI();
            personalInfoController = PersonalInfoController.Instance;
            personalInfoController.InitWithView(this);
            // The view wires the WeChat buttons itself, so they are hooked only after InitWithView
            // returns.
            BindButton.onClick.AddListener(personalInfoController.OnBindWeChat);
            UnbindButton.onClick.AddListener(personalInfoController.OnUnbindWeChat);
        }

        public void InitUI()
        {
            avatarImg = transform.Find("Content/Avatar/AvatarImage").GetComponent<Image>();
            // Kept as a plain Transform; no component is taken from it.
            allAvatar = transform.Find("Content/Avatar/AllOfAvatar");
            VIP1 = transform.Find("Content/Avatar/VIP").GetComponent<Image>();
            userNameText = transform.Find("Content/Name/Value").GetComponent<Text>();
            VIP2 = transform.Find("Content/Name/VIP").GetComponent<Image>();
            maleToggle = transform.Find("Content/Sex/Male").GetComponent<Toggle>();
            femaleToggle = transform.Find("Content/Sex/Female").GetComponent<Toggle>();
            // The Birthday node's own Text is taken here, separately from its Year, Month and Day
            // children.
            mBirthdayText = transform.Find("Content/Birthday").GetComponent<Text>();
            birthdayYearText = transform.Find("Content/Birthday/Year").GetComponent<Text>();
            birthdayMonthText = transform.Find("Content/Birthday/Month").GetComponent<Text>();
            birthdayDayText = transform.Find("Content/Birthday/Day").GetComponent<Text>();
            telephoneText = transform.Find("Content/Phone/Value").GetComponent<Text>();
            countryText = transform.Find("Content/Address/Country").GetComponent<Text>();
            provinceText = transform.Find("Content/Address/Province").GetComponent<Text>();
            cityText = transform.Find("Content/Address/City").GetComponent<Text>();
            MyAddressText = transform.Find("Content/Address/MyAddress").GetComponent<Text>();
            BindButton = transform.Find("Content/WeChat/BindButton").GetComponent<Button>();
            UnbindButton = transform.Find("Content/WeChat/UnbindButton").GetComponent<Button>();
            HintText = transform.Find("Content/HintText").GetComponent<Text>();
            EditButton = transform.Find("Content/EditButton").GetComponent<Button>();
        }

        /// <summary>
        /// On first activation Unity runs Awake before OnEnable, so the controller is normally set.
        /// The null-conditional skips the refresh when it is not.
        /// </summary>
        private void OnEnable()
        {
            personalInfoController?.OnEnable();
        }
    }
}
